// Stand-in for Unity's store (UnityEngine.Purchasing) and the admob ad plug-in (namespace admob),
// which can't be had here: there is no store and no ad network. The store answers every purchase
// as unpaid; the ad plug-in shows nothing and says on the console what it would show.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
        public Product(string id) { definition = new ProductDefinition { id = id }; }
    }

    /// <summary>A store button for one product; the stand-in store never completes its purchase.</summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public void Purchase() => Debug.Log("Store: purchase of " + productId + " failed: not paid");
    }
}

namespace admob
{
    public class Admob
    {
        private static Admob instance;
        public static Admob Instance() => instance ??= new Admob();

        // There is no network to load one from, so a rewarded video is always ready.
        public bool isRewardedVideoReady() => true;
        public void showBanner() => UnityEngine.Debug.Log("Ad: banner");
        public void showInterstitial() => UnityEngine.Debug.Log("Ad: interstitial");
        public void showRewardedVideo() => UnityEngine.Debug.Log("Ad: rewarded video");
    }
}
