/*
 * Main menu buttons: Start loads GameScene and then asks AdManager for an interstitial ad, and
 * Exit quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainUI : MonoBehaviour
{
    public void StartButton()
    {
        SceneManager.LoadScene("GameScene");
        AdManager.Instance.ShowInterstitial();
    }
    
    //게임 종료 버튼
    public void ExitButton()
    {
        Application.Quit();
    }
}
