/*
 * Drives the game-over panel. On enable it freezes game time and fills the labels from the running
 * GameManager's target and score. It pops the panel in with a tween that ignores the frozen time
 * scale, and shows an interstitial ad after level 1. Home and RePlay restore the time scale and
 * load another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GOControl : MonoBehaviour
{
    public Transform Obj;
    public UILabel targetText;
    public UILabel CurrentText;
    public UILabel Gained;

    public void OnEnable() // Here we set all the texts for "GameOver" prefab.
    {
        Time.timeScale = 0;
        targetText.text = GameManager.Instance.targetSC + "";
        CurrentText.text = GameManager.Instance.score + "";
        // This can be negative: target 650 and score 500 show -150.
        Gained.text = (GameManager.Instance.score - GameManager.Instance.targetSC) + "";

        Obj.localScale = Vector3.zero;
        LeanTween.scale(Obj.gameObject, new Vector3(1f, 1f, 1f), .6f).setEase(LeanTweenType.easeOutBack).setIgnoreTimeScale(true);
        if (ApplicationModel.CurrentLevel.LevelId > 1)
            AdController.instance.showAdInter();
    }
    public void Home()
    {
        ApplicationModel.RestorePerfab();
        SceneManager.LoadScene("Menu");
        Time.timeScale = 1;
    }
    public void RePlay()// Replay the game 
    {
        if (ApplicationModel.ChallengeVideoAd())
        {
            try
            {
                AdController.instance.SHowVideoAd();
            }
            catch (System.Exception)
            {

            }
        }
        Time.timeScale = 1;
        SceneManager.LoadScene("PlayScene");
    }
}
