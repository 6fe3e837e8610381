/*
 * Drives the claw. Fire sets _isFire, and each Update then lowers the claw and casts a short ray
 * at its tip. A gold hit is attached, and its CollisionMoc result gives a reel slow-down factor
 * and a value; a tnt hit is blown up and replaced by a carried placeholder. BackToOrigin starts
 * the reel-in, and its completion in tweenObj pays out by value, pops an icon with game time
 * frozen and resumes the player's aiming. Item use, item gains and score go out through static
 * events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class shengziControl : MonoBehaviour {

    /// <summary>
    /// These static events are shared by all instances; the SendMsg helpers below raise them and do
    /// nothing when nobody listens.
    /// </summary>
    public delegate void StrengthConsume(int cnt);
    public static event StrengthConsume OnStrengthConsume;
    public delegate void StrenthGain(int cnt);
    public static event StrenthGain OnStrengthGain;
    public delegate void StrengthColdPercent(float percent);
    public static event StrengthColdPercent OnStrengthColdPercentChange;

    public delegate void BoomConsume(int cnt);
    public static event BoomConsume OnBoomConsume;
    public delegate void BoomGain(int cnt);
    public static event BoomGain OnBoomGain;

    public delegate void ScoreChange(float amount);
    public static event ScoreChange OnScoreChange;

    public UILabel lbScoreEff;                       //分数特效

    public static shengziControl Instace;
    public GameObject _strengobj;
    public GameObject _goldobj;
    public GameObject _boomobj;
    /// <summary>
    /// Reel speed in local units per second. It divides the reel time in BackToOrigin, so it must
    /// be positive.
    /// </summary>
    public float speed;
    public Transform Ori;
    public Transform Dir;
    public Animator _ani;
    /// <summary>
    /// While true, pop-up completions leave Time.timeScale at 0 instead of restoring it to 1.
    /// </summary>
    public bool _isPause;
    /// <summary>
    /// _isFire is true while the claw drops and _isBack while it reels in; both false means idle
    /// and ready to fire.
    /// </summary>
    public bool _isFire;
    public bool _isBack;
    /// <summary>
    /// Slot [0] multiplies the reel time, so a heavier catch reels slower; slot [1] is the score or
    /// a negative item code read in tweenObj.
    /// </summary>
    float[] resultCollision;
    public GameObject _gold;
    public List<GameObject> _Stone;
    /// <summary>
    /// True during the strength buff, which shortens reel time and blocks a second use until the
    /// cooldown ends.
    /// </summary>
    public bool _isItemStreng;
    public float StrengthColdTime = 10f;
    /// <summary>
    /// Handle of the running reel tween, kept so strenthConsume can cancel and restart it.
    /// </summary>
    private LTDescr ropeLtDescr;

    
    private void assignEventListener()
    {  
        OnStrengthConsume += strenthConsume;
    }

    private void dropoutEventListener()
    {
        OnStrengthConsume -= strenthConsume;
    }

    /// <summary>
    /// Listens to this class's own consume event. Using strength while reeling cancels the current
    /// reel and restarts it from where the claw is, with a fixed 0.5 s whatever the catch's factor.
    /// </summary>
    private void strenthConsume(int cnt)
    {
        if (_isBack && ropeLtDescr != null)
        {
            ropeLtDescr.cancel();
            tweenObj(gameObject, .5f);
        }
    }

    void Start () {
        Instace = this;               //获取this
        _Stone = new List<GameObject>();        //初始化石头list
        _isItemStreng = false;
        _ani.Play("normal", 0, 0);              //抓钩正常
        resultCollision = new float[2];
        // Tells listeners that the strength cooldown starts out full.
        SendMsgStrengthPercentChangeTo(1);
        assignEventListener();
    }


    
    private void SendMsgBoomConsume(int cnt)
    {
        if (OnBoomConsume != null)
        {
            OnBoomConsume(cnt);
        }
    }
    private void SendMsgBoomGain(int cnt)
    {
        if (OnBoomGain != null)
        {
            OnBoomGain(cnt);
        }
    }
    private void SendMsgStrengthConsume(int cnt)
    {
        if (OnStrengthConsume != null)
        {
            OnStrengthConsume(cnt);
        }
    }

    private void SendMsgStrengthGain(int cnt) {
        if (OnStrengthGain != null)
        {
            OnStrengthGain(cnt);
        }
    }

    private void SendMsgStrengthPercentChangeTo(float percentTo) {
        if (OnStrengthColdPercentChange != null)
        {
            OnStrengthColdPercentChange(percentTo);
        }
    }

    public void SetScoreChange(float amount) {
        if (OnScoreChange != null)
        {
            OnScoreChange(amount); 
        }
    }

    void Update () {
        if (_isFire)
        {
            transform.Translate(Vector3.down * Time.smoothDeltaTime * 5);           //绳子往下放

            // The ray is only as long as the Ori-to-Dir distance, so it hits only what is at the
            // claw's tip.
            RaycastHit2D hit = Physics2D.Raycast(Ori.position, Dir.position - Ori.position, Vector3.Distance(Ori.position,Dir.position));      //从钩子到绳子的距离中找第一个碰撞体

            if (hit.collider != null)                       //如果射到了
            {
                if (hit.collider.gameObject.tag == "gold")           //如果射到的物体tag是金块
                {
                    _isFire = false;
                    _gold = hit.collider.gameObject;
                    resultCollision = _gold.GetComponent<GoldControl>().CollisionMoc();     //获取石头的信息
                    // Parenting the catch and zeroing its local pose snap it onto the claw, so it
                    // travels up with it.
                    _gold.transform.parent = transform;
                    _gold.transform.localPosition = Vector3.zero;
                    _gold.transform.localEulerAngles = Vector3.zero;

                    Debug.LogWarning(UnityEngine.Random.Range(0f, 10f) + ": gold is hit");

                    BackToOrigin(resultCollision[0]);       //返回钩子
                    AudioControl.Instance.OpenSound("gold");
                }
                else if (hit.collider.gameObject.tag == "tnt")
                {
                    _isFire = false;

                    hit.collider.gameObject.GetComponent<TNTControl>().DestroyObj();

                    // The hit TNT is exploding, so a placeholder is carried instead. A value of 5
                    // falls into tweenObj's default case and scores 5, and a factor of 2.5 slows
                    // the reel.
                    _gold = (GameObject)Instantiate(Resources.Load("tnt_no"));                          //如果hit的是tnt 这里放一个tnt
                    _gold.transform.parent = transform;
                    _gold.transform.localPosition = Vector3.zero;
                    _gold.transform.localEulerAngles = Vector3.zero;
                    resultCollision[0] = 2.5f;
                    resultCollision[1] = 5;

                    BackToOrigin(resultCollision[0]);

                }
 
            }
        }
    }

    
    

    /// <summary>
    /// Needs a catch being reeled and a bomb in stock. It only sends the bomb-consume event and
    /// reports success; destroyNoom is what drops the catch.
    /// </summary>
    public bool boom()
    {
        if (_isBack && _gold != null && ApplicationModel.BoomCount > 0)
        {
            SendMsgBoomConsume(1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the values, destroys the catch and cancels every tween on this object, the reel
    /// included, then reels in empty at factor 1. With _gold null, the completion pays nothing.
    /// </summary>
    public void destroyNoom()
    {
        resultCollision = new float[2];
        Destroy(_gold);
        _gold = null;
        LeanTween.cancel(gameObject);
        BackToOrigin(1);
    }

    /// <summary>
    /// Only raises the flag; PlayerControl checks that the claw is idle before calling.
    /// </summary>
    public void Fire()
    {
        _isFire = true;
    }

    /// <summary>
    /// Replays the drag sound every 0.75 s by restarting itself by name, which lets
    /// StopCoroutine("dragSound") end the loop.
    /// </summary>
    IEnumerator dragSound() {
        AudioControl.Instance.OpenSound("drag");
        yield return new WaitForSeconds(.75f);
        StartCoroutine("dragSound");
    }

    /// <summary>
    /// Uses scaled time, so the cooldown stands still while a pop-up freezes the game. With
    /// StrengthColdTime 10, it sends 0.25 after 2.5 s, and at the end it clears the flag and sends
    /// 1.
    /// </summary>
    IEnumerator waitToColdStrength() {
        float timeElapsed = 0;
        while (timeElapsed < StrengthColdTime)
        {
            timeElapsed += Time.deltaTime;
            SendMsgStrengthPercentChangeTo(timeElapsed / StrengthColdTime);
            yield return null;
        }
        _isItemStreng = false;
        SendMsgStrengthPercentChangeTo(1);
    }


    /// <summary>
    /// Returns false while the buff runs or when no strength is in stock. Otherwise it pops the
    /// icon on unscaled time and raises the consume event, which speeds up a reel already under
    /// way. It then sets the buff and starts the cooldown.
    /// </summary>
    public bool SetStrength()
    {
        if (_isItemStreng)
        {
            Debug.LogWarning("already during strengthing!!!");
            return false;
        }
        if (ApplicationModel.StrenthCnt > 0)
        {
            _strengobj.gameObject.SetActive(true);
            _strengobj.transform.localScale = Vector3.zero;
            LeanTween.scale(_strengobj.gameObject, new Vector3(1.5f, 1.5f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                if (!_isPause)
                {
                    Time.timeScale = 1;
                }
                _strengobj.gameObject.SetActive(false);

            });

            SendMsgStrengthConsume(1);
            _isItemStreng = true;

            StartCoroutine(waitToColdStrength());

            return true;
        }
        else
        {
            return false;
        }
    }

    public void StopdragSound()
    {
        StopCoroutine("dragSound");
    }

    /// <summary>
    /// Moves the claw back to its rest position (0, -0.31) over the given time. _isBack clears, the
    /// payout runs and the player's swing resumes only when this tween completes.
    /// </summary>
    void tweenObj(GameObject gob,float time) {
        ropeLtDescr = LeanTween.moveLocal(gob, new Vector2(0, -0.31f), time).setOnComplete(() =>
        {
            
            _isBack = false;                            //已经收回
            StopdragSound();
            if (_gold != null)
            {
                // The value is truncated to int. Codes -1, -2 and -3 are items; anything else is
                // scored as it stands, so 12.7 takes the default case and shows 12.7.
                switch ((int)resultCollision[1])          //根据石头提供的分数判断是炸弹还是力量还是金子
                {
                    case -1:                                //炸弹
                        SendMsgBoomGain(1);

                        _boomobj.gameObject.SetActive(true);
                        _boomobj.transform.localScale = Vector3.zero;
                        // Freezes the game while the icon pops. The tween ignores time scale, and
                        // its completion restores 1 unless the game is paused.
                        Time.timeScale = 0;
                        AudioControl.Instance.OpenSound("item");
                        LeanTween.scale(_boomobj.gameObject, new Vector3(1f, 1f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true).setOnComplete(() =>
                        {
                            if (!_isPause)
                            {
                                Time.timeScale = 1;
                            }
                            _boomobj.gameObject.SetActive(false);
                        });
                        break;
                    case -2:                                    //力量
                        SendMsgStrengthGain(1);

                        _strengobj.gameObject.SetActive(true);
                        _strengobj.transform.localScale = Vector3.zero;
                        Time.timeScale = 0;
                        AudioControl.Instance.OpenSound("item");
                        LeanTween.scale(_strengobj.gameObject, new Vector3(1.5f, 1.5f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true).setOnComplete(() =>
                        {
                            if (!_isPause)
                            {
                                Time.timeScale = 1;
                            }
                            _strengobj.gameObject.SetActive(false);

                        });
                        Debug.Log("streng");

                        break;
                    case -3:                            //魔术道具~
                        // Turns every stored stone into gold through hoaGold, emptying the list
                        // from the front.
                        while (_Stone.Count > 0)
                        {
                            _Stone[0].GetComponent<GoldControl>().hoaGold();
                            _Stone.RemoveAt(0);
                        }
                        AudioControl.Instance.OpenSound("item");
                        _goldobj.gameObject.SetActive(true);
                        _goldobj.transform.localScale = Vector3.zero;
                        Time.timeScale = 0;
                        LeanTween.scale(_goldobj.gameObject, new Vector3(1.5f, 1.5f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true).setOnComplete(() =>
                        {
                            if (!_isPause)
                            {
                                Time.timeScale = 1;
                            }
                            _goldobj.gameObject.SetActive(false);

                        });
                        Debug.Log("hoavang");
                        break;
                    default:                            //默认就是金子~
                        SetScoreChange(resultCollision[1]);

                        lbScoreEff.gameObject.SetActive(true);
                        lbScoreEff.text = "" + resultCollision[1];
                        lbScoreEff.transform.localScale = Vector3.zero;
                        Time.timeScale = 0;
                        AudioControl.Instance.OpenSound("isback");
                        LeanTween.scale(lbScoreEff.gameObject, new Vector3(1.5f, 1.5f, 1f), 0.5f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true).setOnComplete(() =>
                        {
                            if (!_isPause)
                            {
                                Time.timeScale = 1;
                            }

                            lbScoreEff.gameObject.SetActive(false);
                        });
                        break;
                }
                Destroy(_gold);                                 //抓到的物体 就删掉
                _gold = null;

            }
            // Resumes the player's aim swing. Together with _isBack now false, this makes the claw
            // fireable again.
            PlayerControl.Instance.StartLean();


            _ani.Play("normal", 0, 0);                          //线恢复到原状态
        });
    }
    
    /// <summary>
    /// Reel time is distance to rest × streng / speed. A claw 3 units away with streng 2 and speed
    /// 3 takes 2 s; under the strength buff streng becomes 0.8 and the reel takes 0.8 s.
    /// </summary>
    void BackToOrigin(float streng = 1)                             //返回，streng是减速的倍数
    {
        _isBack = true;                                             //正在收回钩子
        _isFire = false;                                            //钩子没射出来
        _ani.Play("back", 0, 0);                                    //绳子播收回去的动画
        PlayerControl.Instance._ske.state.SetAnimation(0, "drag", true);
        // Started by name so that StopdragSound can stop it by name.
        StartCoroutine("dragSound");

        if (_gold != null)                                          //如果钩子挂住什么了
        {
            AudioControl.Instance.OpenSound("gold");                  //播个声音
        }
        if (_isItemStreng)
        {
            streng /= 2.5f;                                         //如果_isItemStreng为真，减速倍数除以2.5
        }
        float backTime = Vector3.Distance(transform.localPosition, new Vector3(0, -0.31f, 0)) * streng / speed;    //计算物体归位的时间
        tweenObj(gameObject, backTime);
    }

    void OnBecameInvisible()                                    //如果这个物体从视野消失 收回钩子
    {
        BackToOrigin(1);
    }

    /// <summary>
    /// The event is static, so without this a destroyed claw would stay subscribed.
    /// </summary>
    void OnDestroy() {
        dropoutEventListener();
    }

}
