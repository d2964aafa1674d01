/*
 * FixedTimer objects call a delegate periodically from the update phase chosen at creation, and
 * all of them are parented under one lazily created root object. GameTools maps screen pixels to
 * centre-origin UI coordinates.
 */
using UnityEngine;

public class FixedTimer : MonoBehaviour
{
	public enum ERunUpdatePlacement
	{
		e_update,
		e_fixedUpdate,
		e_lateUpdate
	}

	public delegate void dlgProcessFunc();

	protected static GameObject sm_rootGo = null;

	protected float m_cycle = 1f;

	protected float m_accum;

	protected dlgProcessFunc m_processFuncDlg;

	protected ERunUpdatePlacement m_runUpdatePlacement;

	public static FixedTimer CreateFixedTimer(float cycle, dlgProcessFunc func, ERunUpdatePlacement runPlacement, string objName)
	{
		if (sm_rootGo == null)
		{
			sm_rootGo = new GameObject("FixedTimerRootGameObject");
		}
		FixedTimer fixedTimer = new GameObject().AddComponent<FixedTimer>();
		fixedTimer.gameObject.transform.SetParent(sm_rootGo.transform);
		fixedTimer.name = objName + "[" + cycle.ToString() + "]";
		fixedTimer.m_cycle = cycle;
		fixedTimer.m_processFuncDlg = func;
		fixedTimer.m_runUpdatePlacement = runPlacement;
		return fixedTimer;
	}

	public float getCycle()
	{
		return m_cycle;
	}

	private void runTime()
	{
		// Unscaled time keeps timers running while Time.timeScale is 0. Resetting to 0 instead of
		// subtracting the cycle drops leftover time, so the delegate runs at most once per frame.
		// With a cycle of 1, an accumulated 1.03 fires once and restarts from 0.
		m_accum += Time.unscaledDeltaTime;
		if (m_accum >= m_cycle)
		{
			m_accum = 0f;
			m_processFuncDlg();
		}
	}

	protected virtual void Update()
	{
		if (m_runUpdatePlacement == ERunUpdatePlacement.e_update)
		{
			runTime();
		}
	}

	protected virtual void FixedUpdate()
	{
		if (m_runUpdatePlacement == ERunUpdatePlacement.e_fixedUpdate)
		{
			runTime();
		}
	}

	protected virtual void LateUpdate()
	{
		if (m_runUpdatePlacement == ERunUpdatePlacement.e_lateUpdate)
		{
			runTime();
		}
	}
}

public static class GameTools
{
	public static Vector2 PositionScreenSpaceToUguiSpace(Vector2 screenPoint, Vector2 uguiSize)
	{
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		// Example: on a 1080x1920 screen with uguiSize (1080,1920), point (1080,1920) maps to
		// (540,960), and the screen centre maps to (0,0).
		Vector2 centredPoint = new Vector2(screenPoint.x / screenWidth - 0.5f, screenPoint.y / screenHeight - 0.5f);
		return new Vector2(centredPoint.x * uguiSize.x, centredPoint.y * uguiSize.y);
	}
}
