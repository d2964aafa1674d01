using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One board cell: what stands on it (EGridType), its index on the board and the items whose
/// colliders overlap it.
/// </summary>
public class GameGrid : MonoBehaviour
{
    public SpriteRenderer m_spriteRender;
    public Animator m_animator;

    private GameDeclare.EGridType m_gridType = GameDeclare.EGridType.e_None;
    private int m_index_x = 0;
    private int m_index_y = 0;
    private List<ItemBase> m_itemList = new List<ItemBase>();

    public void initGrid(int x, int y)
    {
        m_index_x = x;
        m_index_y = y;
    }

    public GameDeclare.EGridType getGridType()
    {
        return m_gridType;
    }

    public void setGridType(GameDeclare.EGridType type, GameDeclare.ECtrlDir dir = GameDeclare.ECtrlDir.e_none)
    {
        m_gridType = type;
    }

    public int getIndexPos_x()
    {
        return m_index_x;
    }

    public int getIndexPos_y()
    {
        return m_index_y;
    }

    public void getIndexPos_xy(out int x, out int y)
    {
        x = m_index_x;
        y = m_index_y;
    }

    /// <summary>
    /// The neighbour in that direction, or null at the board's edge. e_up is y + 1.
    /// </summary>
    public GameGrid getRoundGrid(GameDeclare.EGridRound round)
    {
        switch (round)
        {
            case GameDeclare.EGridRound.e_up:
                return GameMap.Instance.getGridByIndexPos(m_index_x, m_index_y + 1);
            case GameDeclare.EGridRound.e_down:
                return GameMap.Instance.getGridByIndexPos(m_index_x, m_index_y - 1);
            case GameDeclare.EGridRound.e_left:
                return GameMap.Instance.getGridByIndexPos(m_index_x - 1, m_index_y);
            case GameDeclare.EGridRound.e_right:
                return GameMap.Instance.getGridByIndexPos(m_index_x + 1, m_index_y);
            default:
                return null;
        }
    }

    public Vector3 getCenterPos()
    {
        return transform.position;
    }

    /// <summary>
    /// A copy, so callers may destroy the items while they walk it.
    /// </summary>
    public List<ItemBase> getItemList()
    {
        return new List<ItemBase>(m_itemList);
    }

    /// <summary>
    /// An item put on the cell makes it e_UseToItem.
    /// </summary>
    public void addItem(ItemBase item)
    {
        if (!m_itemList.Contains(item))
        {
            m_itemList.Add(item);
        }
        m_gridType = GameDeclare.EGridType.e_UseToItem;
    }

    /// <summary>
    /// When the last item leaves, a cell still e_UseToItem is free again; one the snake took keeps
    /// its type.
    /// </summary>
    public void removeItem(ItemBase item)
    {
        m_itemList.Remove(item);
        if (m_itemList.Count == 0 && m_gridType == GameDeclare.EGridType.e_UseToItem)
        {
            m_gridType = GameDeclare.EGridType.e_None;
        }
    }

    public void setColor(Color color)
    {
        m_spriteRender.color = color;
    }

    public void startSplash()
    {
        m_animator.SetBool("IsWudi", true);
    }

    public void stopSplash()
    {
        m_animator.SetBool("IsWudi", false);
    }

    public void startMove()
    {
        m_animator.Play("Move");
    }
}
