using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the chosen case, monitor and keyboard and shows them on the computer of the game screen.
/// </summary>
public class CustomizeDataManager : MonoBehaviour
{
    public Image caseImage;
    public Image monitorImage;
    public Image keyboardImage;
    public Sprite[] caseSprites;
    public Sprite[] monitorSprites;
    public Sprite[] keyboardSprites;

    //싱글톤
    private static CustomizeDataManager instance;
    public static CustomizeDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CustomizeDataManager>();
                if (instance == null)
                {
                    var instanceContainer = new GameObject("CustomizeDataManager2");
                    instance = instanceContainer.AddComponent<CustomizeDataManager>();
                }
            }
            return instance;
        }
    }

    //케이스 1~7, 모니터와 키보드 1~4. 저장된 값이 없으면 1.
    public int CurCase
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurCase"))
                return 1;
            return PlayerPrefs.GetInt("CurCase", 1);
        }
        set
        {
            PlayerPrefs.SetInt("CurCase", value);
        }
    }
    public int CurMonitor
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurMonitor"))
                return 1;
            return PlayerPrefs.GetInt("CurMonitor", 1);
        }
        set
        {
            PlayerPrefs.SetInt("CurMonitor", value);
        }
    }
    public int CurKeyboard
    {
        get
        {
            if (!PlayerPrefs.HasKey("CurKeyboard"))
                return 1;
            return PlayerPrefs.GetInt("CurKeyboard", 1);
        }
        set
        {
            PlayerPrefs.SetInt("CurKeyboard", value);
        }
    }

    /// <summary>
    /// Draws the saved choice when GameScene starts, so it shows after a restart.
    /// </summary>
    void Start()
    {
        UpdateImage();
    }

    public void UpdateImage()
    {
        caseImage.sprite = caseSprites[CurCase - 1];
        monitorImage.sprite = monitorSprites[CurMonitor - 1];
        keyboardImage.sprite = keyboardSprites[CurKeyboard - 1];
    }
}
