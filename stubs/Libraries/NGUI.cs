// Stand-in for NGUI's widgets: a label's text, a sprite's fill, and a button whose click the host
// passes on while it is enabled.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1;
}

public class UIButton : MonoBehaviour
{
    public Action onClick;
}
