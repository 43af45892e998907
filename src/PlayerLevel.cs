/*
 * Tracks the player's level from DataManager's EXP. Every frame it computes the EXP needed for the
 * current level and fills the bar with EXP divided by that amount. When the bar is full it raises
 * the level, resets EXP to 0 and grants 3 stat points through StatusManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevel : MonoBehaviour
{
    public Image expBar;
    public Text LevelText;
    public Text ExpText;
    public long maxEXP;


    void Start()
    {
        // A level of 0 is treated as a new save and set to 1.
        if (DataManager.Instance.Level == 0)
        {
            DataManager.Instance.Level = 1;
        }
        UpdateLevel_UI();
    }

    void Update()
    {
        maxEXP = MaxEXP(DataManager.Instance.Level);
        UpdateEXP(maxEXP);
        UpdateEXP_UI();
    }


    /// <summary>
    /// A piecewise curve. Levels 1 and 2 need 15 and 34, and levels 3 to 5 need 57 up to 135.
    /// Levels 6 to 50 use a quartic divided by 9, whose constants change when the level is a
    /// multiple of 3: level 6 needs 372 and level 7 needs 560.
    /// </summary>
    public long MaxEXP(int level)
    {
        long max;
        if(level >= 1 && level <= 2)
        {
            max = (long)(2 * Mathf.Pow(level, 2) + 13 * level);
        }
        else if(level >= 3 && level <= 5)
        {
            max = (long)(4 * Mathf.Pow(level, 2) + 7 * level);
        }
        else if(level >= 6 && level <= 50)
        {
            if(level % 3 == 0)
            {
                max = (long)((Mathf.Pow(level, 4) + 57 * Mathf.Pow(level, 2)) / 9);
            }
            else
            {
                max = (long)((Mathf.Pow(level, 4) + 55 * Mathf.Pow(level, 2) - 56) / 9);
            }
        }
        else
        {
            // Above 50, the level-50 value of 709,716 grows by 5.48% per level, so level 51 needs
            // about 748,600.
            int level50EXP = (int)((Mathf.Pow(50, 4) + 55 * Mathf.Pow(50, 2) - 56) / 9);
            max = (long)(level50EXP * Mathf.Pow(1.0548f, level - 50));
        }
        return max;
    }

    public void UpdateEXP(long maxEXP)
    {
        // EXP is cast to float so the division keeps its fraction.
        expBar.fillAmount = (float)DataManager.Instance.EXP / maxEXP;
        if (expBar.fillAmount >= 1)
        {
            DataManager.Instance.Level += 1;
            // EXP above the threshold is discarded, not carried over, and at most one level is
            // gained per frame.
            DataManager.Instance.EXP = 0;
            UpdateLevel_UI();
            StatusManager.Instance.StatPoint += 3;
            StatusManager.Instance.UpdateStatusUI();
        }
    }

    public void UpdateLevel_UI()
    {
        LevelText.text = " LV " + DataManager.Instance.Level;
    }

    public void UpdateEXP_UI()
    {
        float EXPpercent = ((float)DataManager.Instance.EXP / MaxEXP(DataManager.Instance.Level)) * 100;
        ExpText.text = DataManager.Instance.EXP + " / " + MaxEXP(DataManager.Instance.Level) + "  " + EXPpercent.ToString("0.00") + "%";
    }
}
