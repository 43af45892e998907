/*
 * A GPU item in the inventory. Its stock count is loaded and saved through DataManager, buying one
 * spends coins to add to the stock, and using one moves it from stock into the MotherBoard's GPU
 * slot, where its coefficients and success rate feed the next assembly.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPU : MonoBehaviour
{
    private static GPU instance;
    public static GPU Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GPU>();
                if (instance == null)
                {
                    GameObject manager = new GameObject("GPU2");
                    instance = manager.AddComponent<GPU>();
                }
            }
            return instance;
        }
    }

    private void Awake(){
        // The stored stock is loaded before the first label refresh.
        DataManager.Instance.LoadGPU(this);
        UpdateUI();
    }

    private void OnEnable()
    {
        UpdateUI();
    }
    public Text gpuDisplayer;
    public GameObject GPUImg;
    public string gpuName;
    public float cpuCoefficient = 1.0f;
    public float ramCoefficient = 1.0f;
    public int num;
    public int cost;
    /// <summary>
    /// Added to the assembly success percentage while this GPU is in the slot.
    /// </summary>
    public int successRate = 15;
    public int randomBoxRate;

    public void PurchaseGPU()
    {
        if (DataManager.Instance.Coin >= cost)
        {
            DataManager.Instance.Coin -= cost;
            num += 1;
            DataManager.Instance.SaveGPU(this);
            UpdateUI();
        }
    }

    public void UseGPU()
    {
        if (num > 0)
        {
            // Only one GPU can be slotted; while selectedGPU is set, further taps do nothing.
            if (MotherBoard.Instance.selectedGPU == null)
            {
                num -= 1;
                // Parked so MotherBoard can give the unit back if the build is cancelled or a
                // shielded build fails. SetGPU reads the GPU component from GPUImg's parent, so
                // the image is expected to sit under this object.
                MotherBoard.gpuStorage = this;
                DataManager.Instance.SaveGPU(this);
                UpdateUI();
                MotherBoard.Instance.SetGPU(GPUImg);
            }
        }
    }

    public void UpdateUI()
    {
        gpuDisplayer.text = "Num : " + num + "\nCost : " + cost.ToString("0,0") + "\ncpu coef : x" + cpuCoefficient + ", ram coef : x" + ramCoefficient;
    }
}
