/*
 * Menu screen: on start it shows the saved coin total and sets the time scale back to 1, and Play
 * loads the play scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour
{
    [SerializeField]
    private GameObject wealthDesp;


    void Start()
    {
        wealthDesp.GetComponent<UILabel>().text = ApplicationModel.Coin + "";
       
        Time.timeScale = 1;
    }
    public void Play()
    {
        SceneManager.LoadScene("PlayScene");
    }
    void OnDestroy()
    {
        Umeng.GA.FinishLevel("Menu");
    }

    static int countPlay = 0;

}
