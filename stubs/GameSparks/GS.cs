// Stand-in for GameSparks.Core.GS / GSInstance (GameSparks SDK): the service is available while the in-process GSServer is reachable.
using UnityEngine;

namespace GameSparks.Core
{
    public static class GS
    {
        private static readonly GSInstance instance = new GSInstance();

        public static GSInstance Instance
        {
            get { return instance; }
        }
    }

    public class GSInstance
    {
        public bool Available
        {
            get { return GSServer.Reachable && Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public bool Authenticated
        {
            get { return Available && GSServer.SessionUserId != null; }
        }
    }
}
