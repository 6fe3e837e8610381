using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopManager : MonoBehaviour
{
    public static ShopManager Instance;
    public static bool _check;
    public UILabel _coinLb;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SendMsgWealthChange();
    }

    public void SendMsgWealthChange()
    {
        _coinLb.text = ApplicationModel.Coin + "";
    }

    /// <summary>
    /// The win popup froze time before the shop opened, so it is restored on the way to the level.
    /// </summary>
    public void Next()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("PlayScene");
    }
}
