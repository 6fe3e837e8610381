/*
 * Scrolls the object left at speed units per second, and moves it from past x -9 back to x 9.
 */
using UnityEngine;

public class moveCloud : MonoBehaviour
{
    public float speed;
    void Update()
    {
        transform.Translate(Vector3.left * Time.smoothDeltaTime * speed);
        if (transform.position.x < -9)
        {
            transform.position = new Vector2(9f, transform.position.y);
        }
    }
}
