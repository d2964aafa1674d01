/*
 * Shop item for a theme bought with coins. initGoods stores the ShopUIPanel callbacks and loads
 * the saved state, creating e_notowned on the first visit. Turning the toggle on buys or selects
 * the theme, and turning it off demotes it to owned. A successful selection stores the current
 * theme ID and reports this item to the panel; a buy without enough coins calls the failure
 * callback instead.
 */
using UnityEngine;

public class ThemeGoods : ShopGoodsBase
{
    [SerializeField]
    private GameDeclare.EThemeGoods m_themeType = GameDeclare.EThemeGoods.e_zhenzhubai;
    [SerializeField]
    private GameObject m_unSelectStateObj;
    private System.Action m_buyFailAct = null;
    private System.Action<int> m_buySuccessAct = null;
    private System.Action<ThemeGoods> m_selectedAct;

    public void initGoods(
        System.Action<ThemeGoods> selectedFunc,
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
        }
        else
        {
            m_goodsState = PlayerData.Instance.getgoodsStateByType(m_themeType);


            //not own
            if (m_goodsState == GameDeclare.EGoodsState.e_none)
            {
                m_goodsState = GameDeclare.EGoodsState.e_notowned;
                PlayerData.Instance.setGoodsState(m_themeType, m_goodsState);
            }

            if (m_goodsState == GameDeclare.EGoodsState.e_notowned)
            {
                // For example, 30 coins against a price of 50 shows m_unSelectStateObj.
                m_unSelectStateObj.SetActive(PlayerData.Instance.getPlayerCoin() < m_count);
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
                        // With too few coins nothing is charged, and the panel's failure callback
                        // calls selectSelf on its remembered theme.
                        if (PlayerData.Instance.getPlayerCoin() < m_count)
                        {
                            m_buyFailAct();
                            return;
                        }
                        else
                        {
                            // PlayerData is charged before the panel callback lowers its displayed
                            // balance by the same price.
                            PlayerData.Instance.changeCoinCount(-m_count);
                            m_buySuccessAct(m_count);
                            m_goodsState = GameDeclare.EGoodsState.e_used;
                            PlayerData.Instance.setGoodsState(m_themeType, GameDeclare.EGoodsState.e_used);//set end
                            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_shopBuy);
                            m_unSelectStateObj.SetActive(false);
                        }
                    }
                    break;
                case GameDeclare.EGoodsState.e_owned:
                    // Selecting an owned theme does not write the used state to PlayerData; only
                    // the theme ID is stored below.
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
            PlayerData.Instance.setCurrentThemeID(m_goodsID);
            m_selectedAct(GetComponent<ThemeGoods>());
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
                // Turning the toggle off demotes a used theme to owned and saves that state.
                m_goodsState = GameDeclare.EGoodsState.e_owned;
                m_multiText.setText(changeMultiText(m_goodsState));
                PlayerData.Instance.setGoodsState(m_themeType, m_goodsState);

                m_unSelectStateObj.SetActive(true);
            }
        }
    }
}
