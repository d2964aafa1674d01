/*
 * Represents one snake segment bound to a GameGrid. Its value is the grid's type, written by
 * setSnakeValue and read by getSegMType, so repainting the grid is how the segment changes.
 * Forward and backward links to neighbouring segments drive gap detection and gap closing. An
 * optional effect object mirrors the grid's sprite.
 */
using UnityEngine;

public class SnakeSegment
{
    private GameGrid m_snakeGrid = null;
    private SnakeSegment m_forwardSegM = null;
    private SnakeSegment m_backwardSegM = null;
    private SnakeEffectBody m_effectBody = null;

    public SnakeSegment()
    {

    }

    /// <summary>
    /// Clones the effect template from SnakeII.Instance and places it on this grid; needs a grid
    /// first.
    /// </summary>
    public void startXiaoChuEffect()
    {
        if (m_snakeGrid == null)
        {
            Debug.LogError("m_snakeGrid == null");
            return;
        }
        GameObject effectObj = GameObject.Instantiate(SnakeII.Instance.m_xiaoChuEffectTemp.gameObject);
        m_effectBody = effectObj.GetComponent<SnakeEffectBody>();
        if (m_effectBody == null)
        {
            Debug.LogError("m_effectBody == null");
            return;
        }
        updateXiaoChuEffect();
    }

    public void endXiaoChuEffect()
    {
        if (m_snakeGrid == null)
        {
            Debug.LogError("m_snakeGrid == null");
            return;
        }
        if (m_effectBody == null)
        {
            return;
        }
        GameObject.DestroyImmediate(m_effectBody.gameObject);
        m_effectBody = null;
    }

    /// <summary>
    /// Copies the grid's current sprite, so it has to run after the grid is repainted to show the
    /// new value.
    /// </summary>
    public void updateXiaoChuEffect()
    {
        if (m_snakeGrid == null)
        {
            Debug.LogError("m_snakeGrid == null");
            return;
        }
        if (m_effectBody == null)
        {
            return;
        }
        m_effectBody.m_spriteRender.enabled = true;
        m_effectBody.m_spriteRender.sprite = m_snakeGrid.m_spriteRender.sprite;
        m_effectBody.gameObject.transform.position = m_snakeGrid.transform.position + Vector3.forward * -0.2f;
    }

    public GameDeclare.EGridType getSegMType()
    {
        return m_snakeGrid.getGridType();
    }

    public void setSnakeValue(GameDeclare.EGridType type, GameDeclare.ECtrlDir dir = GameDeclare.ECtrlDir.e_none)
    {
        m_snakeGrid.setGridType(type, dir);
    }

    public void creatBomb(GameObject bombPrefab)
    {
        GameObject bombObj = GameObject.Instantiate(bombPrefab);
        bombObj.transform.position = m_snakeGrid.getCenterPos();
        AutoDead autoDead = bombObj.AddComponent<AutoDead>();
        autoDead.setLifeTime(3f);
    }

    /// <summary>
    /// Drops references only; the grid's type and any effect object stay as they are.
    /// </summary>
    public void cleanSegment()
    {
        m_snakeGrid = null;
        m_forwardSegM = null;
        m_backwardSegM = null;
    }

    //该函数内的SnakeSegMList.Count >= 3
    public bool checkIsTailFunc()
    {
        // True for a gap with a filled segment behind it; segments at either end never qualify.
        if (m_backwardSegM == null || m_forwardSegM == null)
        {
            return false;
        }
        if (m_snakeGrid.getGridType() == GameDeclare.EGridType.e_BodyNone
            && m_backwardSegM.getSegMType() != GameDeclare.EGridType.e_BodyNone)
        {
            return true;
        }
        return false;
    }

    public bool checkIsAllRight()
    {
        // True when the segment in front is filled; a segment with no forward link logs and
        // returns false.
        if (m_forwardSegM == null)
        {
            Debug.LogError("there is no forward segM");
            return false;
        }
        if (m_forwardSegM.getSegMType() != GameDeclare.EGridType.e_BodyNone)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Null arguments keep the existing link instead of clearing it.
    /// </summary>
    public void setForwardAndBackwardSegM(SnakeSegment forwardSegM = null, SnakeSegment backwardSegM = null)
    {
        if (forwardSegM != null)
        {
            m_forwardSegM = forwardSegM;
        }
        if (backwardSegM != null)
        {
            m_backwardSegM = backwardSegM;
        }
    }

    public void initSnakeSegM(GameGrid segMGrid, GameDeclare.EGridType type)
    {
        m_snakeGrid = segMGrid;
        m_snakeGrid.setGridType(type);
    }

    public void updateGrid(GameGrid grid)
    {
        m_snakeGrid = grid;
    }

    public GameGrid getCurrentGrid()
    {
        return m_snakeGrid;
    }

    public GameGrid getGridByDir(GameDeclare.ECtrlDir dir)
    {
        return m_snakeGrid.getRoundGrid((GameDeclare.EGridRound)dir);
    }

    public void moveForwardFunc()
    {
        // Pulls the back neighbour's value into this grid and leaves a gap behind. Does nothing
        // when there is no back neighbour or it is already a gap.
        if (m_backwardSegM == null || m_backwardSegM.getSegMType() == GameDeclare.EGridType.e_BodyNone)
        {
            return;
        }
        GameDeclare.EGridType bkValue = m_backwardSegM.getSegMType();
        m_backwardSegM.setSnakeValue(m_snakeGrid.getGridType());
        m_snakeGrid.setGridType(bkValue);
        m_backwardSegM.setSnakeValue(GameDeclare.EGridType.e_BodyNone);
    }
}
