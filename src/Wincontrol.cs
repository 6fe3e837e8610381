/*
 * Win screen. When enabled it freezes game time, fills the target, score and difference labels,
 * and pops the panel in on unscaled time. It shows an interstitial after the first level, and
 * Update then loads the Shop scene.
 */
using UnityEngine;
using System.Collections;

public class Wincontrol : MonoBehaviour {

    public Transform Obj;
    public UILabel targetText;
    public UILabel CurrentText;
    public UILabel Gained;
    int frameCount;

    IEnumerator waitToLoadShop() {
        yield return new WaitForSeconds(4);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Shop");
    }

    public void OnEnable()
    {

        Time.timeScale = 0;
        targetText.text = GameManager.Instance.targetSC + "";
        CurrentText.text = GameManager.Instance.score + "";
        // A score of 1200 against a target of 1000 shows 200.
        Gained.text = (GameManager.Instance.score - GameManager.Instance.targetSC) + "";
        Obj.localScale = Vector3.zero;
        // Time is frozen at this point, so the pop-in runs only because it ignores time scale.
        LeanTween.scale(Obj.gameObject, new Vector3(1, 1, 1), 0.6f).setEase(LeanTweenType.easeOutBack).setIgnoreTimeScale(true);
        if (ApplicationModel.CurrentLevel.LevelId > 1)
        {
            AdController.instance.showAdInter();
        }
        


    }


    void Update()
    {
        frameCount++;
        // Counts frames rather than seconds because time is frozen. The Shop loads on the 151st
        // Update, about 2.5 s at 60 fps.
        if (frameCount > 150)
        {
            frameCount = 0;

            UnityEngine.SceneManagement.SceneManager.LoadScene("Shop");
        }
    }


}
