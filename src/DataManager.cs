using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the player's coins, computer and progress in PlayerPrefs, earns from clicks and each
/// second, and saves the parts' counts and costs.
/// </summary>
public class DataManager : MonoBehaviour
{
    //싱글톤
    private static DataManager instance;
    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<DataManager>();
                if (instance == null)
                {
                    var instanceContainer = new GameObject("DataManager2");
                    instance = instanceContainer.AddComponent<DataManager>();
                }
            }
            return instance;
        }
    }

    // 1, or 2 while the overclock drains; OverClock sets it.
    public static int overclock = 1;

    // Whole seconds between the last time the game was left and this start; 0 when never left.
    [HideInInspector] public int TimeAfterLastPlay;

    public int Coin
    {
        get
        {
            if (!PlayerPrefs.HasKey("Coin"))
                return 0;
            return PlayerPrefs.GetInt("Coin", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Coin", value);
        }
    }
    public int CoinPerClick
    {
        get
        {
            if (!PlayerPrefs.HasKey("CoinPerClick"))
                return 1;
            return PlayerPrefs.GetInt("CoinPerClick", 1);
        }
        set
        {
            PlayerPrefs.SetInt("CoinPerClick", value);
        }
    }
    public int CoinPerSec
    {
        get
        {
            if (!PlayerPrefs.HasKey("CoinPerSec"))
                return 1;
            return PlayerPrefs.GetInt("CoinPerSec", 1);
        }
        set
        {
            PlayerPrefs.SetInt("CoinPerSec", value);
        }
    }
    public float CurCPUcoef
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurCPUcoef"))
                return 1f;
            return PlayerPrefs.GetFloat("CurCPUcoef", 1f);
        }
        set
        {
            PlayerPrefs.SetFloat("CurCPUcoef", value);
        }
    }
    public float CurRamcoef
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurRamcoef"))
                return 1f;
            return PlayerPrefs.GetFloat("CurRamcoef", 1f);
        }
        set
        {
            PlayerPrefs.SetFloat("CurRamcoef", value);
        }
    }
    public string CurCPU
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurCPU"))
                return "None";
            return PlayerPrefs.GetString("CurCPU", "None");
        }
        set
        {
            PlayerPrefs.SetString("CurCPU", value);
        }
    }
    public string CurRam
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurRam"))
                return "None";
            return PlayerPrefs.GetString("CurRam", "None");
        }
        set
        {
            PlayerPrefs.SetString("CurRam", value);
        }
    }
    public string CurGPU
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurGPU"))
                return "None";
            return PlayerPrefs.GetString("CurGPU", "None");
        }
        set
        {
            PlayerPrefs.SetString("CurGPU", value);
        }
    }
    //디스크에 쌓인 오프라인 코인
    public int CurSaved
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurSaved"))
                return 0;
            return PlayerPrefs.GetInt("CurSaved", 0);
        }
        set
        {
            PlayerPrefs.SetInt("CurSaved", value);
        }
    }
    // 0 until PlayerLevel or UIManager.ResetButton lifts it to 1.
    public int Level
    {
        get
        {
            if (!PlayerPrefs.HasKey("Level"))
                return 0;
            return PlayerPrefs.GetInt("Level", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Level", value);
        }
    }
    public int EXP
    {
        get
        {
            if (!PlayerPrefs.HasKey("EXP"))
                return 0;
            return PlayerPrefs.GetInt("EXP", 0);
        }
        set
        {
            PlayerPrefs.SetInt("EXP", value);
        }
    }
    //오버클럭 게이지
    public float Gauge
    {
        get
        {
            if (!PlayerPrefs.HasKey("Gauge"))
                return 0f;
            return PlayerPrefs.GetFloat("Gauge", 0f);
        }
        set
        {
            PlayerPrefs.SetFloat("Gauge", value);
        }
    }

    // The per-second multiplier the HUD shows.
    public float speed
    {
        get { return CurRamcoef * overclock; }
    }

    /// <summary>
    /// Read here, before Disk.Start adds the offline earnings.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.HasKey("LastPlayTime"))
        {
            TimeAfterLastPlay = (int)new System.TimeSpan(System.DateTime.Now.Ticks - long.Parse(PlayerPrefs.GetString("LastPlayTime"))).TotalSeconds;
        }
    }

    void Start()
    {
        StartCoroutine(EarnPerSec());
    }

    // The time of leaving is saved when GameScene is left and when the app quits.
    void OnDestroy()
    {
        PlayerPrefs.SetString("LastPlayTime", System.DateTime.Now.Ticks.ToString());
    }

    private void OnApplicationQuit()
    {
        OnDestroy();
    }

    /// <summary>
    /// The computer button: a critical hit (CriticalPoint + 1 %) or the overclock doubles the
    /// click, as the popup shows it.
    /// </summary>
    public void ClickComputer()
    {
        StatusManager.critical = Random.Range(0, 100) < StatusManager.Instance.CriticalPoint + 1;
        int times = (overclock == 2 || StatusManager.critical) ? 2 : 1;
        Coin += (int)((CoinPerClick + StatusManager.Instance.PowerPoint) * CurCPUcoef * times);
        EXP += 1;
        FloatingText.Instance.CreateFloatingText(0);
    }

    IEnumerator EarnPerSec()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            Coin += (int)(CoinPerSec * CurRamcoef * overclock);
            FloatingText.Instance.CreateFloatingText(1);
        }
    }

    // A part's num and cost are saved under its kind and name; Load leaves the part's own values
    // when nothing was saved.
    public void SaveCPU(CPU cpu)
    {
        Save("CPU." + cpu.CPUname, cpu.num, cpu.cost);
    }
    public void LoadCPU(CPU cpu)
    {
        Load("CPU." + cpu.CPUname, ref cpu.num, ref cpu.cost);
    }
    public void SaveRam(Ram ram)
    {
        Save("Ram." + ram.RamName, ram.num, ram.cost);
    }
    public void LoadRam(Ram ram)
    {
        Load("Ram." + ram.RamName, ref ram.num, ref ram.cost);
    }
    public void SaveGPU(GPU gpu)
    {
        Save("GPU." + gpu.gpuName, gpu.num, gpu.cost);
    }
    public void LoadGPU(GPU gpu)
    {
        Load("GPU." + gpu.gpuName, ref gpu.num, ref gpu.cost);
    }

    void Save(string key, int num, int cost)
    {
        PlayerPrefs.SetInt(key + ".num", num);
        PlayerPrefs.SetInt(key + ".cost", cost);
    }

    void Load(string key, ref int num, ref int cost)
    {
        if (PlayerPrefs.HasKey(key + ".num"))
        {
            num = PlayerPrefs.GetInt(key + ".num");
            cost = PlayerPrefs.GetInt(key + ".cost");
        }
    }
}
