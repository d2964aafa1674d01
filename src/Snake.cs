/*
 * Moves a grid-based snake one cell per timed step, eats numbered block items, and merges runs of
 * three or more equal segment values. Two parallel lists hold the state: m_snakeList holds the
 * occupied cells with the head at index 0, and m_snakeValueList holds the type shown on each.
 * refreshSnake copies values onto cells by index. Update calls moveFunc once the first direction
 * input enables movement. moveFunc either kills the snake, grows after eating and calls
 * checkEliminate, or shifts and trims the tail. EliminateMng later calls eliminateFunc to collapse
 * each run and elmFinishFunc to rescan, so merges can chain.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 蛇的控制逻辑
/// </summary>
public class Snake : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance in Awake; later instances leave it unchanged.
    /// </summary>
    public static Snake Instance = null;
    /// <summary>
    /// 身体改变表现
    /// </summary>
    public DlgOnBodyMove m_onBodyMove;
    /// <summary>
    /// 是否可以移动
    /// </summary>
    private bool m_canMove = false;
    /// <summary>
    /// 是否是第一次启动
    /// </summary>
    private bool m_isFirstStart = false;
    /// <summary>
    /// 无敌模式
    /// </summary>
    private bool m_isInvincible = false;
    /// <summary>
    /// 当前所占用的格子
    /// </summary>
    private List<GameGrid> m_snakeList = new List<GameGrid>();
    /// <summary>
    /// 当前所占有的格子数值
    /// </summary>
    private List<GameDeclare.EGridType> m_snakeValueList = new List<GameDeclare.EGridType>();
    /// <summary>
    /// 方向
    /// </summary>
    private GameDeclare.ECtrlDir m_dir = GameDeclare.ECtrlDir.e_right;
    /// <summary>
    /// The direction of the last step taken, which a turn may not reverse.
    /// </summary>
    private GameDeclare.ECtrlDir m_moveDir = GameDeclare.ECtrlDir.e_right;
    /// <summary>
    /// 之前蛇头表现
    /// </summary>
    private List<GameGrid> m_snakeBeforeGridList = new List<GameGrid>();

    /// <summary>
    /// Seconds left before the next step; the first step waits this 1 second, and later steps wait
    /// m_moveIntervalSec from the config.
    /// </summary>
    private float moveTime = 1f;
    private void Start()
    {
        // Puts the head at the map centre and takes one step at once, so the snake starts one cell
        // further in the initial m_dir with its look-ahead cells marked.
        testSnake();
        // Move input is routed to changeDir, and touch input to the end-to-head value rotation.
        PlayerCtrl.Instance.m_onMoveFunc = changeDir;
        PlayerCtrl.Instance.m_onTouchFunc = changeItemValueFormEndToHead;
        // Each recorded run is collapsed by eliminateFunc, and when the manager finishes,
        // elmFinishFunc rescans for new runs.
        EliminateMng.Instance.m_onEliminate = eliminateFunc;
        EliminateMng.Instance.m_onFinishElm = elmFinishFunc;
    }

    /// <summary>
    /// 改变方向
    /// </summary>
    /// <param name="dir"></param>
    public void changeDir(GameDeclare.ECtrlDir dir)
    {
        // e_none input is ignored and does not start the game.
        if (dir == GameDeclare.ECtrlDir.e_none) return;

        // Any real direction enables movement, even one that the reverse check below rejects.
        startGame();

        // Turning straight back from the last step is ignored, and the current direction is kept.
        switch (dir)
        {
            case GameDeclare.ECtrlDir.e_up:
                if (m_moveDir == GameDeclare.ECtrlDir.e_down)
                    return;
                break;
            case GameDeclare.ECtrlDir.e_down:
                if (m_moveDir == GameDeclare.ECtrlDir.e_up)
                    return;
                break;
            case GameDeclare.ECtrlDir.e_left:
                if (m_moveDir == GameDeclare.ECtrlDir.e_right)
                    return;
                break;
            case GameDeclare.ECtrlDir.e_right:
                if (m_moveDir == GameDeclare.ECtrlDir.e_left)
                    return;
                break;
        }

        // The check uses m_moveDir, not m_dir. Moving right, pressing up and then left before the
        // next step is blocked at left, because the last step was still right, so two quick turns
        // cannot fold back into the body.
        m_dir = dir;
    }

    /// <summary>
    /// 灵活模式
    /// </summary>
    public void changeItemValueFormEndToHead()
    {
        // With only the head there is no body value to rotate.
        if (m_snakeValueList.Count < 2) return;
        // Finishes any pending elimination before the values shift, since runs were recorded by
        // index.
        if (EliminateMng.Instance.getIsStartE())
        {
            EliminateMng.Instance.eliminateImmediately();
        }

        // Moves the tail value to the first body slot: with m_bodyStartIndex 1, [Head, A, B, C]
        // becomes [Head, C, A, B]. The cells stay where they are, and refreshSnake repaints them.
        var value = m_snakeValueList[m_snakeValueList.Count - 1];
        m_snakeValueList.Insert(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex, value);
        m_snakeValueList.RemoveAt(m_snakeValueList.Count - 1);
        refreshSnake();
    }
    /// <summary>
    /// 灵活模式
    /// </summary>
    public void changeItemValueFormHeadToEnd()
    {
        if (m_snakeValueList.Count < 2) return;
        if (EliminateMng.Instance.getIsStartE())
        {
            EliminateMng.Instance.eliminateImmediately();
        }

        // Reverse rotation, where inserting at Count appends: with m_bodyStartIndex 1, [Head, A,
        // B, C] becomes [Head, B, C, A].
        var value = m_snakeValueList[AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex];
        m_snakeValueList.Insert(m_snakeValueList.Count, value);
        m_snakeValueList.RemoveAt(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex);
        refreshSnake();
    }

    /// <summary>
    /// 设置无敌
    /// </summary>
    /// <param name="isInvincible"></param>
    public void setIsInvincible(bool isInvincible)
    {
        m_isInvincible = isInvincible;
    }

    /// <summary>
    /// 是否无敌
    /// </summary>
    /// <returns></returns>
    public bool getIsInvincible()
    {
        return m_isInvincible;
    }

    /// <summary>
    /// 移动一格
    /// </summary>
    private void moveFunc()
    {
        // Neighbour of the head in the current direction. The ECtrlDir value is cast straight to
        // EGridRound, so the two enums must share values. Null means the map edge.
        var moveGrid = m_snakeList[0].getRoundGrid((GameDeclare.EGridRound)m_dir);

        if (moveGrid != null)
        {
            // Only empty, item and look-ahead cells can be entered; any other type, such as a body
            // cell, kills the snake.
            if (moveGrid.getGridType() != GameDeclare.EGridType.e_UseToItem &&
            moveGrid.getGridType() != GameDeclare.EGridType.e_None &&
            moveGrid.getGridType() != GameDeclare.EGridType.e_BeforeHead)
            {
                snakeDieFunc();
                return;
            }
            // The new head cell is prepended, so the cell list is one longer than the value list
            // until the tail is trimmed or an eaten value fills the gap.
            m_snakeList.Insert(0, moveGrid);
            // Only a completed step updates m_moveDir, which changeDir checks reversals against.
            m_moveDir = m_dir;
            if (moveGrid.getGridType() == GameDeclare.EGridType.e_UseToItem)
            {
                bool isSuc = getItemFunc(moveGrid);
                // When eating fails, the snake has already died, so nothing is repainted or
                // marked.
                if (!isSuc)
                {
                    // beEat
                    return;
                }
                // Eating inserts one value per block, so the snake grows instead of trimming its
                // tail; the new order is then scanned for runs.
                refreshSnake();
                checkEliminate();
            }
            else
            {
                // Repaints while the old tail cell has no value, so that cell keeps its old look
                // until cleanGridFormSnake sets it to e_None and drops it.
                refreshSnake();
                cleanGridFormSnake(1);
            }


            // Notifies any listener after each successful step.
            if (m_onBodyMove != null)
            {
                m_onBodyMove();
            }
        }
        else
        {
            // Stepping off the map edge kills the snake.
            snakeDieFunc();
            return;
        }

        // Look-ahead marks are rebuilt from the new head on every step.
        updateBeforeHeadList(m_snakeList[0]);

    }

    /// <summary>
    /// 更新之前蛇头的位置
    /// </summary>
    /// <param name="grid"></param>
    private void updateBeforeHeadList(GameGrid grid)
    {
        // Old marks are reset only where the cell is still e_BeforeHead, so cells since taken by
        // the snake keep their type.
        if (m_snakeBeforeGridList.Count > 0)
        {
            foreach (GameGrid g in m_snakeBeforeGridList)
            {
                if (g.getGridType() == GameDeclare.EGridType.e_BeforeHead)
                {
                    g.setGridType(GameDeclare.EGridType.e_None, GameDeclare.ECtrlDir.e_none);
                }
            }
            m_snakeBeforeGridList.Clear();
        }

        var tempGrid = grid.getRoundGrid((GameDeclare.EGridRound)m_dir);

        // Marks the empty cells among up to m_beforeHeadCount cells ahead, stopping at the map edge
        // or an item cell.
        if (tempGrid != null && tempGrid.getGridType() != GameDeclare.EGridType.e_UseToItem)
        {
            for (int i = 0; i < AllCfgGen.Instance.m_snakeCfg.m_beforeHeadCount; i++)
            {
                // Non-empty cells are skipped but do not end the scan. With m_beforeHeadCount 3
                // and cells ahead None, Body, None, both None cells are marked.
                if (tempGrid.getGridType() == GameDeclare.EGridType.e_None)
                {
                    m_snakeBeforeGridList.Add(tempGrid);
                    tempGrid.setGridType(GameDeclare.EGridType.e_BeforeHead, GameDeclare.ECtrlDir.e_none);
                }
                var nextGrid = tempGrid.getRoundGrid((GameDeclare.EGridRound)m_dir);
                if (nextGrid == null || nextGrid.getGridType() == GameDeclare.EGridType.e_UseToItem)
                {
                    break;
                }
                else
                {
                    tempGrid = nextGrid;
                }
            }
        }
    }

    /// <summary>
    /// 蛇死亡
    /// </summary>
    private void snakeDieFunc()
    {
        // Stops Update from stepping; a later direction input sets m_canMove again through
        // startGame.
        m_canMove = false;

        UIManager.Instance.openGameOverUI();
    }

    /// <summary>
    /// 碰到道具
    /// </summary>
    /// <param name="grid"></param>
    private bool getItemFunc(GameGrid grid)
    {
        // Each Block item's grade is read as an EGridType, and items that are not Block are left
        // in place.
        var itemList = grid.getItemList();
        // 道具数据处理
        for (int i = 0; i < itemList.Count; i++)
        {

            if (itemList[i] is Block)
            {
                var type = (GameDeclare.EGridType)itemList[i].GetComponent<Block>().getBlockGrade();

                // The first failing block kills the snake and ends the loop; blocks eaten before
                // it stay in the value list.
                if (!checkWhenEat(type))
                {
                    // beEat
                    snakeDieFunc();
                    return false;
                }

                // Eaten values go just behind the head, pushing older body values toward the tail.
                m_snakeValueList.Insert(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex, type);
                Destroy(itemList[i].gameObject);
            }
        }

        return true;
    }

    /// <summary>
    /// 吃东西时
    /// </summary>
    /// <param name="type"></param>
    private bool checkWhenEat(GameDeclare.EGridType type)
    {
        // 如果无敌模式
        if (m_isInvincible)
        {
            return true;
        }

        // Eating is allowed when the first body value is at least the eaten type, compared by enum
        // value. A first body of e_L4 can eat e_L4 but nothing ranked above it. With no body yet,
        // anything can be eaten.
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
    /// 更新蛇的紫表现
    /// </summary>
    private void refreshSnake()
    {
        // Writes value i onto cell i, passing m_dir to every cell; cells beyond the value list are
        // left as they were.
        for (int i = 0; i < m_snakeValueList.Count; i++)
        {
            m_snakeList[i].setGridType(m_snakeValueList[i], m_dir);
        }
    }

    /// <summary>
    /// 向蛇内插入方块道具
    /// </summary>
    /// <param name="value"></param>
    private void eatFunc(GameDeclare.EGridType value)
    {
        m_snakeValueList.Insert(AllCfgGen.Instance.m_snakeCfg.m_bodyStartIndex, value);
    }

    /// <summary>
    /// 检查是否有至少三个相同可以消除的格子
    /// </summary>
    private void checkEliminate()
    {
        // Clears runs recorded by an earlier scan.
        EliminateMng.Instance.cleanElmObjList();
        // Run-length scan over all values, head included: for [Head, L2, L2, L2, L4], the run at
        // indices 1 to 3 is recorded when L4 breaks it.
        GameDeclare.EGridType prevType = GameDeclare.EGridType.e_None;
        List<int> sameValueIdList = new List<int>();
        for (int i = 0; i < m_snakeValueList.Count; i++)
        {
            var currentType = m_snakeValueList[i];
            if (currentType != prevType)
            {
                if (sameValueIdList.Count >= 3)
                {
                    EliminateMng.Instance.creatEliminateObj(prevType, new List<int>(sameValueIdList));
                }
                if (sameValueIdList.Count > 0)
                {
                    sameValueIdList.Clear();
                }
                sameValueIdList.Add(i);
                prevType = currentType;
            }
            else
            {
                sameValueIdList.Add(i);
            }

            // A run that reaches the tail has no breaking value after it, so it is flushed here.
            if (i == m_snakeValueList.Count - 1)
            {
                if (sameValueIdList.Count >= 3)
                {
                    EliminateMng.Instance.creatEliminateObj(m_snakeValueList[i], new List<int>(sameValueIdList));
                }
            }

        }
        // Starts the manager's timer even when no run was found.
        EliminateMng.Instance.startElmTimer();
    }

    /// <summary>
    /// 消除蛇
    /// </summary>
    /// <param name="ids"></param>
    private void eliminateFunc(List<int> ids)
    {
        // Runs shorter than three are rejected; ids are used as a contiguous range starting at
        // ids[0].
        if (ids.Count < 3)
        {
            Debug.LogError("ids.Count < 3");
            return;
        }
        int targetCPValue = 0;
        var tempType = m_snakeValueList[ids[0]];
        // Doubles the merged type by shifting its integer value left one bit, capped at e_L2048.
        tempType = (GameDeclare.EGridType)((int)tempType << 0x01);
        if (tempType > GameDeclare.EGridType.e_L2048)
            tempType = GameDeclare.EGridType.e_L2048;

        // Worked numbers, with v as the doubled value: five ids and m_eliminateCount 3 give v * (5
        // - 3) * 2 = 4v, while exactly three ids give v times getCECount().
        if (ids.Count > 3)
        {
            targetCPValue = (int)tempType * (ids.Count - AllCfgGen.Instance.m_eliminateCfg.m_eliminateCount) * 2;
        }
        else
        {
            targetCPValue = (int)tempType * (EliminateMng.Instance.getCECount());
        }
        // The run collapses into one value at its first index, so the list shrinks by ids.Count -
        // 1, and the same number of tail cells are released.
        m_snakeValueList.RemoveRange(ids[0], ids.Count);
        m_snakeValueList.Insert(ids[0], (GameDeclare.EGridType)targetCPValue);
        cleanGridFormSnake(ids.Count - 1);
        refreshSnake();
        // Passes the merged value to the score display.
        PlayGameUI.Instance.updateScroe(targetCPValue);
    }

    private void elmFinishFunc()
    {
        // Rescanning after each elimination lets merged values form new runs, so merges can chain.
        checkEliminate();
    }

    /// <summary>
    /// 清除多余的占用的格子
    /// </summary>
    /// <param name="count"></param>
    private void cleanGridFormSnake(int count)
    {
        // Removes count cells from the tail, resetting each one to e_None.
        for (int i = 0; i < count; i++)
        {
            m_snakeList[m_snakeList.Count - 1].setGridType(GameDeclare.EGridType.e_None, GameDeclare.ECtrlDir.e_none);
            m_snakeList.RemoveAt(m_snakeList.Count - 1);
        }
    }

    /// <summary>
    /// 是否开始移动
    /// </summary>
    private void startGame()
    {
        // Enables stepping in Update; calling it again has no further effect.
        if (!m_canMove)
        {
            m_canMove = true;
        }

        if (!m_isFirstStart)
        {
            m_isFirstStart = true;
        }
    }

    /// <summary>
    /// 测试
    /// </summary>
    private void testSnake()
    {
        // Integer division picks the centre cell, for example column 4 when the width is 9.
        int x = GameMap.Instance.att_wc / 2;
        int y = GameMap.Instance.att_hc / 2;
        m_snakeList.Add(GameMap.Instance.getGridByIndexPos(x, y));
        m_snakeValueList.Add(GameDeclare.EGridType.e_Head);
        // Takes one step immediately, which clears the starting cell and moves the head one cell
        // in m_dir.
        moveFunc();
    }
    private void Awake()
    {
        // A second instance logs an error and keeps the first as Instance, but still runs its own
        // Start and Update.
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    private void Update()
    {
        // Nothing moves until the first direction input; after that, a step is taken each time the
        // countdown runs out.
        if (m_canMove)
        {
            if (moveTime > 0f)
            {
                moveTime -= Time.deltaTime;
            }
            else
            {
                moveFunc();
                // Reloads the countdown from config after each step.
                moveTime = AllCfgGen.Instance.m_snakeCfg.m_moveIntervalSec;
            }
        }
    }

    /// <summary>
    /// Signature for m_onBodyMove listeners, which are called with no arguments after each
    /// successful step.
    /// </summary>
    public delegate void DlgOnBodyMove();
}
