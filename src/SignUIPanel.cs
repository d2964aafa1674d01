/*
 * Daily sign-in panel that owns the day cards and the shared sprites they read through the static
 * Instance. On Start it hides itself if it was already opened within the last 24 hours. Otherwise
 * it works out which card is due from the last sign time and the stored streak, marks earlier
 * cards finished and plays the opening animation. gainReword claims the due card once and stores
 * the new streak.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SignUIPanel : MonoBehaviour
{
    public static SignUIPanel Instance = null;

    public List<SignReword> m_signItems;

    public List<Sprite> m_headChipList;

    public Sprite m_coinSprite;

    public Animator m_animator;

    private bool m_hasGain = false;
    private int m_rewardDay = 0;

    public void gainReword()
    {
        if (m_hasGain)
        {
            return;
        }

        m_signItems[m_rewardDay].onClickFunc();

        // The card at index 6 ends the cycle: m_rewardDay becomes -1, so the stored count is 0 and
        // the next sign starts at the first card again. For index 2, the stored count becomes 3.
        // Either way the count written here stays within 0 to 6.
        if (m_rewardDay == 6)
        {
            m_rewardDay = -1;//下一次使用再+1
        }
        
        PlayerData.Instance.setTodaySign();
        PlayerData.Instance.setContinuousSignCount(m_rewardDay + 1);
        m_hasGain = true;

        m_animator.Play("Shop-");
    }

    public void closePanel()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_uiClose);
        m_animator.Play("Shop-");
    }

    public void openPanel()
    {
        m_animator.Play("Shop+");
    }

    private void initSignPanel()
    {
        //check today is opened or not
        string lastOpenSignTimeStr = PlayerData.Instance.getLastOpenSignTime();
        if (!string.IsNullOrEmpty(lastOpenSignTimeStr))
        {
            //判断两次菜单打开时间不满24小时
            System.DateTime last = System.Convert.ToDateTime(lastOpenSignTimeStr);
            System.DateTime now = System.DateTime.Now;
            System.TimeSpan t = now - last;
            // TotalDays is truncated, so 23 hours 59 minutes counts as 0 days. The check uses
            // elapsed time, not calendar dates.
            int days = (int)t.TotalDays;
            if (days == 0)
            {
                gameObject.SetActive(false);
                return;
            }
        }
        // The opening is recorded before the sign check, so a later hide in this method still
        // counts as today's opening.
        PlayerData.Instance.setTodayOpenSign();

        m_hasGain = false;

        //check sign day
        string signLastTimeStr = PlayerData.Instance.getLastSignTime();
        if (!string.IsNullOrEmpty(signLastTimeStr))
        {
            //判断两次打卡时间不满24小时
            System.DateTime last = System.Convert.ToDateTime(signLastTimeStr);
            System.DateTime now = System.DateTime.Now;
            System.TimeSpan t = now - last;
            int days = (int)t.TotalDays;
            if (days == 0)
            {
                gameObject.SetActive(false);
                return;
            }
            //间隔天数为1
            if (days == 1)
            {
                int day = PlayerData.Instance.getSignContinuousCount();
                // A gap of 24 to under 48 hours continues the streak, and the stored count is used
                // directly as the index of the card now due.
                m_rewardDay = day;
                initReword(day);
            }
            //间隔天数 大于1
            else
            {
                // A gap of two days or more breaks the streak, and the reset count is saved.
                m_rewardDay = 0;
                PlayerData.Instance.setContinuousSignCount(0);
                initReword(0);
            }
        }
        else
        {
            m_rewardDay = 0;
            initReword(0);
        }

        openPanel();
    }

    private void initReword(int index)
    {
        // Example: index 3 marks cards 0 to 2 finished and gives card 3 day number 4.
        for (int i = 0; i < m_signItems.Count; i++)
        {
            if (i < index)
            {
                m_signItems[i].initRewordFunc(i + 1, true);
            }
            else
            {
                m_signItems[i].initRewordFunc(i + 1, false);
            }
        }
    }

    private void Start()
    {
        initSignPanel();
    }

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
        }
        else
        {
            Instance = this;
        }
    }

    private void Update()
    {
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Shop-"))
        {
            if (m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
