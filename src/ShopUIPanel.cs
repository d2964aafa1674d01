/*
 * Shop screen that shows the coin balance and lets the player watch ads for coins, with a limited
 * count per hour. It also wires skin and theme goods to shared callbacks. Each time the panel is
 * enabled it re-reads player data and initializes every goods item, marking the item that matches
 * the stored head or theme ID as used, then plays the opening animation. Goods report purchases
 * and failed buys back here, so the shown coin count and the remembered selection stay in step
 * with PlayerData. Closing plays "Shop-", and Update deactivates the object once that clip
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopUIPanel : PanelUIBase
{
    public Text m_coinText;
    public Button m_watchADBtn;
    public Animator m_animator;
    public Button m_outBgBtn;
    public GameObject m_unableWatchAD;
    public List<SkinGoods> m_skinGoodsList = new List<SkinGoods>();
    public List<ThemeGoods> m_themeGoodsList = new List<ThemeGoods>();

    private SkinGoods m_currentSelectSkin = null;
    private ThemeGoods m_currentSelectTheme = null;
    private int m_coinCount = 0;

    public void watchAD()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_click);

        // The callback is set before showAD so that the reward is granted when the ad reports
        // completion.
        MyAds.Instance.m_dlgViewAdFinish = watchADFinish;
        MyAds.Instance.showAD();
    }

    private void watchADFinish()
    {
        PlayerData.Instance.changeCoinCount(AllCfgGen.Instance.m_adCfg.m_watchGenCoin);
        PlayerData.Instance.reduceShopRemainCount(1);
        // The local counter is raised separately from PlayerData because the text shows
        // m_coinCount, not a fresh read.
        m_coinCount += AllCfgGen.Instance.m_adCfg.m_watchGenCoin;
        m_coinText.text = m_coinCount.ToString();

        if (PlayerData.Instance.getShopRemainCount() < 1)
        {
            m_watchADBtn.enabled = false;
            m_unableWatchAD.SetActive(true);
        }
        // The time is stored on every watch, so the one-hour window in checkCanWatch restarts from
        // the latest ad.
        PlayerData.Instance.setShopLastWatchTime(System.DateTime.Now.ToString());
    }

    /// <summary>
    /// return watch's count
    /// </summary>
    private int checkCanWatch()
    {
        string timeStr = PlayerData.Instance.getShopLastWatchTime();
        if (string.IsNullOrEmpty(timeStr))
        {
            return AllCfgGen.Instance.m_adCfg.m_watchADCounts;
        }

        System.DateTime lastWatchTiem = System.Convert.ToDateTime(timeStr);
        System.DateTime now = System.DateTime.Now;
   
        // Example: a last watch 40 minutes ago gives TotalHours of about 0.67, so the stored
        // remaining count applies. After an hour or more, the count is reset and the full
        // configured count is returned.
        if ((now - lastWatchTiem).TotalHours < 1)
        {
            return PlayerData.Instance.getShopRemainCount();
        }
        else
        {
            PlayerData.Instance.resetShopRemainCount();
            return AllCfgGen.Instance.m_adCfg.m_watchADCounts;
        }
    }

    public void backToMainFunc()
    {
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_uiClose);
        m_animator.Play("Shop-");
    }

    private void setADBtnState()
    {
        if (checkCanWatch() < 1)
        {
            m_watchADBtn.enabled = false;
            m_unableWatchAD.SetActive(true);
        }
        else
        {
            m_watchADBtn.enabled = true;
            m_unableWatchAD.SetActive(false);
        }
    }

    private void initShopUI()
    {
        setADBtnState();

        m_coinCount = PlayerData.Instance.getPlayerCoin();
        m_coinText.text = m_coinCount.ToString();

        foreach (var item in m_skinGoodsList)
        {
            if (item.getGoodsID() == PlayerData.Instance.getCurrentHeadID())
            {
                // The item that matches the stored head ID starts as used and becomes the skin
                // that buyGoodsFail falls back to.
                item.initGoods(selectGoods,buyGoodsSuccess,buyGoodsFail, true);
                m_currentSelectSkin = item;
            }
            else
            {
                item.initGoods(selectGoods, buyGoodsSuccess, buyGoodsFail, false);
            }
        }

        foreach (var item in m_themeGoodsList)
        {
            if (item.getGoodsID() == PlayerData.Instance.getCurrentThemeID())
            {
                item.initGoods(selectThemeGoods, buyGoodsSuccess, buyThemeGoodsFail, true);
                m_currentSelectTheme = item;
            }
            else
            {
                item.initGoods(selectThemeGoods, buyGoodsSuccess, buyThemeGoodsFail, false);
            }
        }
    }
 
    private void buyGoodsFail()
    {
        // On a failed skin purchase, selectSelf is called on the skin remembered from initShopUI
        // or selectGoods.
        m_currentSelectSkin.selectSelf();
    }

    private void buyGoodsSuccess(int costCount)
    {
        // Goods deduct coins from PlayerData themselves; this only lowers the displayed balance.
        m_coinCount -= costCount;
        m_coinText.text = m_coinCount.ToString();
    }

    private void selectGoods(SkinGoods goods)
    {
        m_currentSelectSkin = goods;
    }

    private void buyThemeGoodsFail()
    {
        m_currentSelectTheme.selectSelf();
    }

    private void selectThemeGoods(ThemeGoods goods)
    {
        m_currentSelectTheme = goods;
    }

    private void OnEnable()
    {
        initShopUI();
        m_animator.Play("Shop+");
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
