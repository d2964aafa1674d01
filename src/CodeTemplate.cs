/*
 * Declares fields, constants and methods in each access and static form, mostly with empty bodies;
 * GetPlayerCount returns the shared player count, 4 by default.
 */
using UnityEngine;

public class CodeTemplate : MonoBehaviour
{
	public GameObject m_externalObject;

	public const double cm_speed = 5.0;
	public static float sm_mass = 1;
	public Vector3 att_position = Vector3.zero;
	public static Vector3 satt_direct = Vector3.one;

	protected Transform m_externalTran;
	protected const long cm_coinCount = 64;
	private ParticleSystem m_fireEffecs;
	private const bool cm_isEmpty = false;

	protected static int sm_playerCount = 4;
	private static string sm_name = string.Empty;
	public void initProcess()
	{}
	public static void GetSumMass()
	{}
	protected void chectoutIsFull()
	{}
	protected static int GetPlayerCount()
	{
		return sm_playerCount;
	}
	private void isConnect()
	{}
	private static void FlushList()
	{}
	/// init this object
	void Start ()
	{
		m_fireEffecs = null;
		if (m_fireEffecs == null)
		{
			m_fireEffecs = null;
		}

		// sm_name is static, so this resets it for all instances; once emptied its length is 0, so
		// Start always leaves it as "a".
		sm_name = string.Empty;
		if (sm_name.Length == 0)
		{
			sm_name = "a";
		}
	}

	void Update ()
	{
	}
}
