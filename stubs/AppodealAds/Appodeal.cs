// Stand-in for the Appodeal ad SDK (not here): a request for an ad is logged and no ad is shown.
using UnityEngine;

namespace AppodealAds.Unity.Api {
    public class Appodeal {
        public static void show(int adTypes) {
            AppodealAdsClientFactory.GetAppodealAdsClient().show(adTypes);
        }
    }
}

namespace AppodealAds.Unity.Common {
    public interface IAppodealAdsClient {
        void show(int adTypes);
    }
}

namespace AppodealAds.Unity.Android {
    public class AndroidAppodealClient : AppodealAds.Unity.Common.IAppodealAdsClient {
        public void show(int adTypes) {
            Debug.Log("Appodeal.show(" + adTypes + "): no ad is shown here");
        }
    }
}

namespace AppodealAds.Unity.iOS { }
