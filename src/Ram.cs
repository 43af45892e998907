/*
 * A RAM item in the inventory, with the same pattern as the GPU item. Its stock is loaded and
 * saved through DataManager, bought with coins, and moved into the MotherBoard's RAM slot, where
 * coinPerSecond becomes the pending per-second income.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ram : MonoBehaviour
{

    private void Awake()
    {
        DataManager.Instance.LoadRam(this);
        UpdateUI();
    }

    private void OnEnable()
    {
        UpdateUI();
    }
    public Text ramDisplayer;
    public GameObject ramImg;
    public string RamName;
    public int num;
    public int cost;
    public int coinPerSecond;
    /// <summary>
    /// Added to the assembly success percentage while this RAM is in the slot.
    /// </summary>
    public int successRate;
    public int randomBoxRate;

    public void PurchaseRam()
    {
        if (DataManager.Instance.Coin >= cost)
        {
            DataManager.Instance.Coin -= cost;
            num += 1;
            DataManager.Instance.SaveRam(this);
            UpdateUI();
        }
    }

    public void UseRam()
    {
        if (num > 0)
        {
            if (MotherBoard.Instance.selectedRam == null)
            {
                num -= 1;
                // Parked so MotherBoard can return the unit on a cancel or a shielded failure;
                // ramImg has to sit under this object for SetRam to find the Ram component.
                MotherBoard.ramStorage = this;
                DataManager.Instance.SaveRam(this);
                UpdateUI();
                MotherBoard.Instance.SetRam(ramImg);
            }
        }
    }

    public void UpdateUI()
    {
        ramDisplayer.text = RamName + " x " + num + "\nCost : " + cost.ToString("0,0") + "\nSpeed : " + coinPerSecond;
    }
}
