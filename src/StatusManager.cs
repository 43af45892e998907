/*
 * Holds the player's spendable stat points and the four upgradeable stats, each kept in
 * PlayerPrefs under its own key, so every read and write goes straight to storage. UpgradeButton
 * spends points on the stat named by the pressed button's parent, and UpdateStatusUI redraws the
 * stat panel. Other scripts read PowerPoint for the click bonus, LuckPoint for assembly chance,
 * DiskPoint for the disk level and the static critical flag for doubled popups.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StatusManager : MonoBehaviour
{
    private static StatusManager instance;
    public static StatusManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<StatusManager>();
                if (instance == null)
                {
                    GameObject manager = new GameObject("StatusManager2");
                    instance = manager.AddComponent<StatusManager>();
                }
            }
            return instance;
        }
    }

    public Text powerText;
    public Text criticalText;
    public Text luckText;
    public Text diskText;
    public Text statusPoint;
    public Text explanationText;
    public GameObject statCanvas;
    /// <summary>
    /// Shared flag that FloatingText reads to show a doubled per-click amount; this class never
    /// sets it.
    /// </summary>
    public static bool critical;

    /// <summary>
    /// Unspent points; PlayerLevel adds 3 per level. A missing key reads as 0, as with the other
    /// stats.
    /// </summary>
    public int StatPoint
    {
        get
        {
            if (!PlayerPrefs.HasKey("StatPoint"))
                return 0;
            return PlayerPrefs.GetInt("StatPoint", 0);
        }
        set
        {
            PlayerPrefs.SetInt("StatPoint", value);
        }
    }
    /// <summary>
    /// Added to CoinPerClick before the CPU multiplier in the per-click popup.
    /// </summary>
    public int PowerPoint
    {
        get
        {
            if (!PlayerPrefs.HasKey("PowerPoint"))
                return 0;
            return PlayerPrefs.GetInt("PowerPoint", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PowerPoint", value);
        }
    }
    public int CriticalPoint
    {
        get
        {
            if (!PlayerPrefs.HasKey("CriticalPoint"))
                return 0;
            return PlayerPrefs.GetInt("CriticalPoint", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CriticalPoint", value);
        }
    }
    public int LuckPoint
    {
        get
        {
            if (!PlayerPrefs.HasKey("LuckPoint"))
                return 0;
            return PlayerPrefs.GetInt("LuckPoint", 0);
        }
        set
        {
            PlayerPrefs.SetInt("LuckPoint", value);
        }
    }
    /// <summary>
    /// Used as an index into Disk's seven-entry capacity table, so it must stay between 0 and 6.
    /// </summary>
    public int DiskPoint
    {
        get
        {
            if (!PlayerPrefs.HasKey("DiskPoint"))
                return 0;
            return PlayerPrefs.GetInt("DiskPoint", 0);
        }
        set
        {
            PlayerPrefs.SetInt("DiskPoint", value);
        }
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void Exit()
    {
        statCanvas.SetActive(false);
    }

    public void UpgradeButton()
    {
        // The stat is chosen by the name of the clicked button's parent object, so the slot
        // objects must keep these exact names; any other name spends nothing.
        string name = EventSystem.current.currentSelectedGameObject.transform.parent.name;
        // Any upgrade needs at least one point; Critical and Luck also check for 2, and Disk for
        // 3.
        if (StatPoint > 0)
        {
            switch (name)
            {
                // Power costs 1 point and has no cap.
                case "Power Slot":
                    instance.PowerPoint += 1;
                    instance.StatPoint -= 1;
                    UpdateStatusUI();
                    break;
                case "Critical Slot":
                    // Critical and Luck stop at the shown limit of 30.
                    if(StatPoint >= 2 && (CriticalPoint < 30))
                    {
                        instance.CriticalPoint += 1;
                        instance.StatPoint -= 2;
                        UpdateStatusUI();
                    }
                    break;
                case "Luck Slot":
                    if (StatPoint >= 2 && (LuckPoint < 30))
                    {
                        instance.LuckPoint += 1;
                        instance.StatPoint -= 2;
                        UpdateStatusUI();
                    }
                    break;
                case "Disk Slot":
                    // Costs 3 and is allowed while DiskPoint is 5 or less, so the highest level is
                    // 6, the last entry of Disk's table.
                    if (StatPoint >= 3 && (DiskPoint <= 5))
                    {
                        instance.DiskPoint += 1;
                        instance.StatPoint -= 3;
                        UpdateStatusUI();
                    }
                    break;
            }
        }
    }

    public void UpdateStatusUI()
    {
        powerText.text = " Power  LV " + instance.PowerPoint;
        criticalText.text = " Critical  LV " + instance.CriticalPoint + " / " + (30);
        luckText.text = " Luck  LV " + instance.LuckPoint + " / " + (30);
        diskText.text = " Disk  LV " + instance.DiskPoint + " / " + (6);
        statusPoint.text = " Status Point " + instance.StatPoint;
        // Critical is shown as CriticalPoint plus 1 percent. Disk volume uses the same 512·2^level
        // as Disk.SetDisk, so level 3 shows 4,096.
        explanationText.text = "Bonus Per Click +" + PowerPoint + "\nCritical : " + (CriticalPoint + 1) + "%" + "\nBonus Assemble rate : " + LuckPoint + "%" + "\nDisk Volume : " + (512f * Mathf.Pow(2, DiskPoint)).ToString("0,0");
    }

}
