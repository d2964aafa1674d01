using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of a shop item: its id, its price, its toggle and its two-language label.
/// </summary>
public class ShopGoodsBase : MonoBehaviour
{
    public int m_goodsID;
    public int m_count;
    public Toggle m_toggle;
    public MultiLanText m_multiText;
    protected GameDeclare.EGoodsState m_goodsState = GameDeclare.EGoodsState.e_none;

    public int getGoodsID()
    {
        return m_goodsID;
    }

    /// <summary>
    /// Turns this item's toggle on, as the shop does after a failed purchase.
    /// </summary>
    public void selectSelf()
    {
        m_toggle.isOn = true;
    }

    /// <summary>
    /// The English and Chinese label for a state: the price when not owned.
    /// </summary>
    protected List<string> changeMultiText(GameDeclare.EGoodsState state)
    {
        switch (state)
        {
            case GameDeclare.EGoodsState.e_used:
                return new List<string>() { "in use", "使用中" };
            case GameDeclare.EGoodsState.e_owned:
                return new List<string>() { "owned", "已拥有" };
            default:
                return new List<string>() { m_count.ToString(), m_count.ToString() };
        }
    }
}
