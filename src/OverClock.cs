/*
 * Fills an overclock gauge slowly and drains it quickly once used. A coroutine ticks once per
 * second. It stores the fill in DataManager.Gauge and sets DataManager.overclock to 1 while
 * charging or 2 while draining, and FloatingText reads that value to double the amounts it shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverClock : MonoBehaviour
{
    public Image gauge;
    /// <summary>
    /// 900 ticks fill an empty gauge, about fifteen minutes; a useTime of 2 drains a full gauge in
    /// two ticks.
    /// </summary>
    public static float fillTime = 900f;
    public float useTime = 2f;
    public static bool overClockUsed;

    void Update(){
        gauge.fillAmount = DataManager.Instance.Gauge;
        // Red while full or in use, green while charging.
        if(gauge.fillAmount >= 1f || overClockUsed){
            gauge.color = new Color32(255, 100, 100, 255);
        }
        else{
            gauge.color = new Color32(135, 255, 0, 255);
        }
    }

    private void OnEnable()
    {
        gauge.fillAmount = DataManager.Instance.Gauge;
        // Each enable starts a fresh fill coroutine and clears the used flag; disabling the object
        // stops the coroutine.
        overClockUsed = false;
        StartCoroutine(OverClockFill());
    }

    IEnumerator OverClockFill()
    {
        while (true)
        {
            if (!overClockUsed)
            {
                gauge.fillAmount += 1f / fillTime;
                DataManager.overclock = 1;
            }
            else
            {
                gauge.fillAmount -= 1f / useTime;
                DataManager.overclock = 2;
            }
            DataManager.Instance.Gauge = gauge.fillAmount;
            // Image clamps fillAmount to the range 0 to 1, so draining lands exactly on 0 and ends
            // the boost.
            if (gauge.fillAmount == 0)
            {
                overClockUsed = false;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public void UseOverclock()
    {
        // Only a full gauge can be used.
        if(gauge.fillAmount >= 1f)
        {
            overClockUsed = true;
        }
    }
}
