/*
 * Blows up a TNT piece in two steps. DestroyObj plays the blast effect and sound and hides the
 * sprite at once. 0.2 s later CallDes removes every gold-tagged collider within 1.2 units, sets
 * off other TNT in range through their own DestroyObj, and destroys this object. Chains therefore
 * spread one 0.2 s step at a time.
 */
using UnityEngine;

public class TNTControl : MonoBehaviour {

    /// <summary>
    /// Set by the first DestroyObj so that any later call does nothing. When a neighbour's blast
    /// finds this TNT again, the chain stops instead of looping back and forth.
    /// </summary>
    bool _isno;
    public SpriteRenderer _spr;
    public void DestroyObj()                                    //炸弹爆炸，延迟摧毁爆炸范围内的物体
    {
        if (!_isno)
        {
            Instantiate(Resources.Load("explisionTNT"), transform.position, Quaternion.identity);   //创建一个碰撞之后的动画
            AudioControl.Instance.OpenSound("explore");                                             //创建声音
            Invoke("CallDes", 0.2f);                                                                //延迟调用CallDes
            _spr.enabled = false;                                                                   //把自己关掉，等待删除
            _isno = true;
        }
    }
    void CallDes()
    {
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 1.2f);                   //快照在爆炸范围内所有collider
        if (cols.Length > 0)                                                                        //如果快照数 大于0
        {
            for (int i = 0; i < cols.Length; i++)                                                   //来个for 
            {
                if (cols[i].gameObject.tag == "gold")                                               //遍历所有物体确认tag是gold的话
                {
                    Destroy(cols[i].gameObject);                                                    //就删掉
                }
                else if (cols[i].gameObject.tag == "tnt" && cols[i].gameObject.GetInstanceID() != gameObject.GetInstanceID())     //如果遍历碰到tnt物体 并且这个物体不是调用这个方法的tnt
                {
                    cols[i].gameObject.GetComponent<TNTControl>().DestroyObj();                     //则也引发这个物体删除，在它自己的方法中处理删除
                }
            }
        }
        Destroy(gameObject);                                                                        //删除
        CancelInvoke("CallDes");                                                                    //关闭
    }
}
