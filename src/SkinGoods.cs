/*
 * Shop item for a skin bought with coins or, for the panda, taxi and sheep skins, unlocked with
 * collected chips. initGoods keeps the ShopUIPanel callbacks, loads or first creates the stored
 * state, and shows either chip progress or the coin state. Turning the toggle on buys, unlocks or
 * selects the skin, stores it as the current head and reports the item to the panel. A failed buy
 * calls the failure callback instead. Turning the toggle off demotes a used skin to owned.
 * initGoods must run before toggleValue, because the callbacks are only set there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SkinGoods : ShopGoodsBase
{
    [SerializeField]
    private GameDeclare.ESkinGoods m_nameType = GameDeclare.ESkinGoods.e_mao;
    public GameObject m_chipObj;
    public GameObject m_fullIconObj;
    [SerializeField]
    private GameObject m_unSelectStateObj;
    private System.Action m_buyFailAct = null;
    private System.Action<int> m_buySuccessAct = null;
    private System.Action<SkinGoods> m_selectedAct;
    private int m_currentCount;

    public void initGoods(
        System.Action<SkinGoods> selectedFunc,
        System.Action<int> buySuccessFunc,
        System.Action buyFailFunc,
        bool isUsed = false)
    {
        m_buyFailAct = buyFailFunc;
        m_buySuccessAct = buySuccessFunc;
        m_selectedAct = selectedFunc;

        if (isUsed)
        {
            m_goodsState = GameDeclare.EGoodsState.e_used;
            m_unSelectStateObj.SetActive(false);
            // e_used is set before the toggle turns on, so a toggleValue call that follows returns
            // early.
            m_toggle.isOn = true;
            m_chipObj.SetActive(false);
            m_fullIconObj.SetActive(true);
        }
        else
        {
            m_goodsState = PlayerData.Instance.getgoodsStateByType(m_nameType);

            //not own
            if (m_goodsState == GameDeclare.EGoodsState.e_none)
            {
                if (m_nameType == GameDeclare.ESkinGoods.e_panda ||
                    m_nameType == GameDeclare.ESkinGoods.e_taxi ||
                    m_nameType == GameDeclare.ESkinGoods.e_sheep)
                {
                    m_goodsState = GameDeclare.EGoodsState.e_chips;
                    PlayerData.Instance.setGoodsState(m_nameType, m_goodsState);
                }
                else
                {
                    m_goodsState = GameDeclare.EGoodsState.e_notowned;
                    PlayerData.Instance.setGoodsState(m_nameType, m_goodsState);
                }
            }

            if (m_goodsState == GameDeclare.EGoodsState.e_chips)
            {
                chipFunc();
                m_chipObj.SetActive(true);
                m_fullIconObj.SetActive(false);

                // The chip branch returns before the state text is set, because chipFunc has
                // already written the progress text.
                return;
            }
            else
            {
                m_chipObj.SetActive(false);
                m_fullIconObj.SetActive(true);

                if (m_goodsState == GameDeclare.EGoodsState.e_notowned)
                {
                    // For coin skins, m_unSelectStateObj is shown only when the balance is below
                    // the price; for example, 80 coins against a price of 100 shows it.
                    m_unSelectStateObj.SetActive(PlayerData.Instance.getPlayerCoin() < m_count);
                }
                else
                {
                    m_unSelectStateObj.SetActive(true);
                }
            }
        }
        m_multiText.setText(changeMultiText(m_goodsState));
    }

    private void chipFunc()
    {
        // Skins other than panda, taxi and sheep leave m_currentCount unchanged.
        switch (m_nameType)
        {
            case GameDeclare.ESkinGoods.e_panda:
                m_currentCount = PlayerData.Instance.getHeadChipCountByType(GameDeclare.EHeadChipType.e_pandaChip);
                break;
            
            case GameDeclare.ESkinGoods.e_taxi:
                m_currentCount = PlayerData.Instance.getHeadChipCountByType(GameDeclare.EHeadChipType.e_taxiChip);
                break;
            
            case GameDeclare.ESkinGoods.e_sheep:
                m_currentCount = PlayerData.Instance.getHeadChipCountByType(GameDeclare.EHeadChipType.e_sheepChip);
                break;
        }

        if (m_currentCount >= m_count)
        {
            // setNextSignChip is called as soon as enough chips are held, even before the skin is
            // claimed through toggleValue.
            PlayerData.Instance.setNextSignChip(getChipBySkinGoodType(m_nameType));
            // Capping stores m_count once the target is reached; for example, 14 chips against a
            // need of 10 store 10.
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
                        // Example: 60 coins against a price of 100 calls the failure callback. 150
                        // coins pays 100 and leaves 50.
                        if (PlayerData.Instance.getPlayerCoin() < m_count)
                        {
                            m_buyFailAct();
                            return;
                        }
                        else
                        {
                            // PlayerData is charged first, then the panel is told the cost so its
                            // displayed balance drops by the same amount.
                            PlayerData.Instance.changeCoinCount(-m_count);
                            m_buySuccessAct(m_count);
                            m_goodsState = GameDeclare.EGoodsState.e_used;
                            PlayerData.Instance.setGoodsState(m_nameType, GameDeclare.EGoodsState.e_used);//set end
                            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_shopBuy);
                            m_unSelectStateObj.SetActive(false);
                        }
                    }
                    break;
                case GameDeclare.EGoodsState.e_chips:
                    // m_currentCount was set by chipFunc during initGoods; the chip count is not
                    // read again here.
                    if (m_currentCount >= m_count)
                    {
                        m_goodsState = GameDeclare.EGoodsState.e_used;
                        PlayerData.Instance.setGoodsState(m_nameType, GameDeclare.EGoodsState.e_used);//set end
                        PlayerData.Instance.setNextSignChip(getChipBySkinGoodType(m_nameType));
                        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_shopBuy);
                        m_unSelectStateObj.SetActive(false);
                        m_chipObj.SetActive(false);
                        m_fullIconObj.SetActive(true);
                    }
                    else
                    {
                        m_buyFailAct();
                        return;
                    }
                    break;
                case GameDeclare.EGoodsState.e_owned:
                    // Re-selecting an owned skin marks it used here without writing that state to
                    // PlayerData; setCurrentHeadID below records the choice.
                    m_goodsState = GameDeclare.EGoodsState.e_used;
                    m_unSelectStateObj.SetActive(false);
                    break;
                case GameDeclare.EGoodsState.e_used:
                    return;
                default:
                    break;
            }
            m_multiText.setText(changeMultiText(m_goodsState));
            //change goods state
            PlayerData.Instance.setCurrentHeadID(m_goodsID);
            // The SkinGoods on this object is passed to the panel, which keeps it as its current
            // skin for buyGoodsFail.
            m_selectedAct(GetComponent<SkinGoods>());
        }
        else
        {
            //no used
            if (m_goodsState == GameDeclare.EGoodsState.e_notowned || m_goodsState == GameDeclare.EGoodsState.e_chips)
            {
                return;
            }
            else
            {
                m_goodsState = GameDeclare.EGoodsState.e_owned;
                m_multiText.setText(changeMultiText(m_goodsState));
                PlayerData.Instance.setGoodsState(m_nameType, m_goodsState);

                m_unSelectStateObj.SetActive(true);
            }
        }
    }

    private GameDeclare.EHeadChipType getChipBySkinGoodType(GameDeclare.ESkinGoods type)
    {
        switch (type)
        {
            case GameDeclare.ESkinGoods.e_panda:
                return GameDeclare.EHeadChipType.e_pandaChip;
            case GameDeclare.ESkinGoods.e_taxi:
                return GameDeclare.EHeadChipType.e_taxiChip;
            case GameDeclare.ESkinGoods.e_sheep:
                return GameDeclare.EHeadChipType.e_sheepChip;
            default:
                // Only the three chip skins map to chip types; any other skin logs an error and
                // yields e_none.
                Debug.LogError("type is wrong");
                return GameDeclare.EHeadChipType.e_none;
        }
    }
}
