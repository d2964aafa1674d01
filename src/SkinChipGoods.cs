/*
 * Shop item for a skin unlocked by collecting chips of one type instead of paying coins. initGoods
 * reads the stored state and, while the skin is not owned, shows chip progress as "held/needed",
 * or "get" once enough chips are held. Turning the toggle on unlocks a completed skin or selects
 * an owned one and stores it as the current head. Turning it off stores the skin as owned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkinChipGoods : ShopGoodsBase
{
    [SerializeField]
    private GameDeclare.EHeadChipType m_chipType = GameDeclare.EHeadChipType.e_none;
    [SerializeField]
    private GameDeclare.ESkinGoods m_nameType = GameDeclare.ESkinGoods.e_mao;
    [SerializeField]
    private GameObject m_unSelectStateObj;
    public int m_currentCount;

    private System.Action<SkinChipGoods> m_selectedAct;

    public void initGoods(System.Action<SkinChipGoods> selectedFunc, System.Action<int> buySuccessFunc, System.Action buyFailFunc, bool isUsed = false)
    {
        m_selectedAct = selectedFunc;

        if (isUsed)
        {
            // e_used is set before the toggle is switched on, so a toggleValue call that follows
            // sees e_used and returns at once.
            m_goodsState = GameDeclare.EGoodsState.e_used;
            m_unSelectStateObj.SetActive(false);
            m_toggle.isOn = true;
        }
        else
        {
            m_goodsState = PlayerData.Instance.getgoodsStateByType(m_nameType);

            //not own
            if (m_goodsState == GameDeclare.EGoodsState.e_notowned)
            {
                m_currentCount = PlayerData.Instance.getHeadChipCountByType(m_chipType);

                if (m_currentCount >= m_count)
                {
                    // The count is capped at the target so that toggleValue's equality test
                    // passes; for example, 12 chips against a need of 10 become 10.
                    m_currentCount = m_count;
                    m_unSelectStateObj.SetActive(false);
                    List<string> contentList = new List<string>() { "get", "获得" };
                    m_multiText.setText(contentList);
                }
                else
                {
                    m_unSelectStateObj.SetActive(true);
                    string str = string.Format("{0}/{1}", m_currentCount, m_count);
                    List<string> contentList = new List<string>() { str, str };
                    m_multiText.setText(contentList);
                }
                // Returning here keeps the progress text instead of the generic state text.
                return;
            }
            else
            {
                m_unSelectStateObj.SetActive(true);
            }
        }
        m_multiText.setText(changeMultiText(m_goodsState));
    }

    public void toggleValue()
    {
        bool istrue = m_toggle.isOn;
        if (istrue)
        {
            switch (m_goodsState)
            {
                case GameDeclare.EGoodsState.e_notowned:
                    //cost coin
                    {
                        if (m_currentCount == m_count)
                        {
                            m_goodsState = GameDeclare.EGoodsState.e_used;
                            PlayerData.Instance.setGoodsState(m_nameType, GameDeclare.EGoodsState.e_used);//set end
                            // The completed chip type is handed to setNextSignChip as soon as the
                            // skin is unlocked.
                            PlayerData.Instance.setNextSignChip(m_chipType);
                            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_shopBuy);
                            m_unSelectStateObj.SetActive(false);
                        }
                        else
                        {
                            // With too few chips, no state, text or head ID changes, although
                            // m_toggle stays on.
                            return;
                        }
                    }
                    break;
                case GameDeclare.EGoodsState.e_owned:
                    // Selecting an owned skin marks it used here but does not write that state to
                    // PlayerData; only the head ID is stored below.
                    m_goodsState = GameDeclare.EGoodsState.e_used;
                    m_unSelectStateObj.SetActive(false);
                    break;
                case GameDeclare.EGoodsState.e_used:
                    return;
                default:
                    break;
            }
            m_multiText.setText(changeMultiText(m_goodsState));
            //change head state
            PlayerData.Instance.setCurrentHeadID(m_goodsID);
        }
        else
        {
            //no used
            if (m_goodsState == GameDeclare.EGoodsState.e_notowned)
            {
                return;
            }
            else
            {
                // Turning off an owned or used skin stores it as owned and shows
                // m_unSelectStateObj.
                m_goodsState = GameDeclare.EGoodsState.e_owned;
                m_multiText.setText(changeMultiText(m_goodsState));
                PlayerData.Instance.setGoodsState(m_nameType, m_goodsState);

                m_unSelectStateObj.SetActive(true);
            }
        }
    }
}
