/*
 * Drives the main screen's HUD and menu buttons. Update rewrites every label each frame from
 * DataManager, ShopManager and the Disk component on diskButton, whose capacity at its current
 * level gives the disk line. The button methods open or close canvases, switch scenes, wipe saved
 * prefs and show ads when entering the shop or customize screens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UIManager : MonoBehaviour
{
    public Text coinDisplayer;
    public Text cpcDisplayer;
    public Text cpsDisplayer;
    public Text gpuDisplayer;
    public Text diskDisplayer;
    public Text curStateDisplayer;
    public GameObject tuneCanvas;
    public GameObject stateCanvas;
    public GameObject MenuSlots;
    public GameObject StatusCanvas;
    public GameObject ShopCanvas;
    public GameObject CustomizeCanvas;

    public GameObject diskButton;

    void Update(){
        string diskName;
        // An SSDPurchased value of 2 is labelled SSD and also doubles offline accrual in Disk; any
        // other value shows HDD.
        if (ShopManager.Instance.SSDPurchased == 2) diskName = "\nSSD : ";
        else diskName = "\nHDD : ";
            
        coinDisplayer.text = " COIN : " + DataManager.Instance.Coin.ToString("#,0");
        cpcDisplayer.text = "Per Click  : " + DataManager.Instance.CoinPerClick;
        cpsDisplayer.text = "Per Sec : " + DataManager.Instance.CoinPerSec + " x " + DataManager.Instance.speed.ToString();
        // The disk value is capacity measured in seconds of income; the disk label below
        // multiplies it by CoinPerSec to give coins.
        curStateDisplayer.text = "COMPUTER" + "\n\nCPU : " + DataManager.Instance.CurCPU + "\nRam : " + DataManager.Instance.CurRam + "\nGPU : " + DataManager.Instance.CurGPU + diskName + diskButton.GetComponent<Disk>().disk[diskButton.GetComponent<Disk>().level];
        gpuDisplayer.text = "CPU Coef : " + DataManager.Instance.CurCPUcoef + "\nRam Coef : " + DataManager.Instance.CurRamcoef;
        diskDisplayer.text = "Disk : " + diskButton.GetComponent<Disk>().disk[diskButton.GetComponent<Disk>().level] + " x " + DataManager.Instance.CoinPerSec;
    }
    public void ResetButton()
    {
        // Wipes every PlayerPrefs key, including all StatusManager points; if Level then reads 0
        // it is set to 1, as PlayerLevel.Start does.
        PlayerPrefs.DeleteAll();
        if (DataManager.Instance.Level == 0)
        {
            DataManager.Instance.Level = 1;
        }
    }

    public void TuneButton()
    {
        tuneCanvas.SetActive(true);
    }

    public void OpenState()
    {
        stateCanvas.SetActive(true);
    }

    public void ExitState()
    {
        stateCanvas.SetActive(false);
    }

    public void MenuButton()
    {
        // Each press flips the menu slots between shown and hidden.
        if (MenuSlots.activeSelf)
        {
            MenuSlots.SetActive(false);
        }
        else
        {
            MenuSlots.SetActive(true);
        }
    }

    public void OpenStatus()
    {
        StatusCanvas.SetActive(true);
        StatusManager.Instance.UpdateStatusUI();
    }

    public void ToMenu()
    {
        // Loads the scene by name, so "MainScene" must be included in the build settings.
        SceneManager.LoadScene("MainScene");
    }
    public void ToShop()
    {
        ShopCanvas.SetActive(true);
        // Every time the shop or customize screen opens, a banner and an interstitial ad are
        // requested.
        AdManager.Instance.ShowBanner();
        AdManager.Instance.ShowInterstitial();
    }
    public void ToCustomize()
    {
        CustomizeCanvas.SetActive(true);
        AdManager.Instance.ShowBanner();
        AdManager.Instance.ShowInterstitial();
    }
}
