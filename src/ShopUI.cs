/*
 * Shows the gem balance and the stat-reset price. It refreshes when the object is enabled and
 * whenever ShopManager or IAPManager call UpdateUI after a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : MonoBehaviour
{
    public Text gemText;
    public Text statInitPrice;

    //assign it in Canvas - ShopUI
    public GameObject shopCanvas;

    void Start()
    {
        
    }

    private void OnEnable()
    {
        UpdateUI();
    }

    public void BackToGameButton()
    {
        shopCanvas.SetActive(false);
    }

    public void AddGem()
    {
        ShopManager.Instance.Gem = ShopManager.Instance.Gem + 5;
        UpdateUI();
    }

    public void UpdateUI()
    {
        gemText.text = "Gems  " + ShopManager.Instance.Gem;
        // Uses the same weighting as ShopManager's reset price (Power 1, Critical 2, Luck 2, Disk
        // 3), and the two must stay in step.
        statInitPrice.text = "Price : " + (StatusManager.Instance.PowerPoint + (2 * StatusManager.Instance.CriticalPoint) 
            + (2 * StatusManager.Instance.LuckPoint) + (3 * StatusManager.Instance.DiskPoint)).ToString();
    }
}
