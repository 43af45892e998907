/*
 * Gives the game one AdManager, found among the active objects or made on first use, whose three
 * methods each pass a single show call to the plug-in's shared instance.
 */
using UnityEngine;

/// <summary>
/// Hands the game's ad calls on to the admob plug-in.
/// </summary>
public class AdManager : MonoBehaviour
{
    //싱글톤
    private static AdManager instance;
    public static AdManager Instance
    {
        get
        {
            // A cached reference compares equal to null once its object is destroyed, so the
            // lookup runs again after a scene change.
            if (instance == null)
            {
                instance = FindObjectOfType<AdManager>();
                if (instance == null)
                {
                    var instanceContainer = new GameObject("AdManager");
                    instance = instanceContainer.AddComponent<AdManager>();
                }
            }
            return instance;
        }
    }

    public void ShowBanner()
    {
        admob.Admob.Instance().showBanner();
    }

    public void ShowInterstitial()
    {
        admob.Admob.Instance().showInterstitial();
    }

    public void ShowRewarded()
    {
        admob.Admob.Instance().showRewardedVideo();
    }
}
