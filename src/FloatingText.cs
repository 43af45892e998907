/*
 * Spawns a short-lived popup near the computer object showing the coins from the last event. The
 * mode picks the number and its color: per-click gain, per-second gain, or the saved disk coins.
 * It reads the overclock and critical flags to decide when to show a doubled amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour
{
    private static FloatingText instance;
    /// <summary>
    /// Returns the scene's FloatingText, found on first use, or one added to a new empty object
    /// when the scene has none.
    /// </summary>
    public static FloatingText Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<FloatingText>();
                if (instance == null)
                {
                    GameObject manager = new GameObject("FloatingText2");
                    instance = manager.AddComponent<FloatingText>();
                }
            }
            return instance;
        }
    }
    public GameObject computer;
    public GameObject floatingText;

    public void CreateFloatingText(int mode)
    {
        GameObject floatText = Instantiate(floatingText);
        if (mode == 0) // per Click
        {
            // Doubled while overclock is active or a critical is flagged. Example: CoinPerClick 5,
            // PowerPoint 2 and CurCPUcoef 1.5 give 10.5, shown as 10, or 21 when doubled; the int
            // cast truncates after multiplying.
            if (DataManager.overclock == 2 || StatusManager.critical)
            {
                floatText.transform.GetChild(0).GetComponent<Text>().text = ((int)((DataManager.Instance.CoinPerClick + StatusManager.Instance.PowerPoint) * DataManager.Instance.CurCPUcoef * 2)).ToString();
                floatText.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 100, 100, 255);
            }
            else
            {
                floatText.transform.GetChild(0).GetComponent<Text>().text = ((int)((DataManager.Instance.CoinPerClick + StatusManager.Instance.PowerPoint) * DataManager.Instance.CurCPUcoef)).ToString();
                floatText.transform.GetChild(0).GetComponent<Text>().color = new Color32(62, 255, 0, 255);
            }
        }
        else if (mode == 1) // per sec
        {
            // The per-second amount ignores the critical flag and doubles only under overclock.
            if (DataManager.overclock == 2)
            {
                floatText.transform.GetChild(0).GetComponent<Text>().text = ((int)(DataManager.Instance.CoinPerSec * DataManager.Instance.CurRamcoef * 2)).ToString();
                floatText.transform.GetChild(0).GetComponent<Text>().color = new Color32(0, 255, 255, 255);
            }
            else
            {
                floatText.transform.GetChild(0).GetComponent<Text>().text = ((int)(DataManager.Instance.CoinPerSec * DataManager.Instance.CurRamcoef)).ToString();
                floatText.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 206, 0, 255);
            }
        }
        else
        {
            // Any other mode, such as the 2 passed by Disk.GetReward before it clears CurSaved,
            // shows the saved disk coins.
            floatText.transform.GetChild(0).GetComponent<Text>().text = DataManager.Instance.CurSaved.ToString();
            floatText.transform.GetChild(0).GetComponent<Text>().color = new Color32(0, 150, 255, 255);
        }

        // Placed under the computer's parent, 180 units above it, with an x offset from -14 to 13,
        // because the int overload of Random.Range excludes its maximum.
        floatText.transform.SetParent(computer.transform.parent);
        floatText.transform.position = new Vector2(computer.transform.position.x + UnityEngine.Random.Range(-14, 14), computer.transform.position.y + 180f);
        // The popup removes itself after 1.07 seconds.
        Destroy(floatText, 1.07f);
    }
}
