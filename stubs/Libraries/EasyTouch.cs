// Stand-in for EasyTouch: raises On_TouchDown on a frame with a touch (mouse button 0).
using UnityEngine;

public class Gesture { }

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchDownHandler(Gesture gesture);
    public static event TouchDownHandler On_TouchDown;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && On_TouchDown != null) On_TouchDown(new Gesture());
    }
}
