/*
 * Runs one timed level. Start reads the current level's target and time, picks a map prefab and a
 * background, starts a once-per-second countdown and requests ads. Awake subscribes to static
 * shengziControl events, so score, bomb and strength changes update the labels and are saved
 * through ApplicationModel, and OnDestroy removes them. When the countdown ends, CheckEnd settles
 * coins, then shows the win panel with stars and unlocks the next level, or shows the game-over
 * panel. Instance is set in Start, so other scripts can read it only after this Start has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    #region Fields
    public static GameManager Instance;
    public GameObject[] Map;
    public Sprite[] _spr;
    public SpriteRenderer _render;
    public UILabel _targetLb;
    public UILabel _boomLb;
    public UILabel _timeLb;
    public UILabel _CurrentText;
    public GameObject PausePopUp, winObj, GOObj, _boom, _strengthLb;
    public GameObject levelDesp;

    [SerializeField]
    private GameObject starFills;

    public float score = 0;
    private float TimeCount;
    public float targetSC;

    #endregion
    #region UIFunctions
    #endregion
    #region Functions

    void Awake()
    {
        // Subscribing here and removing in OnDestroy keeps one live subscription per scene load;
        // the events are reached through the type, so a destroyed manager would otherwise still
        // receive them.
        assignEventListener();
    }

    void Start()
    {

        Instance = this;
        score = 0;

        var currLevel = ApplicationModel.CurrentLevel;


        var levelId = ApplicationModel.CurrentLevel.LevelId;
        targetSC = currLevel.Target;
        TimeCount = currLevel.TimeSeconds;
        _targetLb.text = targetSC + "";
        _timeLb.text = TimeCount + "";
        string levelStr;
        switch (ApplicationModel.Language)
        {
            case "en_us":
                levelStr = "Level" + levelId; break;
            case "zh_cn":
                levelStr = "第" + levelId + "关";
                break;
            default:
                levelStr = "Level" + levelId;
                break;
        }
        levelDesp.GetComponent<UILabel>().text = levelStr;

        // Level ids start at 1 and maps repeat, so with 3 maps level 5 uses index (5-1)%3 = 1.
        var mapPrefab = Map[(levelId - 1) % Map.Length];
        Instantiate(mapPrefab); // Instantiate the map according to the levelId

        StartCoroutine("countDown");

        _boomLb.text = "x" + ApplicationModel.BoomCount;
        // Unlike the map, the sprite index has no -1 offset: with 3 sprites, level 5 uses 5%3 = 2.
        _render.sprite = _spr[levelId % _spr.Length];

        if (ApplicationModel.CurrentLevel.LevelId > 1)
            AdController.instance.requestBannerAd();

        AdController.instance.requestAdInter();
        refreshBoomDesp();
        refreshStrengthDesp();
        Umeng.GA.StartLevel(ApplicationModel.CurrentLevel.LevelId + "");

    }
    #endregion

    private void assignEventListener()
    {
        shengziControl.OnBoomConsume += boomConsume;
        shengziControl.OnBoomGain += boomGain;
        shengziControl.OnStrengthGain += strenthGain;
        shengziControl.OnStrengthConsume += strengthConsume;
        shengziControl.OnStrengthColdPercentChange += strengthPercentChange;
        shengziControl.OnScoreChange += scoreChange;
    }

    private void dropoutEventListener()
    {
        shengziControl.OnBoomConsume -= boomConsume;
        shengziControl.OnBoomGain -= boomGain;
        shengziControl.OnStrengthGain -= strenthGain;
        shengziControl.OnStrengthConsume -= strengthConsume;
        shengziControl.OnStrengthColdPercentChange -= strengthPercentChange;
        shengziControl.OnScoreChange -= scoreChange;

    }

    private void scoreChange(float amount)
    {
        // Each change is truncated toward zero before it is added: 12.7 adds 12, and -3.5 adds -3.
        score += (int)(amount);
        _CurrentText.text = score + "";
    }

    private void refreshBoomDesp()
    {
        _boomLb.GetComponent<UILabel>().text = ApplicationModel.BoomCount.ToString();
    }

    private void refreshStrengthDesp()
    {

        _strengthLb.GetComponent<UILabel>().text = ApplicationModel.StrenthCnt.ToString();
    }

    private void strengthPercentChange(float to)
    {
        var mask = _strengthLb.transform.parent.Find("Mask").GetComponent<UISprite>();
        // An input of 0.25 gives a fill of 0.75, and an input of 1 clears the mask.
        mask.fillAmount = (1 - to);

    }

    void boomConsume(int cnt)
    {
        // Each bomb and strength handler saves through RestorePerfab right after changing the
        // count, then refreshes its label.
        ApplicationModel.BoomCount -= cnt;
        ApplicationModel.RestorePerfab();
        refreshBoomDesp();
    }
    void boomGain(int cnt)
    {
        ApplicationModel.BoomCount += cnt;
        ApplicationModel.RestorePerfab();
        refreshBoomDesp();
    }

    void strenthGain(int cnt)
    {
        ApplicationModel.StrenthCnt += cnt;
        ApplicationModel.RestorePerfab();
        refreshStrengthDesp();
    }

    void strengthConsume(int cnt)
    {
        ApplicationModel.StrenthCnt -= cnt;
        ApplicationModel.RestorePerfab();
        refreshStrengthDesp();
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the countdown stops while the pause panel holds the
    /// time scale at 0. Starting from 3, the label reads 2, 1 and 0 after three seconds, and
    /// CheckEnd runs on the fourth tick.
    /// </summary>
    IEnumerator countDown()
    {
        while (TimeCount >= 0)
        {
            yield return new WaitForSeconds(1);
            if (TimeCount == 0)
            {
                CheckEnd();
                // TimeCount stays 0 here, so without this stop the loop would call CheckEnd again
                // every second.
                StopCoroutine("countDown");
            }
            else
            {
                TimeCount--;
                _timeLb.text = TimeCount + "";

            }
        }
    }

    public void PauseButton()
    {
        PausePopUp.SetActive(true);
    }



    private int calculateStars()
    {
        // Stars come from the share of the level's MaxGold: a score of 800 out of 1000 is 0.8,
        // which gives 2 stars. Exactly 0.9 also gives 2 stars because the tests are strict.
        float percent = score / ApplicationModel.CurrentLevel.MaxGold;
        if (percent > 0.9f) return 3;
        if (percent > 0.7f) return 2;
        return 1;
    }




    // This function is invoked when the time is over, it ends the game.
    void CheckEnd()
    {
        shengziControl.Instace.StopdragSound(); // Stop the drag sound immediately before animation

        // The coin change is applied before the win check, so a failed level subtracts the
        // shortfall: a score of 400 against a target of 650 takes 250 coins.
        ApplicationModel.Coin += (int)(score - targetSC);
        if (score >= targetSC)
        {
            Umeng.GA.FinishLevel(ApplicationModel.CurrentLevel.LevelId.ToString());//we have pass the certain level.
            winObj.SetActive(true);
            var starGet = calculateStars();

            // The stored star count is only ever raised; a weaker run never lowers it.
            if (ApplicationModel.CurrentLevel.StarGet < starGet) ApplicationModel.CurrentLevel.StarGet = starGet;
            // starFills needs at least as many children as the star count, which is at most 3.
            for (int i = 0; i < starGet; i++)
            {
                starFills.transform.GetChild(i).gameObject.SetActive(true);
                LeanTween.scale(starFills.transform.GetChild(i).gameObject, new Vector3(2f, 2f, 2f), 1f);
            }
            ApplicationModel.UnlockNextLevel();
            ApplicationModel.RestorePerfab();
        }
        else
        {
            Umeng.GA.FailLevel(ApplicationModel.CurrentLevel.LevelId.ToString());
            GOObj.SetActive(true);
        }
    }
    public void ClickBoom()
    {
        // The bomb effect is spawned only when shengziControl reports that a bomb was used.
        if (shengziControl.Instace.boom())
        {
            Instantiate(_boom);
            shengziControl.Instace.destroyNoom();
        }
    }
    public void ClickStrength()
    {
        Debug.Log(" strength btn on click");
        if (shengziControl.Instace.SetStrength())
        {
            Debug.Log("yeah! strength powered");
        }
        else
        {
            Debug.Log(" sad ! no more power fill");
        }
    }

    void OnDestroy()
    {
        dropoutEventListener();
    }
}
