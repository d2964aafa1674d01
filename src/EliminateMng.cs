/*
 * Runs timed match eliminations: creatEliminateObj queues id groups and startElmTimer arms a
 * countdown; when it expires Update hands each group to m_onEliminate, clears the queue and calls
 * m_onFinishElm. Each firing raises a chain count that a following chain window keeps alive and
 * that drops to zero when the window runs out. start2048BombTimer runs a separate countdown to
 * m_on2048Bomb. All waits come from AllCfgGen's elimination config, and every timer freezes while
 * the game state is game over.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDeclare;

/// <summary>
/// 消除管理
/// </summary>
public class EliminateMng : MonoBehaviour
{
    /// <summary>
    /// 相同的之间消除回调
    /// 这些id进行消除
    /// </summary>
    /// <param name="ids"></param>
    public delegate void DelEliminate(List<int> ids);

    /// <summary>
    /// 完成消除回调函数
    /// </summary>
    public delegate void DelFinishElm();

    /// <summary>
    /// 2048消除回调
    /// </summary>
    public delegate void Del2048Bomb();

    /// <summary>
    /// Called directly, once per queued group, so it must be assigned before an elimination fires.
    /// </summary>
    public DelEliminate m_onEliminate;
    public DelFinishElm m_onFinishElm; //完成消除的回调
	public Del2048Bomb m_on2048Bomb; //2048消除的回调

	private bool m_isStartE = false; //开始消除了
	private bool m_isCETime = false; //在连消的时间
    private bool m_is2048BombTime = false; //马上到了消除2048的时间

    private List<EliminateObj> m_eliminateList = new List<EliminateObj>();
    private int m_currentCECount = 0; //当前的连锁次数
    private float m_tempTimer;

    /// <summary>
    /// 等待消除回调计时
    /// </summary>
	private float m_tempCETimer;

    /// <summary>
    /// 等待消除2048回调计时
    /// </summary>
    private float m_temp2048BombTimer;

    /// <summary>
    /// Rejects lists shorter than the configured minimum (3 by default), then resets timers not
    /// already running and queues the group; the list itself is kept, not copied, so later changes
    /// by the caller or by updateElmList are shared.
    /// </summary>
    public void creatEliminateObj(EGridType value, List<int> ids)
    {
        //二级校验
        if (ids.Count < AllCfgGen.Instance.m_eliminateCfg.m_eliminateCount)
        {
            Debug.LogError("ids.count is less than it should be");
            return;
        }

        initTimer();

        //连消重置倒计时
        if (m_currentCECount > 0)
        {
			//结束上一次连消，重置连消计时
            m_isCETime = false;
            // During a chain this closes the window and refills it, so the count survives until
            // the next firing; e.g. with waits 3 and 5, a group queued 2 s after a firing, then
            // armed, fires 3 s later as chain 2.
            m_tempCETimer = AllCfgGen.Instance.m_eliminateCfg.m_ceWaitTime;
        }

        //创建
        EliminateObj tempObj = new EliminateObj();
		tempObj.m_idList = ids;
		tempObj.m_value = value;
		m_eliminateList.Add(tempObj);
    }

	public void start2048BombTimer()
	{
        //重置计时等待
        m_temp2048BombTimer = AllCfgGen.Instance.m_eliminateCfg.m_2048BombTime;
        m_is2048BombTime = true;
	}

    public void cleanElmObjList()
    {
        if (m_eliminateList.Count > 0)
        {
			m_eliminateList.Clear();
        }
    }

	public void elimStop()
	{
		m_isStartE = false;
        m_is2048BombTime = false;

        m_isCETime = false;

        m_temp2048BombTimer = AllCfgGen.Instance.m_eliminateCfg.m_2048BombTime;
	    // The flags are cleared first so initTimer's early returns don't skip either reset; the
	    // queue and the chain count are left as they are.
	    initTimer();
	}

    /// <summary>
    /// 开始消除
    /// </summary>
    public void startElmTimer()
    {
        if (m_eliminateList.Count < 1)
        {
            return;
        }

        // Arms only when idle, so repeated calls neither restart nor lengthen a running countdown.
        if (m_isStartE == false)
        {
            m_tempTimer = AllCfgGen.Instance.m_eliminateCfg.m_eWaitTime;
            m_isStartE = true;
        }
    }

    private void updateElmList()
    {
        if (m_eliminateList.Count > 0)
        {
            for (int i = 0; i < m_eliminateList.Count; i++)
            {
                for (int j = 0; j < m_eliminateList[i].m_idList.Count; j++)
                {
                    m_eliminateList[i].m_idList[j]++;
                }
            }
        }
    }


    /// <summary>
    /// 检查是否与前面的重复
    /// </summary>
    /// <param name="value"></param>
    /// <param name="ids"></param>
    private bool checkIsSame(EGridType value,List<int> ids)
    {
        // A match needs the same first id and value; a match of different length takes the new
        // list and scanning continues, so true means an equal-length match was found.
        bool isSame = false;

        for (int i = 0; i < m_eliminateList.Count; i++)
        {
            //全部符合
            if (m_eliminateList[i].m_idList[0] == ids[0] && value == m_eliminateList[i].m_value)
            {
                //count不是一样的话就扩大
                if (m_eliminateList[i].m_idList.Count != ids.Count)
                {
                    m_eliminateList[i].m_idList = ids;
                    continue;
                }

                return true;
            }
        }

        return isSame;
    }

    /// <summary>
    /// 瞬间消除
    /// </summary>
    public void eliminateImmediately()
    {
        // Works only once the countdown is armed; a later startElmTimer call while idle overwrites
        // it with the full wait.
        m_tempTimer = 0;
    }

    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// 获取当前连锁次数
    /// </summary>
    public int getCECount()
    {
        return m_currentCECount;
    }

    /// <summary>
    /// 获取已开始消除了嘛
    /// </summary>
    /// <returns></returns>
    public bool getIsStartE()
    {
        return m_isStartE;
    }

    public static EliminateMng Instance = null;

    /// <summary>
    /// 初始化计时器
    /// </summary>
    private void initTimer()
    {
        // Each timer is reset only when its phase isn't running, so queuing more groups never
        // extends a live countdown.
        if (m_isStartE == true)
        {
            return;
        }
        m_tempTimer = AllCfgGen.Instance.m_eliminateCfg.m_eWaitTime;

        if (m_isCETime == true)
        {
            return;
        }
        m_tempCETimer = AllCfgGen.Instance.m_eliminateCfg.m_ceWaitTime;
    }

    void Update()
    {
        if (GameGlobal.GetCurrentGameState() == EGameState.e_gameOver)
        {
            return;
        }

		if (m_is2048BombTime == true)
		{
			// With no handler set the flag stays on, so the call happens on the first frame after
			// one is assigned.
			if (m_temp2048BombTimer > 0.0f)
			{
				m_temp2048BombTimer -= Time.deltaTime;
			}
			else if (m_on2048Bomb != null)
			{
				m_on2048Bomb ();
                m_is2048BombTime = false;
			}
		}

        if (m_isStartE == true)
        {
            if (m_eliminateList.Count < 1)
            {
                m_isStartE = false;
                return;
            }

            if (m_tempTimer > 0.0f)
            {
                m_tempTimer -= Time.deltaTime;
            }
            else
            {
                // Counted before the callbacks, so handlers reading getCECount see this firing
                // included, 1 on a fresh chain.
                m_currentCECount++;

                //回调消除
                for (int i = 0; i < m_eliminateList.Count;i++)
                {
                    if (i > m_eliminateList.Count - 1)
                    {
                        Debug.LogError("over list length : [" + i +
                                "], list leng [" + m_eliminateList.Count + "]");
                        break;
                    }

                    m_onEliminate(m_eliminateList[i].m_idList);
                }

                m_eliminateList.Clear();

                //开启连消等待
                m_isCETime = true;
                m_isStartE = false;


                if (m_onFinishElm != null)
                {
                    m_isStartE = false;
                    m_onFinishElm();
                }
            }
        }

        //连消等待
        if (m_isCETime == true)
        {
            if (m_tempCETimer > 0.0f)
            {
                m_tempCETimer -= Time.deltaTime;
            }
            else
            {
                //清空连消
                m_currentCECount = 0;
                m_isCETime = false;
            }
        }
    }
}
