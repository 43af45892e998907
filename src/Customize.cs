/*
 * A customization panel that previews a computer's case, monitor and keyboard by copying sprites
 * from clicked images. On Apply it turns each preview sprite's name into a numeric index, stores
 * it on CustomizeDataManager and asks that manager to refresh its images. It also shows the
 * ShopManager gem total and can add gems, and a message panel confirms the apply for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Customize : MonoBehaviour
{

    public GameObject Message;
    public Text gemText;
    public Image Case;
    public Image Monitor;
    public Image Keyboard;

    static Customize instance = null;


    /// <summary>
    /// Lazy lookup that first finds any Customize already in the scene, and only if none exists
    /// creates a new GameObject with this component attached; the result is cached in the static
    /// field.
    /// </summary>
    public static Customize Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (Customize)FindObjectOfType(typeof(Customize));
                if (instance == null)
                {
                    GameObject container = new GameObject("Customize2");
                    instance = (Customize)container.AddComponent(typeof(Customize));

                }
            }
            return instance;
        }
    }


   /// <summary>
   /// Runs each time the panel is activated, so the gem text is refreshed and any leftover
   /// confirmation message is hidden.
   /// </summary>
   void OnEnable()
    {
        UpdateUI();
        Message.SetActive(false);
    }

    public void Exit()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the sprite is copied; Apply later reads its name to decide the stored index.
    /// </summary>
    public void SetCase(Image img)
    {
        Case.sprite = img.sprite;
    }
    public void SetMonitor(Image img)
    {
        Monitor.sprite = img.sprite;
    }
    public void SetKeyboard(Image img)
    {
        Keyboard.sprite = img.sprite;
    }
    public void AddGem()
    {
        ShopManager.Instance.Gem += 5;
        UpdateUI();
    }

    public void Apply()
    {
        // Sprite names not listed leave the stored value unchanged, so a sprite named "Case8"
        // keeps the previous CurCase.
        switch (Case.sprite.name)
        {
            case "Base Case":
                CustomizeDataManager.Instance.CurCase = 1;
                break;
            case "Case2":
                CustomizeDataManager.Instance.CurCase = 2;
                break;
            case "Case3":
                CustomizeDataManager.Instance.CurCase = 3;
                break;
            case "Case4":
                CustomizeDataManager.Instance.CurCase = 4;
                break;
            case "Case5":
                CustomizeDataManager.Instance.CurCase = 5;
                break;
            case "Case6":
                CustomizeDataManager.Instance.CurCase = 6;
                break;
            case "Case7":
                CustomizeDataManager.Instance.CurCase = 7;
                break;
        }
        switch (Monitor.sprite.name)
        {
            case "Base Monitor":
                CustomizeDataManager.Instance.CurMonitor = 1;
                break;
            case "Monitor2":
                CustomizeDataManager.Instance.CurMonitor = 2;
                break;
            case "Monitor3":
                CustomizeDataManager.Instance.CurMonitor = 3;
                break;
            case "Monitor4":
                CustomizeDataManager.Instance.CurMonitor = 4;
                break;
        }
        // Unlike case and monitor, keyboard has no "Base" entry, so index 1 comes from
        // "Keyboard1".
        switch (Keyboard.sprite.name)
        {
            case "Keyboard1":
                CustomizeDataManager.Instance.CurKeyboard = 1;
                break;
            case "Keyboard2":
                CustomizeDataManager.Instance.CurKeyboard = 2;
                break;
            case "Keyboard3":
                CustomizeDataManager.Instance.CurKeyboard = 3;
                break;
            case "Keyboard4":
                CustomizeDataManager.Instance.CurKeyboard = 4;
                break;
        }
        CustomizeDataManager.Instance.UpdateImage();
        // If Exit deactivates this object within the two seconds, the coroutine stops early, and
        // OnEnable hides the message on the next open.
        StartCoroutine(ShowMessage("Successfully Applied!"));
    }

    public void UpdateUI()
    {
        gemText.text = "Gems  " + ShopManager.Instance.Gem;
    }

    IEnumerator ShowMessage(string message)
    {
        Message.SetActive(true);
        // Expects the message panel's first child to carry the Text component.
        Message.transform.GetChild(0).GetComponent<Text>().text = message;
        yield return new WaitForSeconds(2f);
        Message.SetActive(false);
    }
}
