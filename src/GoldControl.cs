/*
 * Holds the streng and score of one catchable object. Start sets these by kind: a bag gets a
 * random streng and score, a stone registers in shengziControl's stone list and removes itself on
 * destroy, and the third kind gains 300 when its shop flag is set. CollisionMoc plays the hit
 * animation, destroys any attached PigControl component, and returns streng and score in that
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldControl : MonoBehaviour
{
    #region prefab objects
    public Animator _ani;
    public float streng = 0;
    public float score = 0;
    public bool _isBag, _isStone, _isKc;
    public PigControl _pig;
    public GameObject _gold;
    #endregion
    #region  UI functions
    #endregion
    #region Functions
    void Start()
    {
        if (_ani != null)
            RunIdle();
        if (_isBag)
        {
            // The integer ranges exclude their upper bound, so streng is 2 to 11 and n is 0 to 3;
            // three bags in four give a small penalty.
            streng = Random.Range(2, 12);
            int n = Random.Range(0, 4);
            switch (n)
            {
                case 0:
                    score = -1;
                    break;
                case 1:
                    score = -2;
                    break;
                case 2:
                    score = -3;
                    break;
                case 3:
                    score = Random.Range(80, 450);
                    if (PlayerPrefs.GetInt("itemmm") > 0)
                    {
                        // A bought item raises the reward by half, so 300 becomes 450.
                        score += score * 0.5f;
                    }
                    break;

            }
        }
        else if (_isStone)
        {
            shengziControl.Instace._Stone.Add(this.gameObject);
        }
        else if (_isKc)
        {
            if (PlayerPrefs.GetInt("itemkc") > 0)
                score += 300;
        }
    }


    // Attach the gold to the Hook, assume we have make a collision
    public float[] CollisionMoc() // When collision happen (between the Hook and the Prefab?)
    {
        if (_ani != null)
            _ani.Play("effect", 0, 0f);
        if (_pig != null)
        {
            Destroy(_pig);
        }
        float[] res = new float[2];
        res[0] = streng;
        res[1] = score;
        return res;
    }
    void RunIdle()
    {
        _ani.Play("idle", 0, 0f);
    }
    public void hoaGold()
    {
        Instantiate(_gold, transform.position, Quaternion.identity);
        Destroy(this.gameObject);
    }
    private void OnDestroy()
    {
        if (_isStone)
        {
            shengziControl.Instace._Stone.Remove(this.gameObject);

        }
    }
    #endregion
}
