using UnityEngine;

/// <summary>
/// 用来控制游戏对象自动死掉。
/// </summary>
public class AutoDead : MonoBehaviour
{
    [SerializeField]
    private float m_lifeSec = 1;
    /// <summary>
    /// 累计时间量
    /// </summary>
    private float m_accumSec = 0;
    private bool m_isStartUpdate = false;
    /// <summary>
    /// 在实例化之后立刻设置生命周期时间
    /// </summary>
    /// <param name="sec">生命时间量</param>
    public void setLifeTime(float sec)
    {
        // Once Update has run, the lifetime is locked and later calls are ignored.
        if (m_isStartUpdate) {
            return;
        }
        m_lifeSec = sec;
    }
	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_isStartUpdate = true;
        // Unscaled time, so the countdown keeps running when Time.timeScale is zero.
        m_accumSec += Time.unscaledDeltaTime;
        if (m_accumSec > m_lifeSec) {
            m_accumSec = 0;
            Destroy(gameObject);
            return;
        }
    }
}
