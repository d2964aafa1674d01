/*
 * Tracks pending matches of snake segments and counts chained eliminations. Each new group becomes
 * a child MatchObj that counts down and then calls matchFunc. matchFunc raises the elimination
 * event, takes the object off the list and opens a combo window. When that window runs out, the
 * chain count returns to zero. A separate one-shot timer raises the 2048 bomb event, and both
 * timers freeze while the game is over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchMng : MonoBehaviour
{
	public delegate void DelEliminate(List<SnakeSegmentII> ids);

	public delegate void DelFinishElm();

	public delegate void Del2048Bomb();

	public GameObject m_matchEffectObj;

	public DelEliminate m_onEliminate;

	public DelFinishElm m_onFinishElm;

	public Del2048Bomb m_on2048Bomb;

	public static MatchMng Instance = null;

	private List<MatchObj> m_matchObjList = new List<MatchObj>();

	private float m_tempCETimer = 1f;

	private bool m_isCETime;

	private bool m_is2048BombTime;

	private float m_temp2048BombTimer = 1f;

	private int m_currentCECount;

	/// <summary>
	/// A group that fits a pending match only extends that match. Starting a new match during a
	/// chain stops the combo window and refills its time, so the chain cannot lapse while a match
	/// is pending.
	/// </summary>
	public void creatMatchObj(List<SnakeSegmentII> segMs)
	{
		if (!getIsSame(segMs))
		{
			GameObject matchGo = new GameObject("MatchObj");
			matchGo.transform.SetParent(transform);
			MatchObj obj = matchGo.AddComponent<MatchObj>();
			obj.initMatch(segMs, matchFunc);
			m_matchObjList.Add(obj);
			if (m_currentCECount > 0)
			{
				toggleCETimer(false);
			}
		}
	}

	public void cleanMatch()
	{
		m_isCETime = false;
		m_is2048BombTime = false;
		m_currentCECount = 0;
		for (int i = 0; i < m_matchObjList.Count; i++)
		{
			if (m_matchObjList[i] != null)
			{
				UnityEngine.Object.Destroy(m_matchObjList[i].gameObject);
			}
		}
		m_matchObjList.Clear();
	}

	public void start2048BombTimer()
	{
		m_temp2048BombTimer = AllCfgGen.Instance.m_eliminateCfg.m_2048BombTime;
		m_is2048BombTime = true;
	}

	public bool getIsMatching()
	{
		if (m_matchObjList == null || m_matchObjList.Count == 0)
		{
			return false;
		}
		return true;
	}

	public void matchImmediately()
	{
		if (m_matchObjList != null && m_matchObjList.Count != 0)
		{
			for (int i = 0; i < m_matchObjList.Count; i++)
			{
				m_matchObjList[i].matchImmediately();
			}
		}
	}

	public int getCECount()
	{
		return m_currentCECount;
	}

	private void toggleCETimer(bool state)
	{
		m_isCETime = state;
		m_tempCETimer = AllCfgGen.Instance.m_eliminateCfg.m_ceWaitTime;
	}

	/// <summary>
	/// segMs must not be empty, because its first segment gives the type that each pending match is
	/// compared against.
	/// </summary>
	private bool getIsSame(List<SnakeSegmentII> segMs)
	{
		if (m_matchObjList == null || m_matchObjList.Count == 0)
		{
			return false;
		}
		GameDeclare.EGridType segMType = segMs[0].getSegMType();
		foreach (MatchObj matchObj in m_matchObjList)
		{
			if (matchObj.getMatchValue() == segMType && checkIsSame(matchObj, segMs))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when every segment of the pending match appears in newList, and in that case
	/// the pending match takes over newList. Example: pending {A,B,C} and new {A,B,C,D} merge into
	/// four segments. New {A,B,D} does not merge, since C is missing.
	/// </summary>
	private bool checkIsSame(MatchObj existMatchObj, List<SnakeSegmentII> newList)
	{
		bool result = true;
		foreach (SnakeSegmentII segM in existMatchObj.getSegMList())
		{
			if (!newList.Contains(segM))
			{
				result = false;
				break;
			}
		}
		if (result)
		{
			existMatchObj.updateSegMList(newList);
		}
		return result;
	}

	/// <summary>
	/// The count rises before the event fires, so handlers that read getCECount see this
	/// elimination included.
	/// </summary>
	private void matchFunc(MatchObj obj)
	{
		m_currentCECount++;
		if (m_onEliminate != null)
		{
			m_onEliminate(obj.getSegMList());
		}
		if (m_matchObjList.Contains(obj))
		{
			m_matchObjList.Remove(obj);
		}
		toggleCETimer(true);
	}

	private void Update()
	{
		if (GameGlobal.GetCurrentGameState() == GameDeclare.EGameState.e_gameOver)
		{
			return;
		}
		if (m_isCETime)
		{
			if (m_tempCETimer > 0f)
			{
				m_tempCETimer -= Time.deltaTime;
			}
			else
			{
				m_currentCECount = 0;
				m_isCETime = false;
			}
		}
		if (!m_is2048BombTime)
		{
			return;
		}
		if (m_temp2048BombTimer > 0f)
		{
			m_temp2048BombTimer -= Time.deltaTime;
		}
		else if (m_on2048Bomb != null)
		{
			m_on2048Bomb();
			m_is2048BombTime = false;
		}
	}

	private void Awake()
	{
		if (Instance != null)
		{
			Debug.LogError("Instance != null");
		}
		else
		{
			Instance = this;
		}
	}
}
