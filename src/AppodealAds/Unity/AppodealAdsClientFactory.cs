/*
 * Returns a new Android ads client on every call, with no platform check.
 */
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;
using AppodealAds.Unity.iOS;

namespace AppodealAds.Unity
{
    class AppodealAdsClientFactory
    {
        internal static IAppodealAdsClient GetAppodealAdsClient()
        {
            return new AndroidAppodealClient();
        }
    }
}
