using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;




[Serializable]
public class Respose
{
    public int status;
    public object data;
    public string msg;
}

[Serializable]
public class LevelBestDesc
{
    public int level;
    public float BestTimeGlobal;
    public string bestTimeGlobalUserName;
    public string bestTimeGlobalDevice;
}



[Serializable]
public class ResponseAdInfo
{
    public int status;
    public AdInfo data;
    public string msg;
}

public class BestGloabl
{
    public int level;
    public float best;
    public Dictionary<float, float> distribution;


    public BestGloabl(int level, float best, Dictionary<float, float> distribution)
    {
        this.level = level;
        this.best = best;
        this.distribution = distribution;
    }
}
public class NetworkController : MonoBehaviour
{
    /// <summary>
    /// Alphabet for the random query suffix, 36 lowercase letters and digits.
    /// </summary>
    private const string glyphs = "abcdefghijklmnopqrstuvwxyz0123456789";

    public static NetworkController instance = null;

    void Start()
    {

        Debug.LogWarning(" we are in start");

        sendActiveHeartBeat();
        LoadAdInfo();
    }
    /// <summary>
    /// The first instance is kept in the static field and survives scene loads; later copies are
    /// destroyed.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

    }

    private string getRandomStr()
    {
        string res = string.Empty;

        // Ten random characters make each request URL differ, so caches do not return an old
        // response.
        for (int i = 0; i < 10; i++)
        {
            res += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
        }
        return res;
    }




    IEnumerator postAdLogCoroutine(string uuid, string platform, string note, string status, string form)
    {
        WWWForm wwwForm = new WWWForm();

        wwwForm.AddField("uuid", uuid);
        wwwForm.AddField("status", status);
        wwwForm.AddField("platform", platform);
        wwwForm.AddField("note", note);
        wwwForm.AddField("form", form);
        // httppost request is just not working using WWW  www = new WWW( url, wwwForm), so we change to UnityWebRuest, don't know why
        // the original function create headers includes strange and not wanted headers in which content-type is mutipart/..
        // I don't know why, It's ok, we can also use the UnityRequestWWW Class directly

        UnityWebRequest www = UnityWebRequest.Post(ApplicationModel.POST_AD_LOG, wwwForm);

        yield return www.Send();
        www.Dispose();
    }
    /// <param name="platform"> ad platform </param>
    /// <param name="note"> placeholder  tag or ids </param>
    /// <param name="status">load,show,click,failLoad, failShow </param>
    /// <param name="form">  CPC banner,openscreen..</param>
    public void PostAdLog(string platform, string note, string status, string form)
    {
        StartCoroutine(postAdLogCoroutine(SystemInfo.deviceUniqueIdentifier, platform, note, status, form));
    }

    IEnumerator loadAdInfoCoroutine()
    {
        // The request carries the device id, the random suffix and the app id.
        WWW www = new WWW(ApplicationModel.GET_AD_INFO + "?uuid=" + SystemInfo.deviceUniqueIdentifier + "&r=" + getRandomStr() + "&appid=" + ApplicationModel.APPID_RALVITO);
        Debug.Log(www.url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            yield break;
        }

        string infoStr = www.text;
        Debug.Log(infoStr);

        // Waits one frame before parsing the response.
        yield return null;

        ResponseAdInfo resp = JsonConvert.DeserializeObject<ResponseAdInfo>(infoStr);

        // Any status other than 0 is treated as a failure and the stored info is left alone.
        if (resp.status != 0)
        {
            Debug.LogWarning("resp.status is not 0" + resp);
            yield break;
        }

        AdInfo adinfo = resp.data;
        // Only a strictly newer version replaces and saves the ad settings; an equal or older one
        // is ignored.
        if (adinfo.version > ApplicationModel.adInfo.version)
        {
            ApplicationModel.adInfo = adinfo;
            ApplicationModel.RestorePerfab();

        }
    }
    public void LoadAdInfo()
    {
        Debug.LogWarning("try to load ad info");
        StartCoroutine(loadAdInfoCoroutine());
    }

    IEnumerator activeHeartBeat()
    {
        // Fire-and-forget ping: the response and any error are not checked.
        WWW www = new WWW(ApplicationModel.ACTIVE_INFO + "?uuid=" + SystemInfo.deviceUniqueIdentifier + "&r=" + getRandomStr());
        yield return www;
    }

    void sendActiveHeartBeat()
    {
        StartCoroutine(activeHeartBeat());
    }
}
