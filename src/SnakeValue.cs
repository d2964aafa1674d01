/*
 * A component holding one grid type: the constructor or setValue stores it, and getValue returns
 * it.
 */
using UnityEngine;

public class SnakeValue : MonoBehaviour
{
    private GameDeclare.EGridType m_gridValue;
    private SnakeSegment m_segment;

    public SnakeValue(GameDeclare.EGridType type)
    {
        m_gridValue = type;
    }

    public GameDeclare.EGridType getValue()
    {
        return m_gridValue;
    }

    /// <summary>
    /// Overwrites without any check, so any EGridType value is accepted.
    /// </summary>
    public void setValue(GameDeclare.EGridType type)
    {
        m_gridValue = type;
    }

    /// <summary>
    /// 蛇身子改变后的处理函数
    /// </summary>
    /// <param name="type"></param>
    public void updateSegMGridValue(GameDeclare.EGridType type)
    {

    }
}
