/*
 * Reward popup for daily sign-in. It receives the reward entries for one day, applies each to
 * player data, builds one row per entry under a parent and plays the opening animation. The title
 * and every row frame come from the day number of the first entry. Closing plays "Shop-", after
 * which Update hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SignGainUI : MonoBehaviour
{
    public GameObject m_gainObj;
    [SerializeField]
    private Animator m_animator;
    [SerializeField]
    private GameObject m_gainParent;
    [SerializeField]
    private MultiLanText m_title;
    [SerializeField]
    private List<Sprite> m_frameSprites;
    
	public void initGainUIFunc(List<SignRewordData> data)
    {
        // The list must hold at least one entry, and that first entry must carry a real reward
        // type and a nonzero day; otherwise nothing is shown or granted.
        if (data[0].m_type == GameDeclare.ESignRewordType.e_none)
        {
            Debug.LogError("data == null, but you choose");
            return;
        }

         int day = data[0].m_dayCount;
        if (day == 0)
        {
            Debug.LogError("dayCpunt == 0");
            return;
        }
        string str = string.Format("Day {0} BONUS", day);
        string str_ch = string.Format("第{0}天获得", day);
        m_title.setText(new List<string>() { str, str_ch });

        // Rows of an earlier opening go before this day's rows are added.
        for (int i = 0; i < m_gainParent.transform.childCount; i++)
        {
            Destroy(m_gainParent.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < data.Count; i++)
        {
            changePlayerData(data[i]);
            GameObject go = Instantiate(m_gainObj);
            // Frames are indexed by day minus one, so day 3 uses m_frameSprites[2].
            go.GetComponent<SignGainObj>().initItem(data[i].m_icon, m_frameSprites[day - 1], data[i].m_desc);
            go.transform.SetParent(m_gainParent.transform);
            // SetParent keeps the world scale by default, so the local scale is reset to one
            // afterwards.
            go.transform.localScale = Vector3.one;
        }

        gameObject.SetActive(true);
        m_animator.Play("Shop+");
    }

    public void closePanel()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_uiClose);
        m_animator.Play("Shop-");
    }

    private void changePlayerData(SignRewordData data)
    {
        switch (data.m_type)
        {
            case GameDeclare.ESignRewordType.e_coinCount:
                PlayerData.Instance.changeCoinCount(data.m_rewardCount);
                break;
            case GameDeclare.ESignRewordType.e_coinMult:
                // The multiplier is overwritten with the reward count, not added to.
                GameGlobal.satt_coinMult = data.m_rewardCount;
                break;
            case GameDeclare.ESignRewordType.e_headChip:
                GameDeclare.EHeadChipType type = PlayerData.Instance.getCurrentSignChipType();
                int currentCount = PlayerData.Instance.getHeadChipCountByType(type);
                // Chips go to whichever chip type PlayerData currently returns for sign rewards,
                // added to the count already held.
                PlayerData.Instance.setHeadChipCount(type, data.m_rewardCount + currentCount);
                break;
            default:
                break;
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
