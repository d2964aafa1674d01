/*
 * Runs one match: it starts the elimination effect on its segments and waits the configured time.
 * It then ends the effects, reports itself through the callback and destroys its own object.
 * matchImmediately zeroes the wait, so all of this happens on the next frame while the game is not
 * over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchObj : MonoBehaviour
{
	private List<SnakeSegmentII> m_segMList = new List<SnakeSegmentII>();

	private float m_matchTime;

	private bool m_isStartMatch;

	private Action<MatchObj> m_onMatchAct;

	private float m_tempMatchTimer;

	public void initMatch(List<SnakeSegmentII> ids, Action<MatchObj> action)
	{
		if (action != null)
		{
			m_onMatchAct = action;
		}
		m_tempMatchTimer = m_matchTime = AllCfgGen.Instance.m_eliminateCfg.m_eWaitTime;
		m_isStartMatch = true;
		m_segMList = ids;
		startMatchEffect();
	}

	public GameDeclare.EGridType getMatchValue()
	{
		return m_segMList[0].getSegMType();
	}

	public void matchImmediately()
	{
		m_tempMatchTimer = 0f;
	}

	/// <summary>
	/// With an empty list, the object logs an error and is neither reported nor destroyed.
	/// </summary>
	private void matchFunc()
	{
		if (m_segMList.Count < 1)
		{
			Debug.LogError("match count < 1");
			return;
		}
		foreach (SnakeSegmentII segM in m_segMList)
		{
			segM.endXiaoChuEffect();
		}
		if (m_onMatchAct != null)
		{
			m_onMatchAct(this);
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public List<SnakeSegmentII> getSegMList()
	{
		return m_segMList;
	}

	/// <summary>
	/// Each segment's effect is ended and then started again, so segments already in the old list
	/// restart in step with the new ones.
	/// </summary>
	public void updateSegMList(List<SnakeSegmentII> newList)
	{
		m_segMList = newList;
		foreach (SnakeSegmentII segM in m_segMList)
		{
			segM.endXiaoChuEffect();
		}
		foreach (SnakeSegmentII segM in m_segMList)
		{
			segM.startXiaoChuEffect();
		}
	}

	private void startMatchEffect()
	{
		foreach (SnakeSegmentII segM in m_segMList)
		{
			segM.startXiaoChuEffect();
		}
	}

	private void Update()
	{
		if (GameGlobal.GetCurrentGameState() == GameDeclare.EGameState.e_gameOver)
		{
			return;
		}
		if (m_isStartMatch)
		{
			if (m_tempMatchTimer > 0f)
			{
				m_tempMatchTimer -= Time.deltaTime;
				return;
			}
			matchFunc();
			m_isStartMatch = false;
		}
	}
}
