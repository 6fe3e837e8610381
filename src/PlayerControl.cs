/*
 * Aims and fires the hook. The aiming pivot swings endlessly between 80° and -80°, and each frame
 * a line is drawn from the pivot to the target. A touch or the down arrow fires; firing pauses the
 * swing and hands off to shengziControl, which calls StartLean when the hook is back.
 */
using UnityEngine;
using Spine;

public class PlayerControl : MonoBehaviour {

    public static PlayerControl Instance;
    public SkeletonAnimation _ske;
    public LineRenderer _day;                   // 射线
    public Material _matDay;                    // 射线材质
    public Transform _Moc;                      // 靶子
    public Transform _Origin;                   // 源
    void OnEnable()
    {
        EasyTouch.On_TouchDown += TouchStart;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchDown -= TouchStart;
    }

    void TouchStart(Gesture ges)
    {
        Fire();
    }

    void Start()
    {
        Instance = this;
        MoveMoc();
        _day.sortingOrder = 9;
    }
	
	void Update () {
        _day.SetPosition(1, _Origin.position);
        _day.SetPosition(0, _Moc.position);
        _matDay.mainTextureScale = new Vector2(Vector3.Distance(_Origin.position,_Moc.position) / 0.16f, 1);

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Fire();
        }

    }

    void Fire()
    {
        // Fires only when the hook is idle, neither dropping nor reeling, and time runs at exactly
        // 1, so never while an item pop-up has set it to 0.
        if (!shengziControl.Instace._isFire && !shengziControl.Instace._isBack && Time.timeScale == 1)
        {
            _ske.state.SetAnimation(0, "drop", false);
            LeanTween.pause(_Origin.gameObject);
            shengziControl.Instace.Fire();

            AudioControl.Instance.OpenSound("fire");
        }
    }

    public void StartLean()
    {
        LeanTween.resume(_Origin.gameObject);
        _ske.state.SetAnimation(0, "normal", false);
    }


    void MoveMoc()
    {
        _Origin.eulerAngles = new Vector3(0, 0, 80);
        // One cycle is 80→0→-80→0→80 in four 0.8 s tweens that ease in toward the centre and out
        // toward the ends; the last callback starts the cycle again.
        LeanTween.rotateZ(_Origin.gameObject, 0, 0.8f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
        {
            LeanTween.rotateZ(_Origin.gameObject,-80, 0.8f).setEase(LeanTweenType.easeOutQuad).setOnComplete(()=> {
                LeanTween.rotateZ(_Origin.gameObject, 0, 0.8f).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
                    LeanTween.rotateZ(_Origin.gameObject, 80, 0.8f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
                        MoveMoc();
                    });
                });
            });
        });
    }

}
