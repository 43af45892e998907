/*
 * Runs weighted random loot boxes over hardware items that sit as children of the CPU, RAM and GPU
 * list objects, each weighted by its randomBoxRate. OpenBox or OpenSpecialBox draws an item, adds
 * one to its count, saves it through DataManager and stores its sprite and name, then shows the
 * canvas with a closed chest. OpenChest plays the opening and reveals the stored item, and
 * CloseChest hides the canvas and lets OpenChest run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomBox : MonoBehaviour
{
    /// <summary>
    /// Each child of these objects must carry the matching CPU, Ram or GPU component. The child
    /// order sets the draw order and the special-box cutoff at index 4.
    /// </summary>
    public GameObject CPUlist;
    public GameObject Ramlist;
    public GameObject GPUlist;

    public GameObject RandomBoxCanvas;


    public GameObject Chest;

    public Sprite ChestSprite;
    public Sprite ChestOpenSprite;
    public Sprite SpecialChest;
    public Sprite SpecialChestOpen;

    public Text ChestItemName;

    /// <summary>
    /// Result of the last draw, which ChestOpener reads when it reveals the item.
    /// </summary>
    public Sprite randomItemSprite;
    public string randomItemName;

    public GameObject CloseButton;

    //싱글톤
    private static RandomBox instance;
    /// <summary>
    /// Finds the RandomBox in the scene or adds one to a new GameObject, whose inspector fields are
    /// then unassigned.
    /// </summary>
    public static RandomBox Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<RandomBox>();
                if (instance == null)
                {
                    var instanceContainer = new GameObject("RandomBoxManager");
                    instance = instanceContainer.AddComponent<RandomBox>();
                }
            }
            return instance;
        }
    }

    public int sumOfCPURates;
    public int sumOfRamRates;
    public int sumOfGPURates;

    /// <summary>
    /// Standard-box total weight, computed once in Start and used as OpenBox's roll bound, so later
    /// rate changes are not reflected until it is recomputed.
    /// </summary>
    public int sumOfAllRates;

    /// <summary>
    /// Set by whichever Open method ran last, and read by ChestOpener to choose the open sprite.
    /// </summary>
    bool specialBox;

    /// <summary>
    /// Makes repeated taps start only one reveal coroutine. CloseChest resets it.
    /// </summary>
    bool chestOpened;

    void Start()
    {
        chestOpened = false;
        sumOfAllRates= GetSumOfAllRates();
        Debug.Log(sumOfAllRates);
    }


    public int GetSumOfAllRates()
    {
        int sumOfAll = 0;
        int CPUcount = CPUlist.transform.childCount;
        for(int i = 0; i < CPUcount; i++)
        {
            sumOfAll = sumOfAll + CPUlist.transform.GetChild(i).GetComponent<CPU>().randomBoxRate;
        }
        
        int RAMcount = Ramlist.transform.childCount;
        for (int i = 0; i < RAMcount; i++)
        {
            sumOfAll = sumOfAll + Ramlist.transform.GetChild(i).GetComponent<Ram>().randomBoxRate;
        }

        int GPUcount = GPUlist.transform.childCount;
        for (int i = 0; i < GPUcount; i++)
        {
            sumOfAll = sumOfAll + GPUlist.transform.GetChild(i).GetComponent<GPU>().randomBoxRate;
        }
        return sumOfAll;
    }

    /// <summary>
    /// Sums the CPU rates from index start to the end, so a start at or past the child count gives
    /// 0. GetSumOfRam and GetSumOfGPU work the same way on their lists.
    /// </summary>
    public int GetSumOfCPU(int start)
    {
        int sum = 0;
        int CPUcount = CPUlist.transform.childCount;
        for (int i = start; i < CPUcount; i++)
        {
            sum = sum + CPUlist.transform.GetChild(i).GetComponent<CPU>().randomBoxRate;
        }
        return sum;
    }

    public int GetSumOfRam(int start)
    {
        int sum = 0;
        
        int RAMcount = Ramlist.transform.childCount;
        for (int i = start; i < RAMcount; i++)
        {
            sum = sum + Ramlist.transform.GetChild(i).GetComponent<Ram>().randomBoxRate;
        }
        return sum;
    }

    public int GetSumOfGPU(int start)
    {
        int sum = 0;

        int GPUcount = GPUlist.transform.childCount;
        for (int i = start; i < GPUcount; i++)
        {
            sum = sum + GPUlist.transform.GetChild(i).GetComponent<GPU>().randomBoxRate;
        }
        return sum;
    }

    public void OpenBox()
    {
        
        specialBox = false;

        int cpuNum = CPUlist.transform.childCount;
        int ramNum = Ramlist.transform.childCount;
        int gpuNum = GPUlist.transform.childCount;

        // Integer Random.Range excludes its upper bound, so rand lies in [0, total) and lands in
        // exactly one item's slice.
        int rand = Random.Range(0, sumOfAllRates);
        int sum = 0;

        
        // The three loops lay the items end to end, and each item owns [sum, sum + rate). For
        // example, with CPU rates 5 and 3 and one RAM at 2 the total is 10. A rand of 6 skips CPU
        // 0 (0–4) and matches CPU 1 (5–7).
        for (int i = 0; i < cpuNum; i++)
        {
            CPU current = CPUlist.transform.GetChild(i).GetComponent<CPU>();
            if (rand >= sum && rand < sum+ current.randomBoxRate)
            {
                Debug.Log("Get CPU  " + current.name);
                current.num = current.num+1;

                DataManager.Instance.SaveCPU(current);

                randomItemSprite= current.gameObject.transform.GetChild(0).GetComponent<Image>().sprite;                
                randomItemName = current.CPUname;
            }
            sum = sum + current.randomBoxRate;
        }
        for (int i = 0; i < ramNum; i++)
        {
            Ram current = Ramlist.transform.GetChild(i).GetComponent<Ram>();
            if (rand >= sum && rand < sum+ current.randomBoxRate)
            {
                Debug.Log("Ram  " + current.name);

                current.num = current.num + 1;
                DataManager.Instance.SaveRam(current);

                randomItemSprite = current.gameObject.transform.GetChild(0).GetComponent<Image>().sprite;
                randomItemName = current.RamName;
                
            }
            sum = sum + current.randomBoxRate;
        }
        for (int i = 0; i < gpuNum; i++)
        {
            GPU current = GPUlist.transform.GetChild(i).GetComponent<GPU>();
            if (rand >= sum && rand < sum+ current.randomBoxRate)
            {
                Debug.Log("GPU  " + current.name);

                current.num = current.num + 1;
                DataManager.Instance.SaveGPU(current);

                randomItemSprite = current.gameObject.transform.GetChild(0).GetComponent<Image>().sprite;
                randomItemName = current.gpuName;
            }
            sum = sum + current.randomBoxRate;
        }

        // Sets the canvas's first child Image to fully transparent before the canvas is shown.
        RandomBoxCanvas.transform.GetChild(0).GetComponent<Image>().color= new Color32(0, 0, 0, 0);
        RandomBoxCanvas.SetActive(true);

        Image chestImage = Chest.GetComponent<Button>().image;
        chestImage.rectTransform.sizeDelta = new Vector2(229, 200);
        chestImage.sprite = ChestSprite;

    }

    public void OpenSpecialBox()
    {
        specialBox= true;
        int cpuNum = CPUlist.transform.childCount;
        int ramNum = Ramlist.transform.childCount;
        int gpuNum = GPUlist.transform.childCount;

        // Uses the same cumulative scheme as OpenBox, but the total and every loop start at index
        // 4, so the first four items of each kind never come from this box. For example, CPU rates
        // 2 and 1 from index 4, plus RAM 1 and GPU 1, give a roll in [0, 5).
        int rand = Random.Range(0, GetSumOfCPU(4) + GetSumOfRam(4) + GetSumOfGPU(4));
        int sum = 0;


        for (int i = 4; i < cpuNum; i++)
        {
            CPU current = CPUlist.transform.GetChild(i).GetComponent<CPU>();
            if (rand >= sum && rand < sum + current.randomBoxRate)
            {
                Debug.Log("Get CPU  " + current.name);
                current.num = current.num + 1;

                DataManager.Instance.SaveCPU(current);

                randomItemSprite = current.gameObject.transform.GetChild(0).GetComponent<Image>().sprite;
                randomItemName = current.CPUname;
            }
            sum = sum + current.randomBoxRate;
        }
        for (int i = 4; i < ramNum; i++)
        {
            Ram current = Ramlist.transform.GetChild(i).GetComponent<Ram>();
            if (rand >= sum && rand < sum + current.randomBoxRate)
            {
                Debug.Log("Ram  " + current.name);

                current.num = current.num + 1;
                DataManager.Instance.SaveRam(current);

                randomItemSprite = current.gameObject.transform.GetChild(0).GetComponent<Image>().sprite;
                randomItemName = current.RamName;

            }
            sum = sum + current.randomBoxRate;
        }
        for (int i = 4; i < gpuNum; i++)
        {
            GPU current = GPUlist.transform.GetChild(i).GetComponent<GPU>();
            if (rand >= sum && rand < sum + current.randomBoxRate)
            {
                Debug.Log("GPU  " + current.name);

                current.num = current.num + 1;
                DataManager.Instance.SaveGPU(current);

                randomItemSprite = current.gameObject.transform.GetChild(0).GetComponent<Image>().sprite;
                randomItemName = current.gpuName;
            }
            sum = sum + current.randomBoxRate;
        }

        RandomBoxCanvas.transform.GetChild(0).GetComponent<Image>().color = new Color32(0, 0, 0, 0);
        RandomBoxCanvas.SetActive(true);

        Image chestImage = Chest.GetComponent<Button>().image;
        chestImage.rectTransform.sizeDelta = new Vector2(220, 225);
        chestImage.sprite = SpecialChest;

    }

    /// <summary>
    /// Does nothing while a reveal is in progress.
    /// </summary>
    public void OpenChest()
    {
        if (!chestOpened)
        {
            StartCoroutine(ChestOpener());
        }
    }

    /// <summary>
    /// Sets the guard first and shows the open sprite sized for the box kind. After one second it
    /// replaces the chest with the drawn item's sprite at its native rect size and shows the item's
    /// name and the close button.
    /// </summary>
    IEnumerator ChestOpener()
    {
        chestOpened= true;

        Image chestImage = Chest.GetComponent<Button>().image;
        if (specialBox)
        {
            chestImage.rectTransform.sizeDelta = new Vector2(222.6f, 238.35f);
            chestImage.sprite = SpecialChestOpen;
        }
        else
        {
            chestImage.rectTransform.sizeDelta = new Vector2(229, 210);
            chestImage.sprite = ChestOpenSprite;
        }

        yield return new WaitForSeconds(1.0f);
        chestImage.rectTransform.sizeDelta = new Vector2(randomItemSprite.rect.width, randomItemSprite.rect.height);
        chestImage.sprite = randomItemSprite;

        ChestItemName.gameObject.SetActive(true);
        ChestItemName.text = randomItemName;
        CloseButton.SetActive(true);
    }

    /// <summary>
    /// Hides the result UI and clears the guard so that the next box can be opened.
    /// </summary>
    public void CloseChest()
    {
        chestOpened= false;
        CloseButton.SetActive(false);
        ChestItemName.gameObject.SetActive(false);
        RandomBoxCanvas.SetActive(false);
    }    
}
