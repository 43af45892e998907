/*
 * Caps and collects the coins earned while the game was closed. Start reads the disk level from
 * StatusManager, builds a capacity table, and adds the offline earnings to DataManager.CurSaved,
 * limited to that capacity. Update keeps the level and the label current, and GetReward moves the
 * saved coins into the balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Disk : MonoBehaviour
{
    [HideInInspector] public int level;
    public Text diskDisplayer;
    public int currentCost;
    public int[] disk = new int[7];

    public void SetDisk()
    {
        for (int i = 0; i < 7; i++)
        {
            // Entry i holds 512·2^i, so levels 0 to 6 give 512 up to 32768; the limit in coins is
            // this value times CoinPerSec.
            disk[i] = 512 * (int)Mathf.Pow(2, i);
        }
    }

    void Start()
    {
        // The level has to be read and the table filled before UpdateDiskWhenStarted, which
        // indexes disk by level.
        level = StatusManager.Instance.DiskPoint;
        SetDisk();
        UpdateDiskWhenStarted();
    }

    void Update()
    {
        level = StatusManager.Instance.DiskPoint;
        UpdateUI();
    }

    public void UpdateDiskWhenStarted()
    {
        // Example: CurSaved 100, CoinPerSec 3, 600 s away and SSDPurchased 1 adds 1800, giving
        // 1900; that is over the level-0 limit of 1536, so CurSaved becomes 1536.
        if (DataManager.Instance.CurSaved + DataManager.Instance.CoinPerSec * DataManager.Instance.TimeAfterLastPlay * ShopManager.Instance.SSDPurchased <= (disk[level] * DataManager.Instance.CoinPerSec))
        {
            DataManager.Instance.CurSaved += DataManager.Instance.CoinPerSec * DataManager.Instance.TimeAfterLastPlay * ShopManager.Instance.SSDPurchased;
        }
        else
        {
            DataManager.Instance.CurSaved = disk[level] * DataManager.Instance.CoinPerSec;
        }
        Debug.Log(level);
        Debug.Log("Cur Saved" + DataManager.Instance.CurSaved);
        Debug.Log("tmpTime " + DataManager.Instance.TimeAfterLastPlay);
    }

    public void GetReward()
    {
        // The popup is created before CurSaved is cleared, so it shows the amount collected.
        FloatingText.Instance.CreateFloatingText(2);
        DataManager.Instance.Coin += DataManager.Instance.CurSaved;
        DataManager.Instance.CurSaved = 0;
        AdManager.Instance.ShowInterstitial();
    }

    public void UpdateUI()
    {
        diskDisplayer.text = "Saved Coins : \n" + DataManager.Instance.CurSaved + "\n / " + (DataManager.Instance.CoinPerSec * disk[level]);
    }



}
