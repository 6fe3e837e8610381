/*
 * Walks the object back and forth along x around where it started, always moving along its own
 * local left and turning it 180° about y at each end so it faces the way it goes.
 */
using UnityEngine;

public class PigControl : MonoBehaviour {

    public float speed;                 //猪移动速度，正就是向左，负就是向右
    public float distance;              //猪最远距离
    public Renderer _render;
	// Use this for initialization
	void Start () {
        _Ori = transform.position;
        // A rotation of 180° about y makes local left point right, which is how Update's leftward
        // Translate carries a negative-speed object to the right.
        if (speed > 0)
        {
            transform.eulerAngles = Vector3.zero;
        }
        else
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        _render.sortingOrder = 2;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(Vector3.left * Time.deltaTime * Mathf.Abs(speed));

        if (speed > 0)
        {
            // With a start x of 0 and distance 3, the leftward walk turns once x drops below -3
            // and the rightward walk turns once it passes 3.
            if (transform.position.x < _Ori.x - distance)
            {
                speed *= -1;
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            
        }
        else
        {
            if (transform.position.x > _Ori.x + distance)
            {
                speed *= -1;
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }

	}
    private Vector2 _Ori;
}
