/*
 * Runs the snake in a grid puzzle: on each timed step the head moves one grid, eating items or
 * value blocks, and runs of three or more equal body values merge into one doubled value. The
 * merge leaves gaps that close one step at a time. Two parallel lists hold the snake: the
 * segments, with the head at index 0, and their grid types. Every method that adds or removes
 * entries has to keep the two lists the same length. Update drives three timers (gap closing,
 * movement and invincibility), while initSnake wires player input and MatchMng callbacks into
 * changeDir, changeItemValueFormHeadToEnd, eliminateFunc and specialBodyBomb.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnakeIII : MonoBehaviour
{
    /// <summary>
    /// Set by Awake to the first instance; later instances log an error and leave it unchanged.
    /// </summary>
    public static SnakeIII Instance = null;
    /// <summary>
    /// Prefab passed to creatBomb when specialBodyBomb clears an e_L2048 segment.
    /// </summary>
    public GameObject m_bombPrefab;
    /// <summary>
    /// Segments in order from head (index 0) to tail; index i pairs with m_snakeValueList[i].
    /// </summary>
    private List<SnakeSegmentII> m_snakeSegMList = new List<SnakeSegmentII>();
    /// <summary>
    /// Grid type of each segment. The first body value sits at m_snakeCfg.m_bodyStartIndex. That
    /// value is the one compared when eating, moved by a touch swap and copied by the same-number
    /// item.
    /// </summary>
    private List<GameDeclare.EGridType> m_snakeValueList = new List<GameDeclare.EGridType>();
    /// <summary>
    /// Direction of the last step; reset to right because testSnake lays the body out to the left
    /// of the head.
    /// </summary>
    private GameDeclare.ECtrlDir m_dir = GameDeclare.ECtrlDir.e_right;
    /// <summary>
    /// Empty grids ahead of the head that were marked e_BeforeHead, kept so the next step can turn
    /// them back to e_None.
    /// </summary>
    private List<GameGrid> m_snakeBeforeGridList = new List<GameGrid>();
    /// <summary>
    /// Update advances the snake only while this is true; startGame sets it.
    /// </summary>
    private bool m_canMove = false;
    /// <summary>
    /// Queued turns, one consumed per step, so several taps within one interval are not lost.
    /// </summary>
    private List<GameDeclare.ECtrlDir> m_dirList = new List<GameDeclare.ECtrlDir>();
    private bool m_isInvincible = false;
    /// <summary>
    /// True while gaps left by an elimination are closing; it blocks swaps and leaves
    /// checkEliminate to Update.
    /// </summary>
    private bool m_isStartTail = false;
    /// <summary>
    /// Countdown to the next step; initSnake loads it from config.
    /// </summary>
    private float moveTime = 1f;
    /// <summary>
    /// Countdown to the next gap-closing step, a config fraction of the move interval.
    /// </summary>
    private float tailTime = 0.5f;
    /// <summary>
    /// Becomes true on the first step, so swaps are ignored before the snake has moved.
    /// </summary>
    private bool m_canTouch = false;
    /// <summary>
    /// Set when the head runs into its own body; read by getIsEatSelf and reset in initSnake.
    /// </summary>
    private bool m_isEatSelf = false;
    /// <summary>
    /// Remaining invincibility seconds, refilled by becomeInvincible and again when it runs out.
    /// </summary>
    private float invincibleTime;
    public GameObject m_xiaoChuEffectTemp = null;
    public delegate void DlgOnBodyMove();
    /// <summary>
    /// Invoked after each step that moves the head into a grid without ending the game.
    /// </summary>
    public DlgOnBodyMove m_onBodyMove = null;

    public Transform getSnakeIIITrans()
    {
        return transform;
    }

    /// <summary>
    /// Drops every segment's references, clears pending matches and resets the state flags and
    /// lists for a new round. Timers and m_isEatSelf are left for initSnake to reset.
    /// </summary>
    public void cleanAllSegment()
    {
        foreach (var item in m_snakeSegMList)
        {
            item.cleanSegment();
        }
        MatchMng.Instance.cleanMatch();
        m_snakeSegMList.Clear();
        m_snakeValueList.Clear();
        m_dirList.Clear();
        m_snakeBeforeGridList.Clear();
        m_dir = GameDeclare.ECtrlDir.e_right;
        m_canMove = false;
        m_isInvincible = false;
        m_isStartTail = false;
        m_canTouch = false;
    }

    /// <summary>
    /// Logs and returns null when id is past the end of the list.
    /// </summary>
    public SnakeSegmentII getSegmByID(int id)
    {
        if (id >= m_snakeSegMList.Count)
        {
            Debug.LogError("match id is out range");
            return null;
        }
        return m_snakeSegMList[id];
    }

    /// <summary>
    /// Queues a turn, checked against the last queued direction (or the current one when the queue
    /// is empty), so a chain of taps cannot reverse the snake. Example while moving right: up is
    /// queued, and left is then accepted because it follows up; left pressed straight away would be
    /// rejected as a reversal.
    /// </summary>
    public void changeDir(GameDeclare.ECtrlDir dir)
    {
        if (dir == GameDeclare.ECtrlDir.e_none)
        {
            return;
        }
        GameDeclare.ECtrlDir moveDir;
        if (m_dirList.Count < 1)
        {
            moveDir = m_dir;
        }
        else
        {
            moveDir = m_dirList[m_dirList.Count - 1];
        }
        if (dir == moveDir)
        {
            return;
        }
        switch (dir)
        {
            case GameDeclare.ECtrlDir.e_up:
                {
                    if (moveDir == GameDeclare.ECtrlDir.e_down)
                    {
                        return;
                    }
                }
                break;
            case GameDeclare.ECtrlDir.e_down:
                {
                    if (moveDir == GameDeclare.ECtrlDir.e_up)
                    {
                        return;
                    }
                }
                break;
            case GameDeclare.ECtrlDir.e_left:
                {
                    if (moveDir == GameDeclare.ECtrlDir.e_right)
                    {
                        return;
                    }
                }
                break;
            case GameDeclare.ECtrlDir.e_right:
                {
                    if (moveDir == GameDeclare.ECtrlDir.e_left)
                    {
                        return;
                    }
                }
                break;
        }
        m_dirList.Add(dir);
    }

    //将队列首尾元素互换
    public void changeItemValueFormHeadToEnd()
    {
        // Ignored with fewer than two values, during gap closing, or before the first step.
        if (m_snakeValueList.Count < 2 || m_isStartTail || !m_canTouch)
        {
            return;
        }
        // A pending match is resolved at once instead and the swap is dropped, so a tap never
        // changes values under an unresolved run.
        if (MatchMng.Instance.getIsMatching())
        {
            MatchMng.Instance.matchImmediately();
            return;
        }
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_change);
        // Moves the first body value to the tail. Appending first keeps the body-start index valid
        // for the removal. With m_bodyStartIndex 1, [Head, a, b, c] becomes [Head, b, c, a].
        GameDeclare.EGridType firstBody = m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex];
        m_snakeValueList.Insert(m_snakeValueList.Count, firstBody);
        m_snakeValueList.RemoveAt(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex);
        // Repaint with the new order, then look for runs the swap created.
        refreshSnake();
        checkEliminate();
    }

    /// <summary>
    /// Starts movement once; the begin sound plays only on that first call.
    /// </summary>
    public void startGame()
    {
        if (!getIsMovable())
        {
            setIsMovable(true);
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_begin);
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
    /// Performs one step. It takes the next queued turn (or the given direction), checks the grid
    /// ahead, and then either ends the game, eats the items there, or shifts the body forward. An
    /// explicit dir comes only from the invincible bounce off the map edge.
    /// </summary>
    private void moveFunc(GameDeclare.ECtrlDir dir = GameDeclare.ECtrlDir.e_none)
    {
        if (!m_canTouch)
        {
            m_canTouch = true;
        }
        // Only one queued turn is used per step.
        if (dir == GameDeclare.ECtrlDir.e_none)
        {
            if (m_dirList.Count > 0)
            {
                m_dir = m_dirList[0];
                m_dirList.RemoveAt(0);
            }
        }
        else
        {
            m_dir = dir;
        }
        GameGrid grid = m_snakeSegMList[0].getGridByDir(m_dir);
        if (grid != null)
        {
            // Any type other than an item grid, an empty grid or a before-head mark ends the game
            // as eating itself. Before-head marks are placed only on empty grids, so they count as
            // free.
            if (grid.getGridType() != GameDeclare.EGridType.e_UseToItem && grid.getGridType() != GameDeclare.EGridType.e_None
                && grid.getGridType() != GameDeclare.EGridType.e_BeforeHead)
            {
                //吃到自己了
                m_isEatSelf = true;
                GameGlobal.SetGameState(GameDeclare.EGameState.e_gameOver);
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_dead);
                return;
            }
            if (grid.getGridType() == GameDeclare.EGridType.e_UseToItem)
            {
                // false means a block was too large, and getBlockFunc has already set game over.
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
                // Plain move: each segment takes its predecessor's grid, and refreshSnake repaints
                // the types.
                updateSegMGrid(grid);
                refreshSnake();
            }
            if (m_onBodyMove != null)
            {
                m_onBodyMove();
            }
        }
        else
        {
            // Off the map. While invincible, the step is redone sideways toward the larger half.
            // That call updates the before-head marks itself, hence the return.
            if (m_isInvincible)
            {
                moveFunc(getBiggerSpace(m_dir, m_snakeSegMList[0].getCurrentGrid()));
                return;
            }
            GameGlobal.SetGameState(GameDeclare.EGameState.e_gameOver);
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_dead);
        }
        // Mark the grids ahead in the new direction.
        updateBeforeHeadList(m_snakeSegMList[0].getCurrentGrid());
    }

    //在无法拐弯的情况下，哪个空间大朝哪移动
    private GameDeclare.ECtrlDir getBiggerSpace(GameDeclare.ECtrlDir dir, GameGrid grid)
    {
        // Chooses the perpendicular direction with more room by comparing the head with the map's
        // middle column or row. Example moving up with m_wc 10: head x 3 gives 3 - 5 = -2, so
        // right; x 5 gives 0, so left.
        GameDeclare.ECtrlDir resDir = GameDeclare.ECtrlDir.e_none;
        if (dir == GameDeclare.ECtrlDir.e_up || dir == GameDeclare.ECtrlDir.e_down)
        {
            int count = grid.getIndexPos_x() - AllCfgGen.Instance.m_mapCfg.m_wc / 2;
            if (count < 0)
            {
                resDir = GameDeclare.ECtrlDir.e_right;
            }
            else
            {
                resDir = GameDeclare.ECtrlDir.e_left;
            }
        }
        else
        {
            int count = grid.getIndexPos_y() - AllCfgGen.Instance.m_mapCfg.m_hc / 2;
            if (count < 0)
            {
                resDir = GameDeclare.ECtrlDir.e_up;
            }
            else
            {
                resDir = GameDeclare.ECtrlDir.e_down;
            }
        }

        return resDir;
    }

    /// <summary>
    /// Clears last step's marks, then walks from grid in m_dir, marking empty grids e_BeforeHead.
    /// Marks that other types have since overwritten are left alone. The cast to EGridRound maps
    /// directions by numeric value.
    /// </summary>
    private void updateBeforeHeadList(GameGrid grid)
    {
        if (m_snakeBeforeGridList.Count > 0)
        {
            foreach (var item in m_snakeBeforeGridList)
            {
                if (item.getGridType() == GameDeclare.EGridType.e_BeforeHead)
                {
                    item.setGridType(GameDeclare.EGridType.e_None);
                }
            }
            m_snakeBeforeGridList.Clear();
        }
        GameGrid beforeHeadGrid = grid.getRoundGrid((GameDeclare.EGridRound)m_dir);
        if (beforeHeadGrid == null)
        {
            return;
        }
        // count tallies every grid visited, marked or not. With m_beforeHeadCount 3, grids one to
        // three ahead are examined, then count reaches 4 and the loop stops. At least one grid is
        // examined when one exists.
        int count = 1;
        while (beforeHeadGrid != null)
        {
            if (beforeHeadGrid.getGridType() == GameDeclare.EGridType.e_None)
            {
                beforeHeadGrid.setGridType(GameDeclare.EGridType.e_BeforeHead);
                m_snakeBeforeGridList.Add(beforeHeadGrid);
            }
            beforeHeadGrid = beforeHeadGrid.getRoundGrid((GameDeclare.EGridRound)m_dir);
            ++count;
            if (count > AllCfgGen.Instance.m_snakeCfg.m_beforeHeadCount)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Shifts grid references one place forward: the head takes grid, and each segment takes the
    /// grid its predecessor left. Example: head A, body B, tail C and new grid N give N, A, B, and
    /// C is set to e_None. refreshSnake repaints the other grids afterwards. Needs at least one
    /// segment.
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
        prevGrid.setGridType(GameDeclare.EGridType.e_None);
    }

    /// <summary>
    /// Handles every item on the grid the head enters and destroys each one. It returns false only
    /// when a block cannot be eaten, and that block is left in place. A block grows the snake
    /// through getBlockFunc; the other item types move the snake normally before applying their
    /// effect.
    /// </summary>
    private bool getItemFunc(GameGrid grid)
    {
        List<ItemBase> gridItemList = grid.getItemList();
        for (int i = 0; i < gridItemList.Count; ++i)
        {
            switch (gridItemList[i].getItemType())
            {
                case GameDeclare.EItemType.e_block:
                    {
                        if (!getBlockFunc((Block)gridItemList[i], grid))
                        {
                            return false;
                        }
                    }
                    break;
                case GameDeclare.EItemType.e_addScore:
                    {
                        updateSegMGrid(grid);
                        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_score);
                        PlayGameUI.Instance.updateScroe(gridItemList[i].GetComponent<AddScore>().getScore());
                        PlayGameUI.Instance.creatAddScoreObj(gridItemList[i].GetComponent<AddScore>().getScore(), gridItemList[i].gameObject.transform.position);
                    }
                    break;
                case GameDeclare.EItemType.e_addTime:
                    {
                        updateSegMGrid(grid);
                        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_time);
                        PlayGameUI.Instance.addTime(gridItemList[i].GetComponent<AddTime>().getTime());
                    }
                    break;
                case GameDeclare.EItemType.e_coin:
                    {
                        updateSegMGrid(grid);
                        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_coin);
                        PlayGameUI.Instance.addCoin(1);
                    }
                    break;
                case GameDeclare.EItemType.e_invincible:
                    {
                        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_invible);
                        updateSegMGrid(grid);
                        becomeInvincible();
                    }
                    break;
                case GameDeclare.EItemType.e_sameNum:
                    {
                        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_sameNum);
                        updateSegMGrid(grid);
                        // Only when a body value exists. All blocks get the first body value's
                        // grade, capped at e_L128; the cast to EBlockGrade is by numeric value.
                        if (m_snakeValueList.Count > AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex)
                        {
                            GameDeclare.EGridType headValue = m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex];
                            if (headValue > GameDeclare.EGridType.e_L128)
                            {
                                headValue = GameDeclare.EGridType.e_L128;
                            }
                            gridItemList[i].GetComponent<SameNum>().makeAllBlockSamGrade((GameDeclare.EBlockGrade)headValue);
                        }
                    }
                    break;
                default:
                    break;
            }
            gridItemList[i].destroyBefore();
            Destroy(gridItemList[i].gameObject);
        }
        return true;
    }

    /// <summary>
    /// Starts the looped sound and refills the timer, so a second pickup restarts the full
    /// duration.
    /// </summary>
    public void becomeInvincible()
    {
        AudioMng.Instance.playClipLoopMain(GameDeclare.EAudioClip.e_snake_invible);
        m_isInvincible = true;
        invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
    }

    /// <summary>
    /// Eats a block by growing at the front. A new head segment goes on the block's grid while the
    /// old head stays where it is. The block's value is inserted at the first body position, which
    /// keeps both lists the same length. The score is the value's numeric size, and game over is
    /// set here without the death sound.
    /// </summary>
    private bool getBlockFunc(Block item, GameGrid grid)
    {
        GameDeclare.EGridType eatGrageType = (GameDeclare.EGridType)item.getBlockGrade();
        if (!checkWhenEat(eatGrageType))
        {
            GameGlobal.SetGameState(GameDeclare.EGameState.e_gameOver);
            return false;
        }
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_eat);
        PlayGameUI.Instance.updateScroe((int)eatGrageType);
        PlayGameUI.Instance.creatAddScoreObj((int)eatGrageType, item.gameObject.transform.position);
        m_snakeSegMList.Insert(0, creatSegment(grid, GameDeclare.EGridType.e_Head));
        m_snakeValueList.Insert(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex, eatGrageType);
        return true;
    }

    /// <summary>
    /// Allowed while invincible, when there is no body value yet, or when the block's value is at
    /// most the first body value, compared numerically.
    /// </summary>
    private bool checkWhenEat(GameDeclare.EGridType type)
    {
        if (m_isInvincible)
        {
            return true;
        }
        if (m_snakeValueList.Count > AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex)
        {
            if (m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex] < type)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Paints every segment's grid with its value and direction, moves its effect and relinks
    /// neighbours. With only a head, the head is repainted and its existing links are kept, since
    /// setForwardAndBackwardSegM ignores null. The loop relies on both lists having equal length
    /// and on at least two segments.
    /// </summary>
    private void refreshSnake()
    {
        if (m_snakeSegMList.Count == AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex)
        {
            m_snakeSegMList[0].setSnakeValue(m_snakeValueList[0], m_dir);
            m_snakeSegMList[0].setForwardAndBackwardSegM();
            return;
        }
        for (int i = 0; i < m_snakeValueList.Count; ++i)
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
        if (m_isInvincible)
        {
            for (int i = 0; i < m_snakeSegMList.Count; i++)
            {
                m_snakeSegMList[i].startSplash();
            }
        }
    }

    /// <summary>
    /// Finds a segment's index by comparing hash codes; returns -1 when the list is empty or the
    /// segment is not found.
    /// </summary>
    private int getSegMPos(SnakeSegmentII segM)
    {
        int listSize = m_snakeSegMList.Count;
        if (listSize < 1)
        {
            return -1;
        }
        for (int i = 0; i < listSize; ++i)
        {
            if (m_snakeSegMList[i].GetHashCode() == segM.GetHashCode())
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Merges a run of at least three equal segments. The first keeps a doubled value and the rest
    /// become e_BodyNone gaps. Trailing gaps are removed at once, and inner gaps are left for
    /// Update to close. The score appears at the run's average centre. Chain runs are checked
    /// straight away only when no gap closing is pending.
    /// </summary>
    private void eliminateFunc(List<SnakeSegmentII> segMList)
    {
        if (segMList.Count < 3)
        {
            Debug.LogError("segMList.Count < 3");
            return;
        }
        Vector3 addScorePos = new Vector3(0, 0, 0);
        for (int i = 0; i < segMList.Count; ++i)
        {
            segMList[i].endXiaoChuEffect();
            addScorePos += segMList[i].getCurrentGrid().getCenterPos();
        }
        addScorePos /= segMList.Count;
        int addScore = 0;
        GameDeclare.EGridType newType = segMList[0].getSegMType();
        // A left shift by one doubles the value: v becomes 2v.
        newType = (GameDeclare.EGridType)((int)newType << 1);
        // Longer runs shift further. With m_eliminateCount 3, a run of 5 turns v into 2v << 2 =
        // 8v, which is both the score and the new value. A run of exactly 3 keeps 2v and scores 2v
        // times MatchMng's getCECount.
        if (segMList.Count > 3)
        {
            addScore = (int)newType << (segMList.Count - AllCfgGen.Instance.m_eliminateCfg.m_eliminateCount);
            newType = (GameDeclare.EGridType)addScore;
        }
        else
        {
            int count = MatchMng.Instance.getCECount();
            addScore = (int)newType * count;
            PlayGameUI.Instance.showCool(count);
        }
        // Capped at e_L2048, which also starts MatchMng's bomb timer; initSnake wires MatchMng's
        // m_on2048Bomb to specialBodyBomb.
        if (newType >= GameDeclare.EGridType.e_L2048)
        {
            newType = GameDeclare.EGridType.e_L2048;
            MatchMng.Instance.start2048BombTimer();
        }

        int id = getSegMPos(segMList[0]);
        if (id < 0)
        {
            Debug.LogError("id < 0");
            return;
        }
        m_snakeValueList[id] = newType;
        segMList[0].setSnakeValue(newType);
        PlayGameUI.Instance.creatEParticle(3, segMList[0].getCurrentGrid().transform.position);
        // The other run members follow the first one in the snake and become gaps.
        cleanToBodyNonoType(id + 1, segMList.Count - 1);
        bool isNeedChangeNoneType = false;
        // Drops gaps from the tail end, up to Count - 1 times, so a run that ends at the tail
        // shortens the snake immediately.
        for (int i = 0; i < segMList.Count - 1; i++)
        {
            if (m_snakeSegMList[m_snakeSegMList.Count - 1].getSegMType() == GameDeclare.EGridType.e_BodyNone)
            {
                isNeedChangeNoneType = true;
                changeToNoneType(m_snakeSegMList.Count - 1, 1);
            }
        }
        // After trimming, repaint if nothing is left to close. Without trimming, leftover gaps
        // either start gap closing or, when checkTailFinish passes, are removed directly.
        if (isNeedChangeNoneType)
        {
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
                changeToNoneType(id + 1, segMList.Count - 1);
            }
        }
        PlayGameUI.Instance.updateScroe(addScore);
        PlayGameUI.Instance.creatAddScoreObj(addScore, addScorePos);
        // Look for chain runs now; otherwise Update does it when gap closing ends.
        if (!m_isStartTail)
        {
            elmFinishFunc();
        }
    }

    /// <summary>
    /// Handles the first e_L2048 segment only. It shows the bomb and turns the segment into a gap.
    /// The gap is removed directly if it is the tail; otherwise gap closing starts when needed.
    /// </summary>
    private void specialBodyBomb()
    {
        for (int i = 0; i < m_snakeValueList.Count; ++i)
        {
            if (m_snakeValueList[i] == GameDeclare.EGridType.e_L2048)
            {
                //创建炸弹特效
                m_snakeSegMList[i].creatBomb(m_bombPrefab);
                m_snakeSegMList[i].setSnakeValue(GameDeclare.EGridType.e_BodyNone);
                m_snakeValueList[i] = GameDeclare.EGridType.e_BodyNone;
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_2048);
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
    /// True when no checked segment has a gap directly in front of it, judged through each body
    /// segment's forward link; the last segment's own value is not examined. Logs and returns false
    /// on an empty snake.
    /// </summary>
    private bool checkTailFinish()
    {
        if (m_snakeSegMList.Count < 1)
        {
            Debug.LogError("m_snakeList is null");
            return false;
        }
        for (int i = AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex; i < m_snakeSegMList.Count; ++i)
        {
            if (!m_snakeSegMList[i].checkIsAllRight())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Closes one gap per call. The first gap with a filled segment behind it pulls every later
    /// value forward by one grid. The gap's value entry is removed and the now-empty last segment
    /// is dropped. Example: [H, a, gap, b, c] becomes [H, a, b, c]; consecutive gaps take one call
    /// each.
    /// </summary>
    private void startTail()
    {
        if (m_snakeSegMList.Count < 1)
        {
            Debug.LogError("m_snakeList is null");
            return;
        }
        for (int i = AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex; i < m_snakeSegMList.Count; ++i)
        {
            if (m_snakeSegMList[i].checkIsTailFunc())
            {
                for (int j = i; j < m_snakeSegMList.Count - 1; ++j)
                {
                    m_snakeSegMList[j].moveForwardFunc();
                }
                m_snakeValueList.RemoveAt(i);
                // The value list has already lost the gap's entry, so only the segment list is
                // shortened here.
                changeSegMOnly(m_snakeSegMList.Count - 1, 1);
                return;
            }
        }
    }

    private void elmFinishFunc()
    {
        checkEliminate();
    }

    /// <summary>
    /// Turns count segments from startIndex into gaps, in both the grids and the value list, with a
    /// particle for each and one sound.
    /// </summary>
    private void cleanToBodyNonoType(int startIndex, int count)
    {
        for (int i = 0; i < count; ++i)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(GameDeclare.EGridType.e_BodyNone);
            m_snakeValueList[startIndex + i] = GameDeclare.EGridType.e_BodyNone;
            PlayGameUI.Instance.creatEParticle(3, m_snakeSegMList[startIndex + i].getCurrentGrid().transform.position);
        }
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_combo1);
    }

    /// <summary>
    /// Removes count segments from startIndex from both lists, clearing their grids to e_None
    /// first.
    /// </summary>
    private void changeToNoneType(int startIndex, int count)
    {
        for (int i = 0; i < count; ++i)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(GameDeclare.EGridType.e_None);
            m_snakeSegMList[startIndex + i].cleanSegment();
        }
        m_snakeSegMList.RemoveRange(startIndex, count);
        m_snakeValueList.RemoveRange(startIndex, count);
    }

    /// <summary>
    /// Same as changeToNoneType but leaves the value list alone, for callers that have already
    /// removed the matching values.
    /// </summary>
    private void changeSegMOnly(int startIndex, int count)
    {
        for (int i = 0; i < count; ++i)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(GameDeclare.EGridType.e_None);
            m_snakeSegMList[startIndex + i].cleanSegment();
        }
        m_snakeSegMList.RemoveRange(startIndex, count);
    }

    /// <summary>
    /// Scans values from head to tail, grouping equal neighbours. Each run of three or more
    /// segments goes to MatchMng as a copy, since the working list is cleared and reused. Example:
    /// in [Head, x, x, x, y], the x run is passed when y starts a new group; a run that reaches the
    /// tail is passed by the last-index check.
    /// </summary>
    private void checkEliminate()
    {
        GameDeclare.EGridType value = GameDeclare.EGridType.e_None;
        List<SnakeSegmentII> matchSegMList = new List<SnakeSegmentII>();
        for (int i = 0; i < m_snakeValueList.Count; ++i)
        {
            GameDeclare.EGridType typeVal = m_snakeValueList[i];
            if (typeVal != value)
            {
                if (matchSegMList.Count >= 3)
                {
                    MatchMng.Instance.creatMatchObj(new List<SnakeSegmentII>(matchSegMList));
                }
                if (matchSegMList.Count > 0)
                {
                    matchSegMList.Clear();
                }
                matchSegMList.Add(m_snakeSegMList[i]);
                value = typeVal;
            }
            else
            {
                matchSegMList.Add(m_snakeSegMList[i]);
            }
            if (i == m_snakeValueList.Count - 1 && matchSegMList.Count >= 3)
            {
                MatchMng.Instance.creatMatchObj(new List<SnakeSegmentII>(matchSegMList));
            }
        }
    }

    private void setSegMEliEffect(List<int> elimList)
    {

    }

    /// <summary>
    /// Creates a segment bound to grid and paints the grid with type.
    /// </summary>
    private SnakeSegmentII creatSegment(GameGrid grid, GameDeclare.EGridType type)
    {
        SnakeSegmentII segM = new SnakeSegmentII(type);
        segM.initSnakeSegM(grid, type);
        return segM;
    }

    /// <summary>
    /// Builds the starting snake of four segments in the map's middle row. The head sits at the
    /// centre and the body extends left, so the initial rightward direction moves away from it.
    /// </summary>
    private void testSnake()
    {
        List<GameGrid> grids = new List<GameGrid>();
        List<GameDeclare.EGridType> values = new List<GameDeclare.EGridType>();

        int w = GameMap.Instance.att_wc / 2;
        int h = GameMap.Instance.att_hc / 2;

        grids.Add(GameMap.Instance.getGridByIndexPos(w, h));
        grids.Add(GameMap.Instance.getGridByIndexPos(w - 1, h));
        grids.Add(GameMap.Instance.getGridByIndexPos(w - 2, h));
        grids.Add(GameMap.Instance.getGridByIndexPos(w - 3, h));

        values.Add(GameDeclare.EGridType.e_Head);
        values.Add(GameDeclare.EGridType.e_L4);
        values.Add(GameDeclare.EGridType.e_L2);
        values.Add(GameDeclare.EGridType.e_L1);
        initSnakeSegM(grids, values);
    }

    /// <summary>
    /// Appends segments and values in pairs, then paints and links them. Mismatched counts log an
    /// error and build nothing. Needs at least two entries, since the head links to index 1.
    /// </summary>
    private void initSnakeSegM(List<GameGrid> gridList, List<GameDeclare.EGridType> valueList)
    {
        if (gridList.Count != valueList.Count)
        {
            Debug.LogError("------");
            return;
        }
        for (int i = 0; i < gridList.Count; ++i)
        {
            SnakeSegmentII snakeSegmII = creatSegment(gridList[i], valueList[i]);
            m_snakeSegMList.Add(snakeSegmII);
            m_snakeValueList.Add(valueList[i]);
        }
        for (int i = 0; i < m_snakeValueList.Count; ++i)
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

    private void Start()
    {
    }

    public void initSnake()
    {
        // moveTime is the countdown before the first step. tailTime is a fraction of the move
        // interval; for example, 0.5 of 1 s gives 0.5 s per gap-closing step.
        moveTime = AllCfgGen.Instance.m_snakeCfg.m_moveIntervalSec;
        tailTime = AllCfgGen.Instance.m_snakeCfg.m_tailMoveSecPercent * moveTime;
        invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
        m_isEatSelf = false;
        testSnake();
        // The callbacks are wired after the snake exists; PlayerCtrl and MatchMng instances must
        // already exist.
        PlayerCtrl.Instance.m_onMoveFunc = new PlayerCtrl.DlgMoveFunc(changeDir);
        PlayerCtrl.Instance.m_onTouchFunc = new PlayerCtrl.DlgTouchFunc(changeItemValueFormHeadToEnd);
        MatchMng.Instance.m_onEliminate = new MatchMng.DelEliminate(eliminateFunc);
        MatchMng.Instance.m_on2048Bomb = new MatchMng.Del2048Bomb(specialBodyBomb);
    }

    public bool getIsEatSelf()
    {
        return m_isEatSelf;
    }

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    private void Update()
    {
        // Nothing runs after game over, including the invincibility countdown.
        if (GameGlobal.GetCurrentGameState() == GameDeclare.EGameState.e_gameOver)
        {
            return;
        }
        // Gap closing: each time tailTime runs out, either finish and look for chain runs, or
        // close one gap and restart the countdown.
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
            // The timer resets to the full interval rather than carrying over the overshoot.
            if (moveTime > 0)
            {
                moveTime -= Time.deltaTime;
            }
            else
            {
                moveFunc();
                moveTime = AllCfgGen.Instance.m_snakeCfg.m_moveIntervalSec;
            }
        }
        // When invincibility expires, the flashing stops, the timer refills and the main music
        // returns.
        if (m_isInvincible)
        {
            if (invincibleTime > 0)
            {
                invincibleTime -= Time.deltaTime;
            }
            else
            {
                foreach (var item in m_snakeSegMList)
                {
                    item.stopSplash();
                }
                m_isInvincible = false;
                invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
                AudioMng.Instance.playClipLoopMain(GameDeclare.EAudioClip.e_ig_playGame);
            }
        }
    }
}
