/*
 * Runs the part assembly screen. CPU, Ram and GPU items park themselves in the static storage
 * fields and then call SetCPU, SetRam or SetGPU. Each of these fills a slot image, records the
 * part name, takes the part's stats as the pending build and adds its success rate. Assemble needs
 * all three names and rolls against the summed rate plus LuckPoint; on success it copies the
 * pending stats into DataManager. Parked parts are used up on success, returned by ReturnParts on
 * a shielded failure or when the screen closes, and lost on an unshielded failure.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MotherBoard : MonoBehaviour
{
    public Text curState;
    public Text statusDisplay;
    public Text rateDisplay;
    public Text shieldDisplay;
    public Toggle shieldToggle;

    public GameObject messagePanel;
    public Text message;

    public GameObject CPUcanvas;
    public GameObject RamCanvas;
    public GameObject GPUcanvas;

    public GameObject CPUslot;
    public GameObject RamSlot;
    public GameObject GPUSlot;

    private static MotherBoard instance;

    /// <summary>
    /// Pending build stats, shown on the "New" line and copied to DataManager only when an assembly
    /// succeeds.
    /// </summary>
    int coinPerClick = 1;
    int coinPerSec = 1;
    float cpuCoef = 1f;
    float ramCoef = 1f;

    /// <summary>
    /// Assembled marks that a roll happened, so ShowMessage shows its panel; successRate is the sum
    /// of the slotted parts' rates, capped at 100 in UpdateUI.
    /// </summary>
    public bool AssembleSuccess;
    private bool Assembled;
    private int successRate;

    /// <summary>
    /// Names of the slotted parts. Null means the slot is empty, and each item's Use method refuses
    /// a part while its slot is filled.
    /// </summary>
    [HideInInspector] public string selectedCPU;
    [HideInInspector] public string selectedRam;
    [HideInInspector] public string selectedGPU;

    /// <summary>
    /// Static so the part items can write them directly. Each holds the item whose stock was
    /// lowered for the current slot, until it is used up or given back.
    /// </summary>
    public static CPU cpuStorage = null;
    public static Ram ramStorage = null;
    public static GPU gpuStorage = null;

    public static MotherBoard Instance {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MotherBoard>();
                if (instance == null) {
                    GameObject manager = new GameObject("MotherBoard2");
                    instance = manager.AddComponent<MotherBoard>();
                }
            }
            return instance;
        }
    }

    void Start(){
        Initialize();
        shieldToggle.isOn = false;
    }

    private void OnEnable()
    {
        UpdateUI();
    }

    void Update()
    {
        // Checked every frame, so the toggle cannot stay on at zero shields for more than a frame.
        if (ShopManager.Instance.ProtectShield <= 0)
        {
            shieldToggle.isOn = false;
        }
    }

    public void ChangeCPU()
    {
        CPUcanvas.SetActive(true);
    }
    public void ChangeRam()
    {
        RamCanvas.SetActive(true);
    }
    public void ChangeGPU()
    {
        GPUcanvas.SetActive(true);
    }
    public void CloseCanvas()
    {
        // Parts go back to stock before Initialize clears the slots, so closing the screen in the
        // middle of a build loses nothing.
        ReturnParts();

        // Hides the whole assembly screen through this object's parent, then any open part picker
        // and the message panel.
        transform.parent.gameObject.SetActive(false);
        if (CPUcanvas.activeSelf || RamCanvas.activeSelf || GPUcanvas.activeSelf)
        {
            CPUcanvas.SetActive(false);
            RamCanvas.SetActive(false);
            GPUcanvas.SetActive(false);
        }
        messagePanel.SetActive(false);
        Initialize();
    }

    private void ReturnParts()
    {
        // Each parked part gets its unit back: num rises by one, the label refreshes, the stock is
        // saved, and the reference is cleared so a second call returns nothing.
        if(cpuStorage != null || ramStorage != null || gpuStorage != null)
        {
            if (cpuStorage != null)
            {
                cpuStorage.num += 1;
                cpuStorage.UpdateUI();
                DataManager.Instance.SaveCPU(cpuStorage);
                cpuStorage = null;
            }
            if (ramStorage != null)
            {
                ramStorage.num += 1;
                ramStorage.UpdateUI();
                DataManager.Instance.SaveRam(ramStorage);
                ramStorage = null;
            }
            if(gpuStorage != null)
            {
                gpuStorage.num += 1;
                gpuStorage.UpdateUI();
                DataManager.Instance.SaveGPU(gpuStorage);
                gpuStorage = null;
            }
        }
    }

    /// <summary>
    /// Empties the slots. The Destroy methods drop pending per-click and per-second to 0, while the
    /// GPU coefficients keep their last values. Static storage is left alone; callers return or
    /// clear it.
    /// </summary>
    public void Initialize()
    {
        Assembled = false;
        successRate = 0;
        DestroyCPU();
        DestroyRam();
        DestroyGPU();
        selectedCPU = null;
        selectedRam = null;
        selectedGPU = null;
    }

    private void OnApplicationQuit()
    {
        Initialize();
    }

    public bool CheckAllSelected()
    {
        // Only the names are checked, so a slot counts as filled once its Set method has run.
        if(selectedCPU != null && selectedRam != null && selectedGPU != null)
        {
            return true;
        }
        return false;
    }

    public void Assemble()
    {
        if (CheckAllSelected())
        {
            Assembled = true;
            // Range(0,100) gives 0..99, so the chance of success is the rate shown: a total of 0
            // never succeeds and a total of 100 or more always does.
            int rand = Random.Range(0, 100);
            // Example: CPU 40, Ram 35 and GPU 15 sum to 90; with LuckPoint 5, a roll below 95
            // succeeds, a 95 in 100 chance.
            if (rand < successRate + StatusManager.Instance.LuckPoint)
            {
                // A shield that is switched on is spent on success as well as on failure.
                if (shieldToggle.isOn)
                {
                    ShopManager.Instance.ProtectShield--;
                }
                AssembleSuccess = true;
                DataManager.Instance.CurCPUcoef = cpuCoef;
                DataManager.Instance.CurRamcoef = ramCoef;
                DataManager.Instance.CoinPerClick = coinPerClick;
                DataManager.Instance.CoinPerSec = coinPerSec;
                DataManager.Instance.CurCPU = selectedCPU;
                DataManager.Instance.CurRam = selectedRam;
                DataManager.Instance.CurGPU = selectedGPU;
                // The parts become the new build, so they are not returned later.
                cpuStorage = null;
                ramStorage = null;
                gpuStorage = null;
                StartCoroutine(ShowMessage());
            }
            else
            {
                AssembleSuccess = false;
                if (shieldToggle.isOn)
                {
                    ShopManager.Instance.ProtectShield--;
                    // With the shield on, a failed build returns the parked parts to stock once.
                    ReturnParts();
                }
                else
                {
                    // Without a shield the parked parts are dropped and their stock stays lowered.
                    cpuStorage = null;
                    ramStorage = null;
                    gpuStorage = null;
                }
                StartCoroutine(ShowMessage());
                // Only failure clears the slot images; after a success they keep showing the
                // installed parts.
                DestroyCPU();
                DestroyRam();
                DestroyGPU();
            }
            // Clearing the names lets the Use methods fill the slots again for the next attempt.
            selectedCPU = null;
            selectedRam = null;
            selectedGPU = null;
            successRate = 0;
            UpdateUI();
        }
    }
    /// <summary>
    /// Called by a CPU item with its image; the CPU component is read from the image's parent. An
    /// alpha above 1 renders as fully opaque. The per-click value replaces the pending one, while
    /// the part's success rate is added to the running sum.
    /// </summary>
    public void SetCPU(GameObject cpuImg)
    {
        Image _CPUslot = CPUslot.GetComponent<Image>();
        Image _CPU = cpuImg.GetComponent<Image>();
        selectedCPU = cpuImg.transform.parent.GetComponent<CPU>().CPUname;
        _CPUslot.sprite = _CPU.sprite;
        _CPUslot.color = new Color(_CPUslot.color.r, _CPUslot.color.g, _CPUslot.color.b, 255f);
        coinPerClick = cpuImg.transform.parent.GetComponent<CPU>().coinsPerClick;
        successRate += cpuImg.transform.parent.GetComponent<CPU>().successRate;
        UpdateUI();
    }
    public void DestroyCPU()
    {
        Image _CPUslot = CPUslot.GetComponent<Image>();
        _CPUslot.sprite = null;
        // An empty slot shows a faint placeholder with alpha 0.1.
        _CPUslot.color = new Color(255f, 255f, 255f, 0.1f);
        coinPerClick = 0;
        UpdateUI();
    }

    public void SetRam(GameObject ramImg)
    {
        Image _RamSlot = RamSlot.GetComponent<Image>();
        Image _Ram = ramImg.GetComponent<Image>();
        selectedRam = ramImg.transform.parent.GetComponent<Ram>().RamName;
        _RamSlot.sprite = _Ram.sprite;
        _RamSlot.color = new Color(_RamSlot.color.r, _RamSlot.color.g, _RamSlot.color.b, 255f);
        // The RAM's coinPerSecond becomes the pending per-second income.
        coinPerSec = ramImg.transform.parent.GetComponent<Ram>().coinPerSecond;
        successRate += ramImg.transform.parent.GetComponent<Ram>().successRate;
        UpdateUI();
    }
    public void DestroyRam()
    {
        Image _RamSlot = RamSlot.GetComponent<Image>();
        _RamSlot.sprite = null;
        _RamSlot.color = new Color(255f, 255f, 255f, 0.1f);
        coinPerSec = 0;
        UpdateUI();
    }

    public void SetGPU(GameObject gpuImg)
    {
        Image _GPUslot = GPUSlot.GetComponent<Image>();
        Image _GPU = gpuImg.GetComponent<Image>();
        selectedGPU = gpuImg.transform.parent.GetComponent<GPU>().gpuName;
        _GPUslot.sprite = _GPU.sprite;
        _GPUslot.color = new Color(_GPUslot.color.r, _GPUslot.color.g, _GPUslot.color.b, 255f);
        // The GPU supplies both multipliers: cpuCoef scales per-click coins and ramCoef scales
        // per-second coins, as in FloatingText.
        cpuCoef = gpuImg.transform.parent.GetComponent<GPU>().cpuCoefficient;
        ramCoef = gpuImg.transform.parent.GetComponent<GPU>().ramCoefficient;
        successRate += gpuImg.transform.parent.GetComponent<GPU>().successRate;
        UpdateUI();
    }
    public void DestroyGPU()
    {
        Image _GPUslot = GPUSlot.GetComponent<Image>();
        _GPUslot.sprite = null;
        _GPUslot.color = new Color(255f, 255f, 255f, 0.1f);
        UpdateUI();
    }

    public void UpdateUI()
    {
        // The cap applies only to the parts' sum; LuckPoint is added on top when rolling, so the
        // displayed total can go past 100.
        if (successRate > 100)
        {
            successRate = 100;
        }
        // "Current" shows DataManager's installed build and "New" shows the pending one.
        curState.text = "Current\n\n" + "PerClick : " + DataManager.Instance.CoinPerClick + " x " + DataManager.Instance.CurCPUcoef + "\n" + "Per Sec : " + DataManager.Instance.CoinPerSec + " x " + DataManager.Instance.CurRamcoef;
        statusDisplay.text = "New\n\n" + "Per Click : " + coinPerClick + " x " + cpuCoef + "\nPer Sec : " + coinPerSec + " x " + ramCoef;
        rateDisplay.text = "Assemble Success Rate : " + successRate + " + " + StatusManager.Instance.LuckPoint + "%";
        shieldDisplay.text = "X " + ShopManager.Instance.ProtectShield;
    }

    /// <summary>
    /// Shows a blue success or red failure panel for two seconds, then hides it and clears
    /// Assembled.
    /// </summary>
    IEnumerator ShowMessage()
    {
        if (Assembled)
        {
            messagePanel.SetActive(true);
            if (AssembleSuccess)
            {
                Image panel = messagePanel.GetComponent<Image>();
                panel.color = new Color32(0, 139, 255, 165);
                message.text = "Success!!";
            }
            else
            {
                Image panel = messagePanel.GetComponent<Image>();
                panel.color = new Color32(255, 0, 0, 165);
                message.text = "Failed!!";
            }
        }
        yield return new WaitForSeconds(2f);
        messagePanel.SetActive(false);
        Assembled = false;
    }
}
