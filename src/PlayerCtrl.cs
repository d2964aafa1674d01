/*
 * Turns touch input into swipes and taps. Each frame outside game over, only the touch with
 * fingerId 0 is followed, and its start position is kept on Began. On Ended or Canceled, the
 * distance from that start decides the outcome. A short move is a tap, sent through m_onTouchFunc.
 * A longer one is a swipe, whose direction GetDirFromVec chooses and m_onMoveFunc receives.
 * m_ctrlDir holds the last direction for getCtrlDir and returns to none on other phases.
 */
using UnityEngine;

public class PlayerCtrl : MonoBehaviour
{
	public delegate void DlgMoveFunc(GameDeclare.ECtrlDir dir);

	public delegate void DlgTouchFunc();

	public static PlayerCtrl Instance = null;

	private GameDeclare.ECtrlDir m_ctrlDir;

	private Vector3 m_oldMousePos = Vector3.zero;

	private Vector3 m_dragVec = Vector3.zero;

	/// <summary>
	/// Swipe threshold in screen pixels: a release that moved this far or less counts as a tap.
	/// </summary>
	public float m_distanceThreshold = 12f;

	public DlgMoveFunc m_onMoveFunc;

	public DlgTouchFunc m_onTouchFunc;

	public GameDeclare.ECtrlDir getCtrlDir()
	{
		return m_ctrlDir;
	}

	private void standardAloneInput()
	{
		if (Input.GetMouseButtonDown(0))
		{
			m_oldMousePos = Input.mousePosition;
		}
		if (Input.GetMouseButton(0))
		{
			m_dragVec = Input.mousePosition - m_oldMousePos;
			float magnitude = m_dragVec.magnitude;
			if (magnitude > m_distanceThreshold)
			{
				m_dragVec.Normalize();
				float cos45 = Mathf.Cos(Mathf.PI / 4f);
				float upDot = Vector3.Dot(m_dragVec, Vector3.up);
				if (upDot > cos45)
				{
					m_ctrlDir = GameDeclare.ECtrlDir.e_up;
				}
				float downDot = Vector3.Dot(m_dragVec, -Vector3.up);
				if (downDot > cos45)
				{
					m_ctrlDir = GameDeclare.ECtrlDir.e_down;
				}
				float leftDot = Vector3.Dot(m_dragVec, -Vector3.right);
				if (leftDot > cos45)
				{
					m_ctrlDir = GameDeclare.ECtrlDir.e_left;
				}
				float rightDot = Vector3.Dot(m_dragVec, Vector3.right);
				if (rightDot > cos45)
				{
					m_ctrlDir = GameDeclare.ECtrlDir.e_right;
				}
			}
			else
			{
				m_ctrlDir = GameDeclare.ECtrlDir.e_none;
			}
			if (m_onMoveFunc != null)
			{
				m_onMoveFunc(m_ctrlDir);
			}
		}
		else
		{
			if (!Input.GetMouseButtonUp(0))
			{
				return;
			}
			m_dragVec = Vector3.zero;
			m_ctrlDir = GameDeclare.ECtrlDir.e_none;
			if (m_onTouchFunc != null && (Input.mousePosition - m_oldMousePos).magnitude < m_distanceThreshold)
			{
				m_onTouchFunc();
			}
		}
	}

	private void mobileInput()
	{
		if (Input.touchCount < 0)
		{
			return;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.fingerId != 0)
			{
				continue;
			}
			// Moves do nothing, so a direction is decided only on release.
			if (touch.phase == TouchPhase.Moved)
			{
			}
			else if (touch.phase == TouchPhase.Began)
			{
				m_ctrlDir = GameDeclare.ECtrlDir.e_none;
				m_oldMousePos = touch.position;
			}
			else if (touch.phase == TouchPhase.Stationary)
			{
				m_ctrlDir = GameDeclare.ECtrlDir.e_none;
			}
			else
			{
				if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				{
					m_ctrlDir = GameDeclare.ECtrlDir.e_none;
					continue;
				}
				// Canceled touches are scored like ended ones. The length is taken before
				// normalising. Start (100,100) and end (100,130) give 30, more than 12, so the
				// unit vector (0,1) becomes e_up. An end at (105,104) gives about 6.4 and counts
				// as a tap.
				m_ctrlDir = GameDeclare.ECtrlDir.e_none;
				m_dragVec = new Vector3(touch.position.x, touch.position.y, 0f) - m_oldMousePos;
				float magnitude = m_dragVec.magnitude;
				m_dragVec.Normalize();
				if (magnitude <= m_distanceThreshold)
				{
					if (m_onTouchFunc != null)
					{
						m_onTouchFunc();
					}
				}
				else
				{
					m_ctrlDir = GetDirFromVec(m_dragVec);
					if (m_onMoveFunc != null)
					{
						m_onMoveFunc(m_ctrlDir);
					}
				}
				m_dragVec = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// vec should be unit length. An axis wins when its dot product exceeds cos 45° (about 0.707),
	/// meaning vec lies within 45° of that axis. For a unit vector, at most one axis can pass.
	/// </summary>
	public static GameDeclare.ECtrlDir GetDirFromVec(Vector3 vec)
	{
		GameDeclare.ECtrlDir result = GameDeclare.ECtrlDir.e_none;
		float cos45 = Mathf.Cos(Mathf.PI / 4f);
		float upDot = Vector3.Dot(vec, Vector3.up);
		if (upDot > cos45)
		{
			result = GameDeclare.ECtrlDir.e_up;
			Debug.Log("touch_up");
		}
		float downDot = Vector3.Dot(vec, -Vector3.up);
		if (downDot > cos45)
		{
			result = GameDeclare.ECtrlDir.e_down;
			Debug.Log("touch_down");
		}
		float leftDot = Vector3.Dot(vec, -Vector3.right);
		if (leftDot > cos45)
		{
			result = GameDeclare.ECtrlDir.e_left;
			Debug.Log("touch_left");
		}
		float rightDot = Vector3.Dot(vec, Vector3.right);
		if (rightDot > cos45)
		{
			result = GameDeclare.ECtrlDir.e_right;
			Debug.Log("touch_right");
		}
		return result;
	}

	/// <summary>
	/// The first instance to wake becomes Instance; later ones only log an error and stay
	/// unregistered.
	/// </summary>
	private void Awake()
	{
		if (Instance != null)
		{
			Debug.LogError("Instance != null!!");
		}
		else
		{
			Instance = this;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (GameGlobal.GetCurrentGameState() != GameDeclare.EGameState.e_gameOver)
		{
			mobileInput();
		}
	}
}
