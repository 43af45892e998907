/*
 * Sells gem-priced items and keeps the gem balance, SSD flag and shield count in PlayerPrefs
 * through its properties. PurchaseItem takes the clicked button's parent name as the item key,
 * checks the price, deducts gems, applies the effect (a RandomBox draw, the SSD flag, a stat reset
 * in StatusManager or a shield) and refreshes ShopUI. Every frame, Update dims the SSD button once
 * it is bought and shows the reward panel only while a rewarded video is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    public GameObject ShopCanvas;
    //assign this button in Canvas - ShopUI - ShopPanel - GrayShadow - SSD Button
    public GameObject SSDButton;

    public GameObject rewardPanel;

    public GameObject messagePanel;

    //싱글톤
    private static ShopManager instance;
    /// <summary>
    /// Finds the ShopManager in the scene or creates one on a new GameObject, and caches the result
    /// in instance.
    /// </summary>
    public static ShopManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ShopManager>();
                if (instance == null)
                {
                    var instanceContainer = new GameObject("ShopManager2");
                    instance = instanceContainer.AddComponent<ShopManager>();
                }
            }
            return instance;
        }
    }

    //플레이어가 가진 보석 수. 저장된 값이 없으면 0.
    public int Gem
    {
        get { if (PlayerPrefs.HasKey("Gem"))
            {
                return PlayerPrefs.GetInt("Gem", 0);
            }
        
        return 0;}
        set
        {
            // Writes straight to PlayerPrefs with no clamping, so each purchase checks the balance
            // before it subtracts.
            PlayerPrefs.SetInt("Gem", value);
        }
    }

    //SSD 구매했는지 안했는지. 1은 구매 전, 2는 구매 후
    public int SSDPurchased
    {
        get 
        { if (PlayerPrefs.HasKey("SSDPurchased"))
            {
                return PlayerPrefs.GetInt("SSDPurchased", 1);
            }
        return 1;}
        set
        {
            PlayerPrefs.SetInt("SSDPurchased", value);
        }
    }

    /// <summary>
    /// Shield count, saved under its own PlayerPrefs key, and 0 when it was never saved.
    /// </summary>
    public int ProtectShield
    {
        get
        {
            if (PlayerPrefs.HasKey("ProtectShield"))
            {
                return PlayerPrefs.GetInt("ProtectShield", 0);
            }

            return 0;
        }
        set
        {
            PlayerPrefs.SetInt("ProtectShield", value);
        }
    }

    public void PurchaseItem()
    {
        // The parent object's name selects the case, so renaming those parents in the scene
        // changes which item gets sold.
        string parentName = EventSystem.current.currentSelectedGameObject.transform.parent.name;

        // With no gems, every case is skipped.
        if(instance.Gem>0)
        {
            switch(parentName)
            {
                //Box Purchase
                case "1":
                    if (instance.Gem >= 8)
                    {
                        RandomBox.Instance.OpenBox();
                        Debug.Log("Box Purchased");
                        Gem = Gem - 8;

                        ShopCanvas.GetComponent<ShopUI>().UpdateUI();
                    }
                    break;

                //Special Box Purchase
                case "1 (1)":
                    if (Gem >= 30)
                    {
                        RandomBox.Instance.OpenSpecialBox();
                        Debug.Log("Special Box Purchased");

                        Gem = Gem - 30;
                        ShopCanvas.GetComponent<ShopUI>().UpdateUI();
                    }
                    break;

                    //SSD
                case "2":
                    // The SSD sells only once, while SSDPurchased is still 1.
                    if(instance.Gem>=90 && instance.SSDPurchased==1)
                    {
                        Debug.Log("SSD Purchased");
                        SSDPurchased = 2;
                        Gem = Gem - 90;

                        ShopCanvas.GetComponent<ShopUI>().UpdateUI();
                        StartCoroutine(ShowMessage("SSD installed!!"));

                    }
                    break;

                //Status Init
                case "3":
                    // The reset price weights each invested point by its stat: Power 1, Critical
                    // 2, Luck 2 and Disk 3. For example, Power 3, Critical 1, Luck 0 and Disk 2
                    // cost 3 + 2 + 0 + 6 = 11 gems.
                    int statInitPrice = StatusManager.Instance.PowerPoint + (2 * StatusManager.Instance.CriticalPoint)
                                        + (2 * StatusManager.Instance.LuckPoint) + (3 * StatusManager.Instance.DiskPoint);

                    if(instance.Gem>= statInitPrice &&statInitPrice>0)
                    {
                        Debug.Log("Initializer Purchased");
                        instance.Gem -= statInitPrice;
                        // StatPoint grows by the price paid before all four stats are set to zero.
                        StatusManager.Instance.StatPoint += statInitPrice;
                        StatusManager.Instance.PowerPoint = 0;
                        StatusManager.Instance.CriticalPoint = 0;
                        StatusManager.Instance.LuckPoint = 0;
                        StatusManager.Instance.DiskPoint = 0;

                        StatusManager.Instance.UpdateStatusUI();
                        ShopCanvas.GetComponent<ShopUI>().UpdateUI();
                        StartCoroutine(ShowMessage("Status Initialized"));

                    }
                    break;

                case "4":
                    if(Gem>=100)
                    {
                        Debug.Log("Protect Shield Purchased");
                        Gem -= 100;
                        ProtectShield += 1;
                        ShopCanvas.GetComponent<ShopUI>().UpdateUI();
                        StartCoroutine(ShowMessage("Protect Shield Purchased!"));
                    }
                    break;
            }
        }

    }


    // Update is called once per frame
    void Update()
    {
        // This check runs every frame, so the tint is applied again on each frame after purchase.
        if (SSDPurchased == 2)
        {
            Image image = SSDButton.GetComponent<Image>();
            image.color = new Color32(255, 255, 255, 150);
        }

        if(admob.Admob.Instance().isRewardedVideoReady())
        {
            rewardPanel.SetActive(true); 
        }
        else
        {
            rewardPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the text on the message panel's first child for two seconds and then hides it.
    /// Overlapping calls share the one panel.
    /// </summary>
    IEnumerator ShowMessage(string message)
    {
        messagePanel.SetActive(true);
        messagePanel.transform.GetChild(0).GetComponent<Text>().text = message;

        yield return new WaitForSeconds(2.0f);
        messagePanel.SetActive(false);
    }

    public void GetRewardedAd()
    {
        AdManager.Instance.ShowRewarded();
        // Invoke calls GetReward by name after 15 seconds, so renaming that method stops the 4-gem
        // reward.
        Invoke("GetReward", 15f);
    }

    public void GetReward()
    {
        Gem += 4;
        ShopCanvas.GetComponent<ShopUI>().UpdateUI();
    }
}
