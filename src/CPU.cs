/*
 * Handles one kind of CPU the player owns. Its count and cost are loaded when it wakes and saved
 * after each buy or use. Buying spends coins, and using hands one CPU to the motherboard's empty
 * CPU slot. The label is redrawn on enable and after every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CPU : MonoBehaviour
{

    private void Awake()
    {
        DataManager.Instance.LoadCPU(this);
        UpdateUI();
    }

    private void OnEnable()
    {
        UpdateUI();
    }
    public Text cpuDisplayer;
    public GameObject cpuImg;
    public string CPUname;
    public int num;
    public int cost;
    public int coinsPerClick;
    public int successRate;
    public int randomBoxRate;

    public void PurchaseCPU()
    {
        if (DataManager.Instance.Coin >= cost)
        {
            DataManager.Instance.Coin -= cost;
            num += 1;
            DataManager.Instance.SaveCPU(this);
            UpdateUI();
        }
    }

    /// <summary>
    /// Takes one CPU from stock into cpuStorage only when the slot is empty, so a second pick
    /// cannot overwrite and lose the first.
    /// </summary>
    public void UseCPU()
    {
        if (num > 0)
        {
            if (MotherBoard.Instance.selectedCPU == null)
            {
                num -= 1;
                MotherBoard.cpuStorage = this;
                DataManager.Instance.SaveCPU(this);
                UpdateUI();
                MotherBoard.Instance.SetCPU(cpuImg);
            }
        }
    }

    public void UpdateUI()
    {
        // The "0,0" format groups thousands and pads to at least two digits, so 1600 shows as
        // 1,600 and 5 as 05, with the current culture's separator.
        cpuDisplayer.text = CPUname + " x " + num + "\nCost : " + cost.ToString("0,0") + "\nPer Click : " + coinsPerClick;
    }
}
