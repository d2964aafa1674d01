/*
 * Runs a grid snake whose body segments carry numeric tile values. Update drives three countdowns:
 * one moves the head each interval, one steps the tail forward while gaps close, and one ends
 * invincibility. Each move either shifts the body into an empty grid, handles the items on the
 * grid ahead, or ends the game. Eating a block adds a new head segment and puts the block's value
 * first in the body. After a move or a value rotation, checkEliminate reports runs of three or
 * more equal values to EliminateMng. EliminateMng then calls back into eliminateFunc,
 * elmFinishFunc and specialBodyBomb, which initSnake hooks up together with the PlayerCtrl input
 * callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class SnakeI : MonoBehaviour
{
    public delegate void DlgOnBodyMove();
    /// <summary>
    /// Set by the first Awake; later instances log an error and leave it unchanged.
    /// </summary>
    public static SnakeI Instance = null;
    public GameObject m_bombPrefab;
    public GameObject m_xiaoChuEffectTemp;
    /// <summary>
    /// Segments and values are parallel lists: index i of each describes the same body part, and
    /// index 0 is the head.
    /// </summary>
    private List<SnakeSegment> m_snakeSegMList = new List<SnakeSegment>();
    private List<GameDeclare.EGridType> m_snakeValueList = new List<GameDeclare.EGridType>();
    private GameDeclare.ECtrlDir m_dir = GameDeclare.ECtrlDir.e_right;
    private bool m_canMove = false,m_isInvincible=false,m_isStartTail=false,m_canTouch=false;
    /// <summary>
    /// Empty grids ahead of the head that are currently marked e_BeforeHead, so the next move can
    /// clear them.
    /// </summary>
    private List<GameGrid> m_snakeBeforeGridList = new List<GameGrid>();
    /// <summary>
    /// Queued turns, consumed one per move by moveFunc, so several quick inputs between ticks are
    /// not lost.
    /// </summary>
    private List<GameDeclare.ECtrlDir> m_dirList = new List<GameDeclare.ECtrlDir>();
    private float moveTime = 1f;
    private float tailTime = 0.5f;
    private float invincibleTime;
    private bool m_isEatSelf; 
    /// <summary>
    /// Invoked after every step where the head found a grid ahead and was not stopped by a failed
    /// block eat.
    /// </summary>
    public DlgOnBodyMove m_onBodyMove;
    /// <summary>
    /// Resets every list and flag so initSnake can build a new snake; it stops any pending
    /// elimination first.
    /// </summary>
    public void cleanAllSegment()
    {
        foreach(SnakeSegment itor in m_snakeSegMList)
        {
            itor.cleanSegment();
        }
        EliminateMng.Instance.elimStop();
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
    /// New directions are judged against the last queued turn, or the current heading when none is
    /// queued, so chained inputs can't add up to a reversal.
    /// </summary>
    public void changeDir(GameDeclare.ECtrlDir dir)
    {
        if(dir== GameDeclare.ECtrlDir.e_none)
        {
            return;
        }
        GameDeclare.ECtrlDir tCurrentDir;
        if(m_dirList.Count < 1)
        {
            tCurrentDir = m_dir;
        }
        else
        {
            tCurrentDir = m_dirList[m_dirList.Count - 1];
        }

        if(dir== tCurrentDir)
        {
            return;
        }
        // A turn straight back onto the body is dropped.
        switch (dir)
        {
            case GameDeclare.ECtrlDir.e_up:
                if(tCurrentDir== GameDeclare.ECtrlDir.e_down)
                {
                    return;
                }
                break;
            case GameDeclare.ECtrlDir.e_down:
                if (tCurrentDir == GameDeclare.ECtrlDir.e_up)
                {
                    return;
                }
                break;
            case GameDeclare.ECtrlDir.e_left:
                if (tCurrentDir == GameDeclare.ECtrlDir.e_right)
                {
                    return;
                }
                break;
            case GameDeclare.ECtrlDir.e_right:
                if (tCurrentDir == GameDeclare.ECtrlDir.e_left)
                {
                    return;
                }
                break;
        }
        m_dirList.Add(dir);
    }
    /// <summary>
    /// Rotates the body values one place toward the head: with m_bodyStartIndex 1, [Head, A, B, C]
    /// becomes [Head, C, A, B]. A pending elimination is forced through first, and then the
    /// rotation still runs.
    /// </summary>
    public void changeItemValueFormEndToHead()
    {
        if(m_snakeValueList.Count < 2)
        {
            return;
        }
        // Rotations are refused while the tail is still closing gaps and before the first move has
        // set m_canTouch.
        if(m_isStartTail)
        {
            return;
        }
        if(!m_canTouch)
        {
            return;
        }
        if (EliminateMng.Instance.getIsStartE())
        {
            EliminateMng.Instance.eliminateImmediately();
        }
        GameDeclare.EGridType tEndValue = m_snakeValueList[m_snakeValueList.Count - 1];
        m_snakeValueList.Insert(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex, tEndValue);
        m_snakeValueList.RemoveAt(m_snakeValueList.Count - 1);
        refreshSnake();
        checkEliminate();
    }
    /// <summary>
    /// Rotates the body values one place toward the tail: with m_bodyStartIndex 1, [Head, A, B, C]
    /// becomes [Head, A, B, C, A] and then [Head, B, C, A].
    /// </summary>
    public void changeItemValueFormHeadToEnd()
    {
        if(m_snakeValueList.Count < 2)
        {
            return;
        }
        if (m_isStartTail)
        {
            return;
        }
        if (!m_canTouch)
        {
            return;
        }
        // Unlike the other rotation, a touch that lands during a pending elimination only forces
        // it through and does not rotate.
        if (EliminateMng.Instance.getIsStartE())
        {
            EliminateMng.Instance.eliminateImmediately();
            return;
        }
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_change);
        GameDeclare.EGridType tHeadValue = m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex];
        m_snakeValueList.Insert(m_snakeValueList.Count, tHeadValue);
        m_snakeValueList.RemoveAt(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex);
        refreshSnake();
        checkEliminate();
    }
    public void startGame()
    {
        if (getIsMovable() == false)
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
    /// One step of the snake. An explicit dir overrides the queue; it is passed only by the
    /// invincible wall-turn below.
    /// </summary>
    void moveFunc(GameDeclare.ECtrlDir dir = GameDeclare.ECtrlDir.e_none)
    {
        if(m_canTouch == false)
        {
            m_canTouch = true;
        }
        if (dir!= GameDeclare.ECtrlDir.e_none)
        {
            m_dir = dir;
        }
        else
        {
            if (m_dirList.Count > 0)
            {
                m_dir = m_dirList[0];
                m_dirList.RemoveAt(0);
            }
        }
        // A null grid means the head is at the map edge in that direction.
        GameGrid tGrid = m_snakeSegMList[0].getGridByDir(m_dir);
        if(tGrid!=null)
        {
            // Any grid that is not empty, an item, or a preview mark counts as the snake's own
            // body.
            if(tGrid.getGridType()!= GameDeclare.EGridType.e_UseToItem && tGrid.getGridType()!=GameDeclare.EGridType.e_None 
                && tGrid.getGridType() != GameDeclare.EGridType.e_BeforeHead)
            {
                m_isEatSelf = true;
                GameGlobal.SetGameState(GameDeclare.EGameState.e_gameOver);
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_dead);
                return;
            }
            else if(tGrid.getGridType() == GameDeclare.EGridType.e_UseToItem)
            {
                // On a failed block eat the game is already over, so the step stops before the
                // preview and callback.
                if(getItemFunc(tGrid) == false)
                {
                    return;
                }
                else
                {
                    refreshSnake();
                }
                // While gaps close, Update checks for runs once they are gone.
                if (!m_isStartTail)
                {
                    checkEliminate();
                }
            }
            else
            {
                updateSegMGrid(tGrid);
                refreshSnake();
            }
            if(m_onBodyMove != null)
            {
                m_onBodyMove();
            }
        }
        else if (m_isInvincible == true)
        {
            moveFunc(getBiggerSpace(m_dir, m_snakeSegMList[0].getCurrentGrid()));
            return;
        }
        else
        {
            GameGlobal.SetGameState(GameDeclare.EGameState.e_gameOver);
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_dead);
        }
        // Also runs after a plain edge game over, so the preview follows the final heading.
        updateBeforeHeadList(m_snakeSegMList[0].getCurrentGrid());
    }
   /// <summary>
   /// Picks a perpendicular turn by comparing the head index with the map centre. With m_wc 10, x 3
   /// gives 3 - 5 = -2 and e_right; x 7 gives 2 and e_left. A vertical heading uses the x index, a
   /// horizontal one the y index.
   /// </summary>
   private GameDeclare.ECtrlDir getBiggerSpace(GameDeclare.ECtrlDir dir, GameGrid grid)
    {
        GameDeclare.ECtrlDir tDir = GameDeclare.ECtrlDir.e_none;
        if (dir == GameDeclare.ECtrlDir.e_up || dir == GameDeclare.ECtrlDir.e_down)
        {
            int tX = grid.getIndexPos_x() - AllCfgGen.Instance.m_mapCfg.m_wc / 2;
            if (tX < 0)
            {
                tDir = GameDeclare.ECtrlDir.e_right;
            }
            else
            {
                tDir = GameDeclare.ECtrlDir.e_left;
            }
        }
        else
        {
            int tY = grid.getIndexPos_y() - AllCfgGen.Instance.m_mapCfg.m_hc / 2;
            if (tY < 0)
            {
                tDir = GameDeclare.ECtrlDir.e_up;
            }
            else
            {
                tDir = GameDeclare.ECtrlDir.e_down;
            }
        }


        return tDir;
    }
    /// <summary>
    /// Marks empty grids ahead of the head as e_BeforeHead so moveFunc treats them as free. Grids
    /// that were previously marked and are still e_BeforeHead are reset to e_None first.
    /// </summary>
    void updateBeforeHeadList(GameGrid grid)
    {
        if (m_snakeBeforeGridList.Count > 0)
        {
            foreach (GameGrid itor in m_snakeBeforeGridList)
            {
                if (itor.getGridType() == GameDeclare.EGridType.e_BeforeHead)
                {
                    itor.setGridType(GameDeclare.EGridType.e_None, GameDeclare.ECtrlDir.e_none);
                }
            }
            m_snakeBeforeGridList.Clear();
        }
        // Casting m_dir to EGridRound depends on both enums sharing the same numeric values.
        GameGrid tGrid = grid.getRoundGrid((GameDeclare.EGridRound)m_dir);
        if (tGrid == null)
        {
            return;
        }
        // Up to m_beforeHeadCount grids are looked at. With a count of 3, grids 1 to 3 are checked
        // and tCount reaches 4 before the break. Occupied grids are skipped but still counted.
        int tCount = 1;
        while (tGrid != null)
        {
            if (tGrid.getGridType() == GameDeclare.EGridType.e_None)
            {
                tGrid.setGridType(GameDeclare.EGridType.e_BeforeHead, GameDeclare.ECtrlDir.e_none);
                m_snakeBeforeGridList.Add(tGrid);
            }
            tGrid = tGrid.getRoundGrid((GameDeclare.EGridRound)m_dir);
            
            tCount++;
            if (tCount > AllCfgGen.Instance.m_snakeCfg.m_beforeHeadCount)
            {
                break;
            }
        }
    }
    /// <summary>
    /// Moves the head into grid and each later segment into the grid its predecessor just left. The
    /// grid left by the last segment is cleared. The list must not be empty.
    /// </summary>
    void updateSegMGrid(GameGrid grid)
    {
        GameGrid tTempGrid = null;
        GameGrid tNextGrid = grid;
        for(int i = 0; i < m_snakeSegMList.Count; i++)
        {
            tTempGrid = m_snakeSegMList[i].getCurrentGrid();
            m_snakeSegMList[i].updateGrid(tNextGrid);
            tNextGrid = tTempGrid;
        }
        tTempGrid.setGridType(GameDeclare.EGridType.e_None, GameDeclare.ECtrlDir.e_none);
    }
    /// <summary>
    /// Handles every item on the grid and destroys each one after handling. A block that can't be
    /// eaten returns false at once and leaves the remaining items alone.
    /// </summary>
    bool getItemFunc(GameGrid grid)
    {
        List<ItemBase> tItemList = grid.getItemList();
        for(int i = 0; i < tItemList.Count; i++)
        {
            switch(tItemList[i].getItemType())
            {
                // A block grows the snake in place through getBlockFunc. The other item types move
                // the body onto the grid instead.
                case GameDeclare.EItemType.e_block:
                    if(getBlockFunc(tItemList[i] as Block,grid) == false)
                    {
                        return false;
                    }
                    break;
                case GameDeclare.EItemType.e_addScore:
                    updateSegMGrid(grid);
                    AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_score);
                    PlayGameUI.Instance.updateScroe(tItemList[i].GetComponent<AddScore>().getScore());
                    PlayGameUI.Instance.creatAddScoreObj(tItemList[i].GetComponent<AddScore>().getScore(), tItemList[i].gameObject.transform.position);
                    break;
                case GameDeclare.EItemType.e_addTime:
                    updateSegMGrid(grid);
                    AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_time);
                    PlayGameUI.Instance.addTime(tItemList[i].GetComponent<AddTime>().getTime());
                    break;
                case GameDeclare.EItemType.e_coin:
                    updateSegMGrid(grid);
                    AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_coin);
                    PlayGameUI.Instance.addCoin(1);
                    break;
                case GameDeclare.EItemType.e_invincible:
                    AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_invible);
                    updateSegMGrid(grid);
                    becomeInvincible();
                    break;
                case GameDeclare.EItemType.e_sameNum:
                    AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_item_sameNum);
                    updateSegMGrid(grid);
                    // Every block is set to the grade of the first body value, capped at e_L128;
                    // this is skipped when the snake has no body.
                    if(m_snakeValueList.Count > AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex)
                    {
                        GameDeclare.EGridType tType = m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex];
                        if(tType > GameDeclare.EGridType.e_L128)
                        {
                            tType = GameDeclare.EGridType.e_L128;
                        }
                        tItemList[i].GetComponent<SameNum>().makeAllBlockSamGrade((GameDeclare.EBlockGrade)tType);
                    }
                    break;
                default:
                    break;

            }
            tItemList[i].destroyBefore();
            Destroy(tItemList[i].gameObject);
        }
        return true;
    }
    public void becomeInvincible()
    {
        AudioMng.Instance.playClipLoopMain(GameDeclare.EAudioClip.e_snake_invible);
        m_isInvincible = true;
        invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
    }
    /// <summary>
    /// The block grade is cast straight to a grid value, so the two enums must share numeric codes.
    /// The score added is that same number.
    /// </summary>
    bool getBlockFunc(Block item,GameGrid grid)
    {
        GameDeclare.EGridType tItemType = (GameDeclare.EGridType)item.getBlockGrade();

        if (checkWhenEat(tItemType) == false)
        {
            GameGlobal.SetGameState(GameDeclare.EGameState.e_gameOver);
            return false;
        }
        else
        {
            AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_ig_eat);
            PlayGameUI.Instance.updateScroe((int)tItemType);
            PlayGameUI.Instance.creatAddScoreObj((int)tItemType, item.gameObject.transform.position);
            // The grid becomes the new head and the old segments stay where they are, which makes
            // the body one longer.
            m_snakeSegMList.Insert(0, creatSegment(grid, GameDeclare.EGridType.e_Head));
            m_snakeValueList.Insert(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex, tItemType);
        }
        return true;
    }
    /// <summary>
    /// Eating is allowed while invincible, or when the first body value is not lower than the
    /// block. For example, a first body value with code 4 refuses a block with code 8. A snake that
    /// is only a head can always eat.
    /// </summary>
    bool checkWhenEat(GameDeclare.EGridType type)
    {
        if (m_isInvincible == true)
        {
            return true;
        }
        else if (m_snakeValueList.Count > AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex)
        {
            if (m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex] < type)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Pushes each value and its neighbour links into the segments, then starts the head grid's
    /// move effect, plus its splash while invincible.
    /// </summary>
    void refreshSnake()
    {
        // A head-only snake has no neighbours to link.
        if (m_snakeSegMList.Count == AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex)
        {
            m_snakeSegMList[0].setSnakeValue(m_snakeValueList[0], m_dir);
            m_snakeSegMList[0].setForwardAndBackwardSegM(null, null);
            return;
        }
        else
        {
            for (int i = 0; i < m_snakeValueList.Count; i++)
            {
                m_snakeSegMList[i].setSnakeValue(m_snakeValueList[i], m_dir);
                if (i == 0)
                {
                    m_snakeSegMList[i].setForwardAndBackwardSegM(null, m_snakeSegMList[i + 1]);
                }
                else if(i == m_snakeSegMList.Count - 1)
                {
                    m_snakeSegMList[i].setForwardAndBackwardSegM(m_snakeSegMList[i - 1], null);
                }
                else
                {
                    m_snakeSegMList[i].setForwardAndBackwardSegM(m_snakeSegMList[i - 1], m_snakeSegMList[i + 1]);
                }
            }
        }
        if(m_isInvincible == true)
        {
            m_snakeSegMList[0].getCurrentGrid().startSplash();
        }
        m_snakeSegMList[0].getCurrentGrid().startMove();
    }
    /// <summary>
    /// Merges one run of at least three equal values found by checkEliminate. The first index keeps
    /// the merged value, and the other indices must follow it in ascending order because they are
    /// cleared as one range.
    /// </summary>
    void eliminateFunc(List<int> ids)
    {
        if(ids.Count < 3)
        {
            Debug.LogError("ids.Count < 3");
            return;
        }
        Vector3 tCenterPos = Vector3.zero;
        for(int i = 0; i < ids.Count;i++)
        {
            tCenterPos += m_snakeSegMList[ids[i]].getCurrentGrid().getCenterPos();
        }
        tCenterPos /= ids.Count;
        int tAddScore = 0;
        GameDeclare.EGridType tType = m_snakeValueList[ids[0]];
        // The merged value is the old code doubled; a code of 4 becomes 8.
        tType = (GameDeclare.EGridType)((int)tType << 1);

        // With value code v, a run of 5 and m_eliminateCount 3 gives (2v) << 2. For v = 4 that is
        // 32, which becomes both the score and the new value. A run of exactly three instead
        // scores 2v times the combo count from EliminateMng.
        if (ids.Count > 3)
        {
            tAddScore = ((int)tType) << (ids.Count - AllCfgGen.Instance.m_eliminateCfg.m_eliminateCount);
            tType =  (GameDeclare.EGridType)tAddScore;
        }
        else
        {
            int tCECount = EliminateMng.Instance.getCECount();
            tAddScore = (int)tType * tCECount;
            PlayGameUI.Instance.showCool(tCECount);
        }
        // Values are capped at e_L2048, and reaching the cap starts EliminateMng's bomb timer.
        if (tType >= GameDeclare.EGridType.e_L2048)
        {
            tType = GameDeclare.EGridType.e_L2048;
            EliminateMng.Instance.start2048BombTimer();
        }
        m_snakeValueList[ids[0]] = tType;
        m_snakeSegMList[ids[0]].setSnakeValue(tType, GameDeclare.ECtrlDir.e_none);
        PlayGameUI.Instance.creatEParticle(3f, m_snakeSegMList[ids[0]].getCurrentGrid().gameObject.transform.position);
        cleanToBodyNonoType(ids[1], ids.Count - 1);
        // tail change
        bool hasNone = false;
        // Cleared segments that reach the end of the body are cut off one at a time, at most as
        // many as were cleared.
        for(int i = 0; i < ids.Count - 1; i++)
        {
            if(m_snakeSegMList[m_snakeSegMList.Count - 1].getSegMType() == GameDeclare.EGridType.e_BodyNone)
            {
                hasNone = true;
                changeToNoneType(m_snakeSegMList.Count - 1, 1);
            }
        }
        if(hasNone)
        {
            // If trimming left no gaps inside the body, the links are refreshed now. Otherwise
            // Update steps the tail until the gaps close.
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
            if (checkTailFinish() == false)
            {
                m_isStartTail = true;
            }
            else
            {
                m_isStartTail = false;
                // With no cleared segment at the tail and the body already in line, the cleared
                // range is removed outright.
                changeToNoneType(ids[1], ids.Count - 1);
            }
        }
        PlayGameUI.Instance.updateScroe(tAddScore);
        PlayGameUI.Instance.creatAddScoreObj(tAddScore, tCenterPos);
    }
    /// <summary>
    /// Called by EliminateMng when the bomb timer fires. Only the first e_L2048 segment explodes
    /// per call. It becomes a gap and is removed at once if it is the tail; otherwise tail closing
    /// starts.
    /// </summary>
    void specialBodyBomb()
    {
        for(int i = 0; i < m_snakeValueList.Count; i++)
        {
            if(m_snakeValueList[i] == GameDeclare.EGridType.e_L2048)
            {
                m_snakeSegMList[i].creatBomb(m_bombPrefab);
                m_snakeSegMList[i].setSnakeValue(GameDeclare.EGridType.e_BodyNone, GameDeclare.ECtrlDir.e_none);
                m_snakeValueList[i] = GameDeclare.EGridType.e_BodyNone;
                AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_2048);
                if (i == m_snakeSegMList.Count - 1)
                {
                    changeToNoneType(i, 1);
                }
                else
                {
                    if (checkTailFinish() == false)
                    {
                        m_isStartTail = true;
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// True when every body segment from m_bodyStartIndex reports checkIsAllRight. An empty snake
    /// logs an error and returns false.
    /// </summary>
    bool checkTailFinish()
    {
        if(m_snakeSegMList.Count < 1)
        {
            Debug.LogError("m_snakeList is null");
            return false;
        }
        for(int i = AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex; i < m_snakeSegMList.Count; i++)
        {
            if(!m_snakeSegMList[i].checkIsAllRight())
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// One tail step, called by Update every tail interval. At the first body segment that reports
    /// checkIsTailFunc, each segment from it to the second-to-last moves forward. Then that index's
    /// value and the last segment are removed, which keeps the two lists the same length.
    /// </summary>
    void startTail()
    {
        if(m_snakeSegMList.Count < 1)
        {
            Debug.LogError("m_snakeList is null");
            return;
        }
        for (int i = AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex; i < m_snakeSegMList.Count; i++)
        {
            if(m_snakeSegMList[i].checkIsTailFunc())
            {
                for (int j = i; j < (m_snakeSegMList.Count - 1); j++)
                {
                    m_snakeSegMList[j].moveForwardFunc();
                }
                m_snakeValueList.RemoveAt(i);
                changeSegMOnly(m_snakeSegMList.Count - 1, 1);
                return;
            }
        }
    }
    void elmFinishFunc()
    {
        checkEliminate();
    }
    /// <summary>
    /// Turns a range of segments into gaps (e_BodyNone) without removing them, so the body keeps
    /// its length until the tail closes up.
    /// </summary>
    void cleanToBodyNonoType(int startIndex, int count)
    {
        for(int i = 0; i < count; i++)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(GameDeclare.EGridType.e_BodyNone, GameDeclare.ECtrlDir.e_none);
            m_snakeValueList[startIndex + i] = GameDeclare.EGridType.e_BodyNone;
            PlayGameUI.Instance.creatEParticle(3f, m_snakeSegMList[startIndex + i].getCurrentGrid().gameObject.transform.position);
        }
        AudioMng.Instance.playClipOnceEffect(GameDeclare.EAudioClip.e_combo1);
    }
    /// <summary>
    /// Clears the grids and removes the range from both lists.
    /// </summary>
    void changeToNoneType(int startIndex, int count)
    {
        for (int i = 0; i < count; i++)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(GameDeclare.EGridType.e_None, GameDeclare.ECtrlDir.e_none);
        }
        m_snakeSegMList.RemoveRange(startIndex,count);
        m_snakeValueList.RemoveRange(startIndex, count);
    }
    /// <summary>
    /// Removes segments only; callers remove the matching value themselves.
    /// </summary>
    void changeSegMOnly(int startIndex, int count)
    {
        for (int i = 0; i < count; i++)
        {
            m_snakeSegMList[startIndex + i].setSnakeValue(GameDeclare.EGridType.e_None, GameDeclare.ECtrlDir.e_none);
        }
        m_snakeSegMList.RemoveRange(startIndex, count);
    }
    /// <summary>
    /// Finds every run of three or more equal consecutive values, the head included, and registers
    /// each with EliminateMng before starting its timer. For [Head, L2, L2, L2, L4], indices 1 to 3
    /// are registered when index 4 breaks the run.
    /// </summary>
    void checkEliminate()
    {       
        EliminateMng.Instance.cleanElmObjList();
        GameDeclare.EGridType tCheckType = GameDeclare.EGridType.e_None;
        List<int> tRecordList = new List<int>();
        for(int i = 0; i < m_snakeValueList.Count; i++)
        {
            GameDeclare.EGridType tTempType = m_snakeValueList[i];
            if (tTempType != tCheckType)
            {
                if (tRecordList.Count >= 3)
                {
                    // A copy is passed because tRecordList is cleared and reused for the next run.
                    EliminateMng.Instance.creatEliminateObj(tCheckType, new List<int>(tRecordList));                    
                }
                if(tRecordList.Count > 0)
                {
                    tRecordList.Clear();
                }
                tRecordList.Add(i);
                tCheckType = tTempType;
            }
            else
            {
                tRecordList.Add(i);
            }
            // The final run has nothing after it to break it, so it is checked here.
            if (i == m_snakeValueList.Count - 1)
            {
                if (tRecordList.Count >= 3)
                {
                    EliminateMng.Instance.creatEliminateObj(m_snakeValueList[i], new List<int>(tRecordList));                  
                }
            }
        }
        EliminateMng.Instance.startElmTimer();
    }
    void setSegMEliEffect(List<int> elimList)
    {
        foreach(int itor in elimList)
        {

        }
    }
    SnakeSegment creatSegment(GameGrid grid,GameDeclare.EGridType type)
    {
        SnakeSegment tSegment = new SnakeSegment();
        tSegment.initSnakeSegM(grid, type);
        return tSegment;
    }
    /// <summary>
    /// Builds the starting snake: four segments in a row ending at the map centre, facing e_right,
    /// with values Head, L4, L2, L1 from the head back.
    /// </summary>
    void testSnake()
    {
        List<GameGrid> tGridList = new List<GameGrid>();
        List<GameDeclare.EGridType> tValueList = new List<GameDeclare.EGridType>();
        int centerX = GameMap.Instance.att_wc / 2;
        int centerY = GameMap.Instance.att_hc / 2;
        tGridList.Add(GameMap.Instance.getGridByIndexPos(centerX, centerY));
        tGridList.Add(GameMap.Instance.getGridByIndexPos(centerX - 1, centerY));
        tGridList.Add(GameMap.Instance.getGridByIndexPos(centerX - 2, centerY));
        tGridList.Add(GameMap.Instance.getGridByIndexPos(centerX - 3, centerY));
        tValueList.Add(GameDeclare.EGridType.e_Head);
        tValueList.Add(GameDeclare.EGridType.e_L4);
        tValueList.Add(GameDeclare.EGridType.e_L2);
        tValueList.Add(GameDeclare.EGridType.e_L1);
        initSnakeSegM(tGridList, tValueList);
    }
    /// <summary>
    /// Both lists must be the same length, and there must be at least two entries, because the head
    /// is linked to index 1.
    /// </summary>
    void initSnakeSegM(List<GameGrid> gridList, List<GameDeclare.EGridType> valueList)
    {
        if (gridList.Count != valueList.Count)
        {
            Debug.LogError("------");
            return;
        }
        for (int i = 0; i < gridList.Count; i++)
        {
            SnakeSegment tSegment = creatSegment(gridList[i], valueList[i]);
            m_snakeSegMList.Add(tSegment);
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
    void Start()
    {
    }
    /// <summary>
    /// Must be called before play. It reads the timings, builds the snake, and takes over the input
    /// and elimination callbacks. tailTime is a fraction of the move interval; for example, 0.5 × 1
    /// s gives 0.5 s.
    /// </summary>
    public void initSnake()
    {
        moveTime = AllCfgGen.Instance.m_snakeCfg.m_moveIntervalSec;
        tailTime = AllCfgGen.Instance.m_snakeCfg.m_tailMoveSecPercent * moveTime;
        invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
        m_isEatSelf = false;
        testSnake();
        PlayerCtrl.Instance.m_onMoveFunc = changeDir;
        PlayerCtrl.Instance.m_onTouchFunc = changeItemValueFormHeadToEnd;
        EliminateMng.Instance.m_onEliminate = eliminateFunc;
        EliminateMng.Instance.m_onFinishElm = elmFinishFunc;
        EliminateMng.Instance.m_on2048Bomb = specialBodyBomb;
    }
    public bool getIsEatSelf()
    {
        return m_isEatSelf;
    }
    void Awake()
    {
        if(Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;  
    }

    /// <summary>
    /// Nothing runs once the game is over, including the timers.
    /// </summary>
    void Update()
    {
        if(GameGlobal.GetCurrentGameState() == GameDeclare.EGameState.e_gameOver)
        {
            return;
        }
        // The number keys and Space only show the combo banner; they don't change game state.
        if(Input.GetKeyDown(KeyCode.Space))
        {
            PlayGameUI.Instance.showCool(5);
        }
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            PlayGameUI.Instance.showCool(4);
        }
        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            PlayGameUI.Instance.showCool(2);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            PlayGameUI.Instance.showCool(3);
        }
        // While gaps are closing, the tail moves one step per interval. Once the body is in line,
        // runs are checked again through elmFinishFunc.
        if (m_isStartTail)
        {
            if (tailTime > 0)
            {
                tailTime -= Time.deltaTime;
            }
            else
            {
                if (checkTailFinish() == true)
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
        // When the countdown reaches zero or below, the snake moves and the timer resets to the
        // full interval; any overshoot is dropped.
        if (m_canMove == true)
        {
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
        // When invincibility ends, the splash is stopped on every segment's grid and the main game
        // music returns.
        if(m_isInvincible == true)
        {
            if (invincibleTime > 0)
            {
                invincibleTime -= Time.deltaTime;
            }
            else
            {
                foreach(SnakeSegment itor in m_snakeSegMList)
                {
                    itor.getCurrentGrid().stopSplash();
                }
                m_isInvincible = false;
                invincibleTime = AllCfgGen.Instance.m_snakeCfg.m_invincibleTime;
                AudioMng.Instance.playClipLoopMain(GameDeclare.EAudioClip.e_ig_playGame);
            }

        }
    }
}
