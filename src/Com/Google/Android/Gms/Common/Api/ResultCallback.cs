/*
 * Callback that receives a finished result of type R, which must implement Result.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result
    {
        // Methods
        void onResult(R arg_Result_1);
    }
}
