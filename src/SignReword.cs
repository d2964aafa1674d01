/*
 * SignRewordData holds one reward entry: description strings, day, reward type, icon and amount.
 * Each SignReword is one day card of the sign panel. initRewordFunc either marks the card finished
 * and unclickable or builds its reward entries, and onClickFunc hands those entries to the gain
 * popup. Days other than 6 and 7 use the card's inspector values, day 6 gives the next head chip,
 * and day 7 gives random coins plus random chips. Icons come from SignUIPanel.Instance, so that
 * instance must exist first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SignRewordData
{
    public List<string> m_desc;
    public int m_dayCount;
    public GameDeclare.ESignRewordType m_type = GameDeclare.ESignRewordType.e_none;
    public Sprite m_icon;
    public int m_rewardCount;
}

public class SignReword : MonoBehaviour
{
    public GameDeclare.ESignRewordType m_type = GameDeclare.ESignRewordType.e_none;
    [SerializeField]
    private GameObject m_finishObj;
    [SerializeField]
    private List<string> m_desc;
    [SerializeField]
    private Image m_iconImg;
    [SerializeField]
    private int m_rewardCount;
    public int m_dayCount;
    private bool m_canclick = true;
    public List<SignRewordData> m_data = new List<SignRewordData>();

    public void initRewordFunc(int dayCount, bool finish = true)
    {
        // A finished card returns early, so its day count and reward list are left as they were.
        if (finish)
        {
            m_finishObj.SetActive(true);
            m_canclick = false;
            return;
        }
        else
        {
            m_finishObj.SetActive(false);
            m_canclick = true;
        }

        m_dayCount = dayCount;
        // creatData appends to m_data; the list is not cleared here.
        creatData();
    }

    private void creatData()
    {                               
        //if day == 7 
        if (m_dayCount == 7)
        {
            // Day 7 gives random coins plus random chips. If no chip type remains (chip type >=
            // e_allGet), the chips become 20 coins.
            m_data.Add(getRandomCoinData());
            SignRewordData data = getRandomHeadChipData();
            if (data == null)
            {
                // The fixed 20-coin entry is used only when no chip type remains.
                data = getRandomCoinData(20);
            }
            m_data.Add(data);
        }
        else if (m_dayCount == 6)
        {
            SignRewordData data = getNextHeadChip();
            if (data == null)
            {
                data = getRandomCoinData(20);
            }
            m_data.Add(data);
        }
        else
        {
            // Ordinary days copy the card's inspector type, text and amount, but the icon is
            // always the coin sprite.
            SignRewordData data = new SignRewordData();
            data.m_desc = m_desc;
            data.m_type = m_type;
            data.m_dayCount = m_dayCount;
            data.m_icon = SignUIPanel.Instance.m_coinSprite;
            data.m_rewardCount = m_rewardCount;
            m_iconImg.sprite = data.m_icon;
            m_iconImg.SetNativeSize();

            m_data.Add(data);
        }
    }

    private SignRewordData getRandomCoinData(int count = 0)
    {
        //认为count大于0，为+20的金币数据
        if (count > 0)
        {
            SignRewordData data = new SignRewordData();
            // The fixed amount is shown without a plus sign, as the same string for both
            // languages.
            List<string> desc = new List<string>() { count.ToString(), count.ToString() };
            data.m_desc = desc;
            data.m_type = GameDeclare.ESignRewordType.e_coinCount;
            data.m_dayCount = m_dayCount;
            data.m_icon = SignUIPanel.Instance.m_coinSprite;
            data.m_rewardCount = count;
            return data;
        }
        else
        {
            SignRewordData data = new SignRewordData();
            List<int> coinCount = new List<int>() { 5, 10, 15, 20 };
            // Random.Range with int bounds excludes the upper bound, so the index is 0 to 3 and
            // the amount is one of 5, 10, 15 or 20. For example, index 2 gives 15 coins and the
            // text "+15".
            int randomCount = coinCount[Random.Range(0, coinCount.Count)];
            string str = "+" + randomCount.ToString();
            List<string> desc = new List<string>() { str, str };
            data.m_desc = desc;
            data.m_type = GameDeclare.ESignRewordType.e_coinCount;
            data.m_dayCount = m_dayCount;
            data.m_icon = SignUIPanel.Instance.m_coinSprite;
            data.m_rewardCount = randomCount;
            return data;
        }
    }

    private SignRewordData getRandomHeadChipData()
    {
        GameDeclare.EHeadChipType chipType = PlayerData.Instance.getCurrentSignChipType();
        // A chip type at or past e_allGet returns null, and both callers turn null into 20 coins.
        if (chipType >= GameDeclare.EHeadChipType.e_allGet)
        {
            return null;
        }
        else
        {
            SignRewordData data = new SignRewordData();
            List<int> chipCount = new List<int>() { 1, 2, 3 };
            int randomCount = chipCount[Random.Range(0, chipCount.Count)];
            string str = "+" + randomCount.ToString();
            List<string> desc = new List<string>() { str, str };
            data.m_desc = desc;
            data.m_type = GameDeclare.ESignRewordType.e_headChip;
            data.m_dayCount = m_dayCount;
            // The sprite list is indexed by the chip type's integer value minus one, so the value
            // 1 selects the first sprite.
            data.m_icon = SignUIPanel.Instance.m_headChipList[(int)chipType - 1];
            data.m_rewardCount = randomCount;
            return data;
        }
    }

    private SignRewordData getNextHeadChip()
    {
        GameDeclare.EHeadChipType chipType = PlayerData.Instance.getCurrentSignChipType();
        if (chipType >= GameDeclare.EHeadChipType.e_allGet)
        {
            return null;
        }
        else
        {
            SignRewordData data = new SignRewordData();
            // Unlike the random version, the amount and text come from the card's inspector
            // fields, and the card's own icon is updated too.
            data.m_desc = m_desc;
            data.m_type = GameDeclare.ESignRewordType.e_headChip;
            data.m_dayCount = m_dayCount;
            data.m_icon = SignUIPanel.Instance.m_headChipList[(int)chipType - 1];
            data.m_rewardCount = m_rewardCount;
            m_iconImg.sprite = data.m_icon;
            m_iconImg.SetNativeSize();
            return data;
        }
    }

    public void onClickFunc()
    {
        if (m_canclick)
        {
            UIManager.Instance.openSignGainUI(m_data);
            // The m_finishObj marker is shown after the popup is opened; m_canclick is not changed
            // here.
            m_finishObj.SetActive(true);
        }
        else
        {
            Debug.LogError("has finished but you still choose");
            return;
        }
    }
}
