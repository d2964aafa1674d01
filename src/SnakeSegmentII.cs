/*
 * A plain-object snake segment linked to neighbours toward and away from the head. Each segment
 * owns an effect-body GameObject it spawns on construction and destroys in cleanSegment, and it
 * keeps its own type, the effect body's type and its GameGrid's type equal. Construct it, call
 * initSnakeSegM to bind a grid before the grid-based methods, and link neighbours with
 * setForwardAndBackwardSegM; moveForwardFunc shifts a value one step along the chain.
 */
using UnityEngine;

/// <summary>
/// 蛇节点2
/// </summary>
public class SnakeSegmentII
{

    private GameGrid m_snakeGrid; //蛇节点所在格子
    private SnakeSegmentII m_forwardSegM; //蛇节点的前一个蛇节点
    private SnakeSegmentII m_backwardSegM;//蛇节点的后一个蛇节点（距离蛇头）
    private SnakeEffectBody m_effectBody; //蛇的特效身体
    private GameDeclare.EGridType m_type;//节点的类型
    private bool m_isEffect; //是否有效果

    /// <summary>
    /// 构造
    /// </summary>
    /// <param name="value">类型</param>
    public SnakeSegmentII(GameDeclare.EGridType value)
    {
        m_type = value;
        // Needs SnakeIII.Instance and its effect template to exist; the body sits at the world
        // origin until initSnakeSegM places it.
        m_effectBody = GameObject.Instantiate(SnakeIII.Instance.m_xiaoChuEffectTemp.gameObject).GetComponent<SnakeEffectBody>();
        m_effectBody.transform.SetParent(SnakeIII.Instance.getSnakeIIITrans());
        m_effectBody.transform.position = Vector3.zero;
    }

    /// <summary>
    /// 开始消除效果
    /// </summary>
    public void startXiaoChuEffect()
    {
        m_isEffect = true;
        m_effectBody.startMatchEffect();
    }

    public void endXiaoChuEffect()
    {
        this.m_effectBody.stopMatchEffect();
        m_isEffect = false;
    }

    /// <summary>
    /// 在Update中调用
    /// </summary>
    public void updateXiaoChuEffect()
    {
        if (m_isEffect == false)
        {
            return;
        }
        // Restarts the match effect on every call while the flag is set, not only once.
        m_effectBody.startMatchEffect();
    }


    /// <summary>
    /// 开始飞溅中
    /// </summary>
    public void startSplash()
    {
        m_effectBody.startSplash();
    }

    /// <summary>
    /// 停止飞溅中
    /// </summary>
    public void stopSplash()
    {
        m_effectBody.stopSplash();
    }

    public GameDeclare.EGridType getSegMType()
    {
        return m_type;
    }

    public void setSnakeValue(GameDeclare.EGridType type, GameDeclare.ECtrlDir dir = GameDeclare.ECtrlDir.e_none)
    {
        m_effectBody.setSegMType(type,dir);
        m_type = type;
        // All three copies of the type change together; m_snakeGrid must already be bound by
        // initSnakeSegM.
        m_snakeGrid.setGridType(type);
    }

    public void creatBomb(GameObject bombPrefab)
    {
        GameObject obj = GameObject.Instantiate(bombPrefab);
        obj.transform.position = m_snakeGrid.getCenterPos();

        // The bomb is handed to an AutoDead component with a 3-second lifetime, and no reference
        // to it is kept here.
        obj.AddComponent<AutoDead>().setLifeTime(3f);
    }
    public void cleanSegment()
    {
        m_snakeGrid = null;
        m_forwardSegM = null;
        m_backwardSegM = null;

        // After this the segment has no grid or links, so grid-based methods can no longer be used
        // on it.
        GameObject.Destroy(m_effectBody.gameObject);
    }

    /// <summary>
    /// 检查本节点是否为尾巴节点
    /// </summary>
    /// <returns></returns>
    public bool checkIsTailFunc()
    {
        //没有前一个或后一个蛇节点
        if (m_backwardSegM == null || m_forwardSegM == null)
        {
            // A segment missing either neighbour is never a tail; otherwise it is one when it is
            // empty but the segment behind it is not.
            return false;
        }

        if (m_type == GameDeclare.EGridType.e_BodyNone && m_backwardSegM.getSegMType() != GameDeclare.EGridType.e_BodyNone)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 检查是否全都是对的;
    /// 1、头指向的方向必须不是空格
    /// </summary>
    /// <returns></returns>
    public bool checkIsAllRight()
    {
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
    /// 设置前一个蛇节点（靠近蛇头）和后一个蛇节点
    /// </summary>
    /// <param name="forwardSegM"></param>
    /// <param name="backwardSegM"></param>
    public void setForwardAndBackwardSegM(SnakeSegmentII forwardSegM = null, SnakeSegmentII backwardSegM = null)
    {
        // Null arguments keep the existing links, so this method can set but never clear a
        // neighbour.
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
        // The effect body is offset by -0.2 on z from the grid's position.
        m_effectBody.transform.position = m_snakeGrid.transform.position + Vector3.forward * -0.2f;
        m_effectBody.setSegMType(type);
        m_type = type;
        m_snakeGrid.setGridType(type);
    }

    public void updateGrid(GameGrid grid)
    {
        m_snakeGrid = grid;
        m_effectBody.transform.position = m_snakeGrid.transform.position + Vector3.forward * -0.2f;
    }

    public GameGrid getCurrentGrid()
    {
        return m_snakeGrid;
    }

    public GameGrid getGridByDir(GameDeclare.ECtrlDir dir)
    {
        // Casts the direction to a grid-round value, so ECtrlDir and EGridRound must share numeric
        // values for each direction.
        return m_snakeGrid.getRoundGrid((GameDeclare.EGridRound)dir);
    }

    public void moveForwardFunc()
    {
        //改变自己的类型
        if (m_backwardSegM == null || m_backwardSegM.getSegMType() == GameDeclare.EGridType.e_BodyNone)
        {
            return;
        }

        //后一个蛇节点的类型
        GameDeclare.EGridType bwType = m_backwardSegM.getSegMType();

        //将后一个蛇节点的值设置成自己的值
        m_backwardSegM.setSnakeValue(m_snakeGrid.getGridType());

        //自己的类型换成后一个蛇节点的类型
        m_type = bwType;
        // Net effect: with this grid holding A and the backward segment B, this ends as B and
        // backward as e_BodyNone, after backward briefly holds A; A is read from the grid, not
        // m_type.
        m_effectBody.setSegMType(bwType);
        m_snakeGrid.setGridType(bwType);

        //变更后一蛇节点的类型
        m_backwardSegM.setSnakeValue(GameDeclare.EGridType.e_BodyNone);
    }
}
