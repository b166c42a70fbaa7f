// Stand-in for GameSparks.Core.GSTypedRequest / GSTypedResponse (GameSparks SDK): requests go to the in-process GSServer, replies come back on a later frame.
using System;

namespace GameSparks.Core
{
    public class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse, new()
    {
        protected readonly GSData request = new GSData();

        protected GSTypedRequest(string requestClass)
        {
            request.Set("@class", requestClass);
        }

        protected TRequest Set(string key, object value)
        {
            request.Set(key, value);
            return (TRequest)this;
        }

        /// <summary>
        /// Requests never leave the process here: GSServer answers them, unlike the SDK, which
        /// sends them to the GameSparks service.
        /// </summary>
        public void Send(Action<TResponse> callback)
        {
            GSServer.Send(request, (data) =>
            {
                if (callback != null)
                    callback(new TResponse { BaseData = data });
            });
        }
    }

    public class GSTypedResponse
    {
        public GSData BaseData { get; internal set; }

        public GSData Errors
        {
            get { return BaseData.GetGSData("error"); }
        }

        public bool HasErrors
        {
            get { return Errors != null; }
        }

        public string JSONString
        {
            get { return BaseData.JSON; }
        }
    }
}
