/*
 * Runs a grid snake whose body cells carry tile values. Update drives three countdowns: the step
 * timer calls moveFunc, the tail timer closes gaps one at a time through startTail, and the
 * invincibility timer ends the invincible state. m_snakeSegMList holds the segments and
 * m_snakeValueList holds their values, with index 0 as the head. Each change to the values goes
 * through refreshSnake, which pushes every value onto its segment and relinks neighbours. Merges
 * turn runs of equal values into one doubled value and leave e_BodyNone gaps behind. initSnake
 * must run first: it loads the timers from config, builds the starting snake and registers the
 * input and match callbacks.
 */
using GameDeclare;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SnakeII : MonoBehaviour
{
    public static SnakeII Instance = null;
    public GameObject m_bombPrefab;//大炸弹
    public GameObject m_xiaoChuEffectTemp;//特效

    /// <summary>
    /// Segments in order from the head at index 0. Most methods index this list in step with
    /// m_snakeValueList, so both lists must be kept the same length.
    /// </summary>
    private List<SnakeSegment> m_snakeSegMList = new List<SnakeSegment>();
    /// <summary>
    /// Value of each segment at the same index. Body values start at m_bodyStartIndex, and
    /// everything before that index belongs to the head.
    /// </summary>
    private List<EGridType> m_snakeValueList = new List<EGridType>();
    private ECtrlDir m_dir = ECtrlDir.e_right;
    /// <summary>
    /// Empty grids ahead of the head that updateBeforeHeadList marked e_BeforeHead. They are kept
    /// so the marks can be cleared before the next step.
    /// </summary>
    private List<GameGrid> m_snakeBeforeGridList = new List<GameGrid>();
    /// <summary>
    /// Queue of turns that have not been applied yet. moveFunc takes one turn per step, so fast
    /// inputs are played out over the following steps.
    /// </summary>
    private List<ECtrlDir> m_dirList = new List<ECtrlDir>();

    /// <summary>
    /// Seconds left until the next step. Update reloads it from m_moveIntervalSec.
    /// </summary>
    private float moveTime = 1f;
    /// <summary>
    /// Seconds left until the next gap-closing step. It is a fraction of the move interval, worked
    /// out in initSnake.
    /// </summary>
    private float tailTime = 0.5f;
    public GameObject m_segMShowObj;
    public delegate void DlgOnBodyMove();
    public DlgOnBodyMove m_onBodyMove;
    /// <summary>
    /// Becomes true on the first move. Until then, both value rotations return without doing
    /// anything.
    /// </summary>
    private bool m_canMove=false;
    private bool m_isInvincible = false;
    /// <summary>
    /// True while e_BodyNone gaps inside the body are still being closed. While it is set,
    /// rotations are blocked and moveFunc skips checkEliminate.
    /// </summary>
    private bool m_isStartTail = false;
    private bool m_canTouch = false;
    /// <summary>
    /// Set only when the head runs into an occupied grid, so callers can tell a self-collision
    /// apart from other game overs.
    /// </summary>
    private bool m_isEatSelf = false;

    private float invincibleTime = 0;

    /// <summary>
    /// Ends the effects on every segment and resets the lists and flags for a new round.
    /// m_isEatSelf and the timers are reset separately in initSnake.
    /// </summary>
    public void cleanAllSegment()
    {
        foreach (SnakeSegment snake in m_snakeSegMList)
        {
            snake.cleanSegment();
            snake.endXiaoChuEffect();
        }

        MatchMng.Instance.cleanMatch();
        m_snakeSegMList.Clear();
        m_snakeValueList.Clear();
        m_dirList.Clear();
        m_snakeBeforeGridList.Clear();
        m_dir = ECtrlDir.e_right;
        m_canMove = false;
        m_isInvincible = false;
        m_isStartTail = false;
        m_canTouch = false;
    }

    /// <summary>
    /// Only the upper bound is checked. An id at or past Count logs an error and returns null.
    /// </summary>
    public SnakeSegment getSegmByID(int id)
    {
        if (id >= m_snakeSegMList.Count)
        {
            Debug.LogError("match id is out range");
            return null;
        }
        return m_snakeSegMList[id];
    }

    public void changeDir(ECtrlDir dir)
    {
        {
            if (dir == ECtrlDir.e_none)
            {
                return;
            }
            ECtrlDir cuDir;
            // A new turn is compared with the last queued turn, or with m_dir when the queue is
            // empty. For example, while moving right, queuing up and then left is accepted,
            // because left is compared with up rather than right.
            if (m_dirList.Count < 1)
            {
                cuDir = m_dir;
            }
            else
            {
                cuDir = m_dirList[m_dirList.Count - 1];
            }

            // A turn equal to the reference direction, or the exact reverse of it, is dropped.
            // This keeps the head from turning straight back into the first body segment.
            if (dir == cuDir)
            {
                return;
            }

            switch (dir)
            {
                case ECtrlDir.e_up:
                    if (cuDir == ECtrlDir.e_down)
                    {
                        return;
                    }
                    break;
                case ECtrlDir.e_down:
                    if (cuDir == ECtrlDir.e_up)
                    {
                        return;
                    }
                    break;
                case ECtrlDir.e_left:
                    if (cuDir == ECtrlDir.e_right)
                    {
                        return;
                    }
                    break;
                case ECtrlDir.e_right:
                    if (cuDir == ECtrlDir.e_left)
                    {
                        return;
                    }
                    break;
                default:
                    break;
            }


            m_dirList.Add(dir);

        }
    }
    /// <summary>
    /// Moves the last body value to the front of the body. For example, with m_bodyStartIndex 1,
    /// [Head,L4,L2,L1] becomes [Head,L1,L4,L2].
    /// </summary>
    public void changeItemValueFormEndToHead()
    {
        if (m_snakeValueList.Count < 2)
        {
            return;
        }
        if (m_isStartTail || !m_canTouch)
        {
            return;
        }
        // If a match is pending, the first touch settles it at once and does not rotate anything.
        if (MatchMng.Instance.getIsMatching())
        {
            MatchMng.Instance.matchImmediately();
            return;
        }

        EGridType lastBody = m_snakeValueList[m_snakeValueList.Count - 1];
        // The value is inserted before the removal, so Count-1 then still points at the original
        // last value.
        m_snakeValueList.Insert(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex, lastBody);
        m_snakeValueList.RemoveAt(m_snakeValueList.Count - 1);
        refreshSnake();
        checkEliminate();
    }

    /// <summary>
    /// Moves the first body value to the tail. For example, with m_bodyStartIndex 1,
    /// [Head,L4,L2,L1] becomes [Head,L2,L1,L4]. This is the rotation wired to touch input in
    /// initSnake.
    /// </summary>
    public void changeItemValueFormHeadToEnd()
    {
        if (m_snakeValueList.Count < 2)
        {
            return;
        }
        if (m_isStartTail || !m_canTouch)
        {
            return;
        }
        if (MatchMng.Instance.getIsMatching())
        {
            MatchMng.Instance.matchImmediately();
            return;
        }

        AudioMng.Instance.playClipOnceEffect(EAudioClip.e_ig_change);
        EGridType firstBody = m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex];
        // The value is appended before the removal, so m_bodyStartIndex still points at the value
        // that was copied.
        m_snakeValueList.Insert(m_snakeValueList.Count, firstBody);
        m_snakeValueList.RemoveAt(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex);
        refreshSnake();
        checkEliminate();
    }

    /// <summary>
    /// Only the first call after movement was stopped plays the start sound.
    /// </summary>
    public void startGame()
    {
        if (this.getIsMovable() == false)
        {
            setIsMovable(true);
            AudioMng.Instance.playClipOnceEffect(EAudioClip.e_ig_begin);
        }
    }
    public void setIsMovable(bool isMove)
    {
        m_canMove = isMove;
    }

    public bool getIsMovable()
    {
        return m_canMove;
    }
    /// <summary>
    /// Performs one step. A direction passed in is forced, as in the invincible bounce. With
    /// e_none, the next queued turn is taken if there is one.
    /// </summary>
    private void moveFunc(ECtrlDir dir = ECtrlDir.e_none)
    {
        if (m_canTouch == false)
        {
            m_canTouch = true;
        }

        if (dir != ECtrlDir.e_none)
        {//强制切换方向
            m_dir = dir;
        }
        else
        {//自动切换方向
            if (m_dirList.Count > 0)
            {
                m_dir = m_dirList[0];
                m_dirList.RemoveAt(0);
            }
        }

        GameGrid grid = m_snakeSegMList[0].getGridByDir(m_dir);
        if (grid != null)
        {
            // Any grid type other than item, empty or the before-head mark counts as occupied, so
            // entering it ends the game as a self-collision.
            if (grid.getGridType() != EGridType.e_UseToItem && grid.getGridType() != EGridType.e_None && grid.getGridType() != EGridType.e_BeforeHead)
            {
                m_isEatSelf = true;
                GameGlobal.SetGameState(EGameState.e_gameOver);
                AudioMng.Instance.playClipOnceEffect(EAudioClip.e_ig_dead);
                return;
            }
            else if (grid.getGridType() == EGridType.e_UseToItem)
            {
                // false means a block could not be eaten and getBlockFunc has already set game
                // over. The step ends here without refreshing the snake.
                if (!getItemFunc(grid))
                {
                    return;
                }
                refreshSnake();
                // While gaps close, Update checks for runs once they are gone.
                if (!m_isStartTail)
                {
                    checkEliminate();
                }
            }
            else
            {
                // A plain step: each segment moves into the grid ahead of it, and the old tail
                // grid is freed.
                updateSegMGrid(grid);
                refreshSnake();
            }
            // m_onBodyMove fires after every successful step, whether into an empty grid or onto
            // an item.
            if (m_onBodyMove != null)
                m_onBodyMove();
        }
        else
        {
            // There is no grid ahead, so the head is at the map edge. While invincible, the snake
            // is turned by getBiggerSpace and the step is retried at once. Otherwise the game
            // ends.
            if (m_isInvincible)
            {
                moveFunc(getBiggerSpace(m_dir, m_snakeSegMList[0].getCurrentGrid()));
                return;
            }
            GameGlobal.SetGameState(EGameState.e_gameOver);
            AudioMng.Instance.playClipOnceEffect(EAudioClip.e_ig_dead);
        }

        // This also runs after an edge game over, but not after a self-collision or a failed eat,
        // which return earlier.
        updateBeforeHeadList(m_snakeSegMList[0].getCurrentGrid());
    }
    /// <summary>
    /// Picks the perpendicular turn toward the larger half of the map. For example, with m_wc 10
    /// and x 3, 3-5 gives -2, so the result is e_right. Horizontal movement uses the y index and
    /// m_hc in the same way.
    /// </summary>
    private ECtrlDir getBiggerSpace(ECtrlDir dir, GameGrid grid)
    {
        ECtrlDir ret = ECtrlDir.e_none;

        if (dir == ECtrlDir.e_up || dir == ECtrlDir.e_down)
        {
            int count = grid.getIndexPos_x() - AllCfgGen.Instance.m_mapCfg.m_wc / 2;
            if (count < 0)
            {
                ret = ECtrlDir.e_right;
            }
            else
            {
                ret = ECtrlDir.e_left;
            }
        }

        else
        {
            int count = grid.getIndexPos_y() - AllCfgGen.Instance.m_mapCfg.m_hc / 2;
            if (count < 0)
            {
                ret = ECtrlDir.e_up;
            }
            else
            {
                ret = ECtrlDir.e_down;
            }
        }

        return ret;
    }

    private void updateBeforeHeadList(GameGrid grid)
    {
        // Only grids still marked e_BeforeHead are reset. A grid that has since taken another type
        // keeps that type.
        if (m_snakeBeforeGridList.Count > 0)
        {
            foreach (GameGrid g in m_snakeBeforeGridList)
            {
                if (g.getGridType() == EGridType.e_BeforeHead)
                {
                    g.setGridType(EGridType.e_None);
                }
            }
            m_snakeBeforeGridList.Clear();
        }

        // The cast relies on ECtrlDir and EGridRound sharing numeric values for the same
        // direction.
        GameGrid tempGrid = grid.getRoundGrid((EGridRound)m_dir);
        if (tempGrid == null)
        {
            return;
        }
        // Exactly m_beforeHeadCount grids in a straight line are examined, and at least one is.
        // Occupied grids are skipped but the walk continues past them. With a count of 3, the
        // first three grids ahead are checked.
        int count = 1;
        while (tempGrid != null)
        {
            if (tempGrid.getGridType() == EGridType.e_None)
            {
                tempGrid.setGridType(EGridType.e_BeforeHead);
                m_snakeBeforeGridList.Add(tempGrid);
            }
            tempGrid = tempGrid.getRoundGrid((EGridRound)m_dir);
            count++;
            if (count > AllCfgGen.Instance.m_snakeCfg.m_beforeHeadCount)
            {
                break;
            }

        }
    }

    /// <summary>
    /// Each segment takes the grid the segment ahead of it had, starting with the head taking the
    /// new grid. The last grid that was left, the old tail's, is set to e_None. The list must not
    /// be empty.
    /// </summary>
    private void updateSegMGrid(GameGrid grid)
    {
        GameGrid prevGrid = null;
        GameGrid currentGrid = grid;
        for (int i = 0; i < m_snakeSegMList.Count; i++)
        {
            prevGrid = m_snakeSegMList[i].getCurrentGrid();
            m_snakeSegMList[i].updateGrid(currentGrid);
            currentGrid = prevGrid;
        }

        prevGrid.setGridType(EGridType.e_None);
    }

    /// <summary>
    /// Handles every item on the grid and destroys each one after handling it. If a block fails,
    /// the method returns before the remaining items are destroyed.
    /// </summary>
    private bool getItemFunc(GameGrid grid)
    {
        //要释放资源
        List<ItemBase> itemList = grid.getItemList();
        for (int i = 0; i < itemList.Count; i++)
        {
            switch (itemList[i].getItemType())
            {
                // Eating a block makes the snake grow instead of moving it. See getBlockFunc.
                case EItemType.e_block:
                    if (!getBlockFunc((Block)itemList[i], grid))
                    {
                        return false;
                    }
                    break;
                case EItemType.e_addScore:
                    updateSegMGrid(grid);
                    AudioMng.Instance.playClipOnceEffect(EAudioClip.e_item_score);
                    PlayGameUI.Instance.updateScroe(itemList[i].GetComponent<AddScore>().getScore());
                    PlayGameUI.Instance.creatAddScoreObj(itemList[i].GetComponent<AddScore>().getScore(), itemList[i].gameObject.transform.position);
                    break;
                case EItemType.e_addTime:
                    updateSegMGrid(grid);
                    AudioMng.Instance.playClipOnceEffect(EAudioClip.e_item_time);
                    PlayGameUI.Instance.addTime(itemList[i].GetComponent<AddTime>().getTime());
                    break;
                case EItemType.e_coin:
                    updateSegMGrid(grid);
                    AudioMng.Instance.playClipOnceEffect(EAudioClip.e_item_coin);
                    PlayGameUI.Instance.addCoin(1);
                    break;
                case EItemType.e_invincible:
                    AudioMng.Instance.playClipOnceEffect(EAudioClip.e_item_invible);
                    updateSegMGrid(grid);
                    becomeInvincible();
                    break;
                case EItemType.e_sameNum:
                    AudioMng.Instance.playClipOnceEffect(EAudioClip.e_item_sameNum);
                    updateSegMGrid(grid);
                    // The first body value, capped at e_L128, becomes the grade applied to all
                    // blocks. The cast relies on EGridType and EBlockGrade sharing numeric values.
                    if (m_snakeValueList.Count > AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex)
                    {
                        EGridType headValue = m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex];
                        if (headValue > EGridType.e_L128)
                        {
                            headValue = EGridType.e_L128;
                        }
                        itemList[i].GetComponent<SameNum>().makeAllBlockSamGrade((EBlockGrade)headValue);
                    }
                    break;
                default:
                    break;
            }
            itemList[i].destroyBefore();
            Destroy(itemList[i].gameObject);
        }
        return true;
    }

    /// <summary>
    /// Picking up another invincibility while already invincible restarts the full duration.
    /// </summary>
    public void becomeInvincible()
    {
        AudioMng.Instance.playClipLoopMain(EAudioClip.e_snake_invible);
        m_isInvincible = true;
        invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
    }
    /// <summary>
    /// A new head segment is placed on the block's grid, and the eaten value is inserted at the
    /// body start. When refreshSnake runs, the old head segment takes that value and becomes the
    /// first body segment. The score added is the block value's integer.
    /// </summary>
    private bool getBlockFunc(Block item, GameGrid grid)
    {
        EGridType value = (EGridType)item.getBlockGrade();
        if (!checkWhenEat(value))
        {
            GameGlobal.SetGameState(EGameState.e_gameOver);
            return false;
        }

        AudioMng.Instance.playClipOnceEffect(EAudioClip.e_ig_eat);
        PlayGameUI.Instance.updateScroe((int)value);
        PlayGameUI.Instance.creatAddScoreObj((int)value, item.gameObject.transform.position);
        m_snakeSegMList.Insert(0, creatSegment(grid, EGridType.e_Head));
        m_snakeValueList.Insert(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex, value);
        return true;
    }

    /// <summary>
    /// Outside invincibility, a block may be eaten only if it is not larger than the first body
    /// value. For example, a first body value of L2 cannot eat an L4 block. An empty body accepts
    /// any block.
    /// </summary>
    private bool checkWhenEat(EGridType type)
    {
        if (m_isInvincible)
        {
            return true;
        }
        if ((m_snakeValueList.Count > AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex) && (m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex] < type))
        {
            return false;
        }
        return true;
    }
    private void refreshSnake()
    {
        // Only the head is left, so it gets its value and no neighbours.
        if (m_snakeSegMList.Count == AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex)
        {
            m_snakeSegMList[0].setSnakeValue(m_snakeValueList[0], m_dir);
            m_snakeSegMList[0].setForwardAndBackwardSegM(null, null);
            return;
        }
        else
        {
            // Writes each value to its segment and links each segment to the one before and after
            // it. The head has no forward link and the tail has no backward link.
            for (int i = 0; i < m_snakeValueList.Count; i++)
            {
                m_snakeSegMList[i].setSnakeValue(m_snakeValueList[i], m_dir);
                m_snakeSegMList[i].updateXiaoChuEffect();
                if (i == 0)
                {
                    m_snakeSegMList[i].setForwardAndBackwardSegM(null, m_snakeSegMList[i + 1]);
                }
                else if (i == m_snakeSegMList.Count - 1)
                {
                    m_snakeSegMList[i].setForwardAndBackwardSegM(m_snakeSegMList[i - 1], null);
                }
                else
                {
                    m_snakeSegMList[i].setForwardAndBackwardSegM(m_snakeSegMList[i - 1], m_snakeSegMList[i + 1]);
                }
            }
        }

        // The head grid flashes while invincible and is told the head has moved after every
        // refresh.
        if (m_isInvincible)
        {
            m_snakeSegMList[0].getCurrentGrid().startSplash();
        }

        m_snakeSegMList[0].getCurrentGrid().startMove();
    }
    /// <summary>
    /// ids must be the indexes of one run of at least three equal values. The first index keeps the
    /// merged value, and the others become gaps.
    /// </summary>
    private void eliminateFunc(List<int> ids)
    {
        if (ids.Count < 3)
        {
            Debug.LogError("ids.Count < 3");
            return;
        }
        Vector3 addScorePos = Vector3.zero;
        for (int i = 0; i < ids.Count; i++)
        {
            //先统计消除点的平均坐标位置，用于显示得分文字
            addScorePos += m_snakeSegMList[ids[i]].getCurrentGrid().getCenterPos();
        }
        addScorePos /= ids.Count;

        int addScore = 0;
        EGridType newType = m_snakeValueList[ids[0]];
        // The value is doubled, for example 2 becomes 4. A longer run shifts again by its length
        // minus m_eliminateCount. With a run of four and m_eliminateCount 3, 4 becomes 8, which is
        // both the score and the new value.
        newType = (EGridType)(((int)newType) << 1);
        if (ids.Count > 3)
        {
            addScore = ((int)newType) << (ids.Count - AllCfgGen.Instance.m_eliminateCfg.m_eliminateCount);
            newType = (EGridType)addScore;
        }
        else//指数性增加分数的预留位置
        {
            // A run of exactly three scores the doubled value times MatchMng's count. For example,
            // a doubled value of 4 with a count of 2 scores 8.
            int coolNum = MatchMng.Instance.getCECount();
            addScore = (int)newType * coolNum;
            PlayGameUI.Instance.showCool(coolNum);
        }

        // Values at or above e_L2048 are capped there and start the bomb timer, which later calls
        // specialBodyBomb.
        if (newType >= EGridType.e_L2048)
        {
            newType = EGridType.e_L2048;
            MatchMng.Instance.start2048BombTimer();
        }

        m_snakeValueList[ids[0]] = newType;
        m_snakeSegMList[ids[0]].setSnakeValue(newType, ECtrlDir.e_none);
        PlayGameUI.Instance.creatEParticle(3, m_snakeSegMList[ids[0]].getCurrentGrid().transform.position);

        //消除身体节点
        cleanToBodyNonoType(ids[1], ids.Count - 1);
        bool isNeedMove = false;
        // Gaps that now sit at the tail are removed right away, one per pass and up to one per
        // cleared cell. Any gap that still has body behind it must be closed by the tail
        // animation.
        for (int i = 0; i < (ids.Count - 1); i++)
        {
            if (m_snakeSegMList[m_snakeSegMList.Count - 1].getSegMType() == EGridType.e_BodyNone)
            {
                isNeedMove = true;
                changeToNoneType(m_snakeSegMList.Count - 1, 1);
            }
        }

        if (isNeedMove)
        {//原先有空隙，现在要把身体往头部移动
            if (checkTailFinish())
            {
                m_isStartTail = false;
                refreshSnake();
            }
            else
            {
                m_isStartTail = true;
            }
        }
        else
        {
            // If no tail gap was removed but gaps remain inside the body, the animation is
            // started. If nothing is left to close, the cleared segments are removed directly.
            if (!checkTailFinish())
            {
                m_isStartTail = true;
            }
            else
            {
                m_isStartTail = false;
                changeToNoneType(ids[1], ids.Count - 1);
            }
        }


        //显示得分
        PlayGameUI.Instance.updateScroe(addScore);
        PlayGameUI.Instance.creatAddScoreObj(addScore, addScorePos);
    }
    /// <summary>
    /// Returns the first index whose hash code equals that of segM, or -1 when the list is empty or
    /// no hash matches.
    /// </summary>
    int getSegMPos(SnakeSegment segM)
    {
        int cout = m_snakeSegMList.Count;
        if (cout < 1)
        {
            return -1;

        }

        for (int i = 0; i < cout; i++)
        {
            if (m_snakeSegMList[i].GetHashCode() == segM.GetHashCode())
            {
                return i;
            }
        }

        return -1;
    }
    /// <summary>
    /// Works like the index-based overload, but the run is given as segments. The run is taken to
    /// continue from the first segment's position: cells from its index plus one onward are
    /// cleared.
    /// </summary>
    private void eliminateFunc(List<SnakeSegment> segMList)
    {
        if (segMList.Count < 3)
        {
            Debug.LogError("segMList.Count < 3");
            return;
        }
        Vector3 addScorePos = Vector3.zero;
        for (int i = 0; i < segMList.Count; i++)
        {
            //先关闭特效
            segMList[i].endXiaoChuEffect();
            //先统计消除点的平均坐标位置，用于显示得分文字
            addScorePos += segMList[i].getCurrentGrid().getCenterPos();
        }
        addScorePos /= segMList.Count;

        int addScore = 0;
        EGridType newType = segMList[0].getSegMType();
        newType = (EGridType)(((int)newType) << 1);
        if (segMList.Count > 3)
        {
            addScore = ((int)newType) << (segMList.Count - AllCfgGen.Instance.m_eliminateCfg.m_eliminateCount);
            newType = (EGridType)addScore;
        }
        else//指数性增加分数的预留位置
        {
            int coolNum = MatchMng.Instance.getCECount();
            addScore = (int)newType * coolNum;
            PlayGameUI.Instance.showCool(coolNum);
        }

        if (newType >= EGridType.e_L2048)
        {
            newType = EGridType.e_L2048;
            MatchMng.Instance.start2048BombTimer();
        }

        int ids = getSegMPos(segMList[0]);
        // If the segment is not found, the method stops after ending the effects and before any
        // value changes.
        if (ids < 0)
        {
            Debug.LogError("id < 0");
            return;
        }

        m_snakeValueList[ids] = newType;
        segMList[0].setSnakeValue(newType, ECtrlDir.e_none);
        PlayGameUI.Instance.creatEParticle(3, segMList[0].getCurrentGrid().transform.position);

        //消除身体节点
        cleanToBodyNonoType(ids + 1, segMList.Count - 1);
        bool isNeedMove = false;
        for (int i = 0; i < (segMList.Count - 1); i++)
        {
            if (m_snakeSegMList[m_snakeSegMList.Count - 1].getSegMType() == EGridType.e_BodyNone)
            {
                isNeedMove = true;
                changeToNoneType(m_snakeSegMList.Count - 1, 1);
            }
        }

        if (isNeedMove)
        {//原先有空隙，现在要把身体往头部移动
            if (checkTailFinish())
            {
                m_isStartTail = false;
                refreshSnake();
            }
            else
            {
                m_isStartTail = true;
            }
        }
        else
        {
            if (!checkTailFinish())
            {
                m_isStartTail = true;
            }
            else
            {
                m_isStartTail = false;
                changeToNoneType(ids + 1, segMList.Count - 1);
            }
        }


        //显示得分
        PlayGameUI.Instance.updateScroe(addScore);
        PlayGameUI.Instance.creatAddScoreObj(addScore, addScorePos);
    }

    /// <summary>
    /// Only the first e_L2048 value is blown up on each call. It becomes a gap, which is removed
    /// right away at the tail, or otherwise closed by the tail animation.
    /// </summary>
    private void specialBodyBomb()
    {
        for (int i = 0; i < m_snakeValueList.Count; i++)
        {
            if (m_snakeValueList[i] == EGridType.e_L2048)
            {
                m_snakeSegMList[i].creatBomb(m_bombPrefab);
                m_snakeSegMList[i].setSnakeValue(EGridType.e_BodyNone, ECtrlDir.e_none);
                m_snakeValueList[i] = EGridType.e_BodyNone;
                AudioMng.Instance.playClipOnceEffect(EAudioClip.e_2048);
                if (i == m_snakeSegMList.Count - 1)
                {
                    changeToNoneType(i, 1);
                }
                else
                {
                    if (!checkTailFinish())
                    {
                        m_isStartTail = true;
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// True when every body segment reports checkIsAllRight, meaning no gap-closing is pending. An
    /// empty snake logs an error and returns false.
    /// </summary>
    private bool checkTailFinish()
    {
        if (m_snakeSegMList.Count < 1)
        {
            Debug.LogError("m_snakeList is null");
            return false;
        }
        for (int i = AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex; i < m_snakeSegMList.Count; i++)
        {
            if (m_snakeSegMList[i].checkIsAllRight() == false)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Closes one gap per call. From the first body segment that reports checkIsTailFunc, every
    /// segment up to the second to last moves forward. That value is removed, and the last segment
    /// is dropped with changeSegMOnly so both lists stay the same length.
    /// </summary>
    private void startTail()
    {
        if (m_snakeSegMList.Count < 1)
        {
            Debug.LogError("m_snakeList is null");
            return;
        }

        for (int i = AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex; i < m_snakeSegMList.Count; i++)
        {
            if (m_snakeSegMList[i].checkIsTailFunc())
            {
                for (int j = i; j < m_snakeSegMList.Count - 1; j++)
                {
                    m_snakeSegMList[j].moveForwardFunc();
                }
                m_snakeValueList.RemoveAt(i);
                changeSegMOnly(m_snakeSegMList.Count - 1, 1);
                return;
            }
        }
    }
    /// <summary>
    /// Called by MatchMng when a match finishes, and by Update once the gaps are closed, so merges
    /// can chain.
    /// </summary>
    private void elmFinishFunc()
    {
        checkEliminate();
    }
    /// <summary>
    /// Marks a range as gaps but keeps the segments in the list. The combo sound plays once per
    /// call, not once per cell.
    /// </summary>
    private void cleanToBodyNonoType(int startIndex, int count)
    {
        for (int i = 0; i < count; i++)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(EGridType.e_BodyNone, ECtrlDir.e_none);
            m_snakeValueList[startIndex + i] = EGridType.e_BodyNone;
            PlayGameUI.Instance.creatEParticle(3, m_snakeSegMList[startIndex + i].getCurrentGrid().transform.position);
        }
        AudioMng.Instance.playClipOnceEffect(EAudioClip.e_combo1);
    }

    /// <summary>
    /// Clears the grids of a range and removes those entries from both lists.
    /// </summary>
    private void changeToNoneType(int startIndex, int count)
    {
        for (int i = 0; i < count; i++)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(EGridType.e_None, ECtrlDir.e_none);
        }
        m_snakeSegMList.RemoveRange(startIndex, count);
        m_snakeValueList.RemoveRange(startIndex, count);
    }
    /// <summary>
    /// Removes segments only. The caller must remove the matching values itself, as startTail does.
    /// </summary>
    private void changeSegMOnly(int startIndex, int count)
    {
        for (int i = 0; i < count; i++)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(EGridType.e_None, ECtrlDir.e_none);
        }
        m_snakeSegMList.RemoveRange(startIndex, count);
    }

    /// <summary>
    /// Scans the values for runs of consecutive equal values. elimList is reset whenever the value
    /// changes, so it holds the segments of the current run.
    /// </summary>
    private void checkEliminate()
    {
        EGridType lastType = EGridType.e_None;
        List<SnakeSegment> elimList = new List<SnakeSegment>();

        for (int i = 0; i < m_snakeValueList.Count; i++)
        {
            EGridType value = m_snakeValueList[i];
            if (value != lastType)
            {
                if (elimList.Count > 0)
                {
                    elimList.Clear();
                }
                elimList.Add(m_snakeSegMList[i]);
                lastType = value;
            }
            else
            {
                elimList.Add(m_snakeSegMList[i]);
            }
        }
    }

    private void setSegMEliEffect(List<int> elimList)
    {
        foreach (int id in elimList)
        {
            m_snakeSegMList[id].startXiaoChuEffect();
        }
    }

    private SnakeSegment creatSegment(GameGrid grid, EGridType type)
    {
        SnakeSegment segM = new SnakeSegment();
        segM.initSnakeSegM(grid, type);
        return segM;
    }

    /// <summary>
    /// Builds the starting snake: a head in the centre of the map and three body cells to its left,
    /// which suits the initial rightward direction.
    /// </summary>
    private void testSnake()
    {
        List<GameGrid> gridList = new List<GameGrid>();
        List<EGridType> valueList = new List<EGridType>();
        int cWc = GameMap.Instance.att_wc / 2;
        int cHc = GameMap.Instance.att_hc / 2;


        gridList.Add(GameMap.Instance.getGridByIndexPos(cWc, cHc));
        gridList.Add(GameMap.Instance.getGridByIndexPos(cWc - 1, cHc));
        gridList.Add(GameMap.Instance.getGridByIndexPos(cWc - 2, cHc));
        gridList.Add(GameMap.Instance.getGridByIndexPos(cWc - 3, cHc));

        valueList.Add(EGridType.e_Head);
        valueList.Add(EGridType.e_L4);
        valueList.Add(EGridType.e_L2);
        valueList.Add(EGridType.e_L1);
        initSnakeSegM(gridList, valueList);
    }

    /// <summary>
    /// Returns without building anything if the two lists differ in length. At least two entries
    /// are needed, because index 0 links to index 1.
    /// </summary>
    private void initSnakeSegM(List<GameGrid> gridList, List<EGridType> valueList)
    {

        if (gridList.Count != valueList.Count)
        {
            Debug.LogError("------");
            return;
        }

        for (int i = 0; i < gridList.Count; i++)
        {
            SnakeSegment segM = creatSegment(gridList[i], valueList[i]);
            m_snakeSegMList.Add(segM);
            m_snakeValueList.Add(valueList[i]);

        }

        for (int i = 0; i < m_snakeValueList.Count; i++)
        {
            m_snakeSegMList[i].setSnakeValue(m_snakeValueList[i], m_dir);
            if (i == 0)
            {
                m_snakeSegMList[i].setForwardAndBackwardSegM(null, m_snakeSegMList[i + 1]);
            }
            else if (i == m_snakeSegMList.Count - 1)
            {
                m_snakeSegMList[i].setForwardAndBackwardSegM(m_snakeSegMList[i - 1], null);
            }
            else
            {
                m_snakeSegMList[i].setForwardAndBackwardSegM(m_snakeSegMList[i - 1], m_snakeSegMList[i + 1]);
            }

        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void initSnake()
    {
        moveTime = AllCfgGen.Instance.m_snakeCfg.m_moveIntervalSec;
        // The tail interval is a fraction of the move interval. For example, 0.4 of 0.5 seconds
        // gives 0.2 seconds.
        tailTime = AllCfgGen.Instance.m_snakeCfg.m_tailMoveSecPercent * moveTime;
        invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
        m_isEatSelf = false;
        testSnake();
        // Registers the input and match callbacks. These call back into changeDir, the head-to-end
        // rotation, the merge-finish check and the 2048 bomb.
        PlayerCtrl.Instance.m_onMoveFunc = changeDir;
        PlayerCtrl.Instance.m_onTouchFunc = changeItemValueFormHeadToEnd;
        MatchMng.Instance.m_onFinishElm = elmFinishFunc;
        MatchMng.Instance.m_on2048Bomb = specialBodyBomb;
    }


    public bool getIsEatSelf()
    {
        return m_isEatSelf;
    }
    /// <summary>
    /// A second instance logs an error and leaves Instance pointing at the first one.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        // After game over, all timers stop and nothing moves.
        if (GameGlobal.GetCurrentGameState() == EGameState.e_gameOver)
        {
            return;
        }

        // The number keys and Space show the cool display with fixed counts.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayGameUI.Instance.showCool(5);
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            PlayGameUI.Instance.showCool(4);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            PlayGameUI.Instance.showCool(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            PlayGameUI.Instance.showCool(3);
        }

        if (m_isStartTail)
        {
            if (tailTime > 0)
            {
                tailTime -= Time.deltaTime;
            }
            else
            {
                if (checkTailFinish())
                {
                    m_isStartTail = false;
                    elmFinishFunc();
                }
                else
                {
                    startTail();
                    tailTime = AllCfgGen.Instance.m_snakeCfg.m_tailMoveSecPercent * AllCfgGen.Instance.m_snakeCfg.m_moveIntervalSec;
                }

            }
        }
        if (m_canMove)
        {
            if (moveTime > 0)
            {
                moveTime -= Time.deltaTime;
            }
            else
            {
                moveFunc(ECtrlDir.e_none);
                moveTime = AllCfgGen.Instance.m_snakeCfg.m_moveIntervalSec;
            }
        }

        if (m_isInvincible)
        {
            if (invincibleTime > 0)
            {
                invincibleTime -= Time.deltaTime;
            }
            else
            {
                // When invincibility ends, the flashing stops on every segment's grid, the timer
                // is reset for the next pickup, and the main music comes back.
                foreach (SnakeSegment segm in m_snakeSegMList)
                {
                    segm.getCurrentGrid().stopSplash();
                }
                m_isInvincible = false;
                invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
                AudioMng.Instance.playClipLoopMain(EAudioClip.e_ig_playGame);
            }
        }
    }
}
