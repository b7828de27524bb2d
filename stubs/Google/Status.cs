// Stand-in for Google's Com.Google.Android.Gms.Common.Api.Status (the status of a Play services
// call), which src/'s Result interface returns; nothing reads one, so it has no members. See README.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
