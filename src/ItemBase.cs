using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of everything that lies on the board. An item registers on each GameGrid its collider
/// overlaps and leaves them again when it goes, so a block covers all the cells of its width.
/// </summary>
public class ItemBase : MonoBehaviour
{
    protected GameDeclare.EItemType m_itemType = GameDeclare.EItemType.e_none;
    private List<GameGrid> m_gridList = new List<GameGrid>();

    public GameDeclare.EItemType getItemType()
    {
        return m_itemType;
    }

    /// <summary>
    /// Leaves every cell this item is on. SnakeIII calls it before Destroy.
    /// </summary>
    public void destroyBefore()
    {
        foreach (GameGrid grid in m_gridList)
        {
            grid.removeItem(this);
        }
        m_gridList.Clear();
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        GameGrid grid = other.GetComponent<GameGrid>();
        if (grid == null || m_gridList.Contains(grid))
        {
            return;
        }
        m_gridList.Add(grid);
        grid.addItem(this);
    }

    protected virtual void OnTriggerExit(Collider other)
    {
        GameGrid grid = other.GetComponent<GameGrid>();
        if (grid == null)
        {
            return;
        }
        m_gridList.Remove(grid);
        grid.removeItem(this);
    }

    /// <summary>
    /// An item that times out or is cleared leaves no cell marked.
    /// </summary>
    protected virtual void OnDestroy()
    {
        destroyBefore();
    }
}
