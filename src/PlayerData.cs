/*
 * Persists player progress and settings in PlayerPrefs, under fixed keys or under enum member
 * names for goods and head chips. Many getters read with a default of -1 to spot a missing key and
 * then store a starting value, so a first read also initialises storage. Setters for scores,
 * coins, sound, language, head, theme, goods and counts call Save at once. The shop, sign and chip
 * setters only set the value.
 */
using System;
using UnityEngine;

public class PlayerData : MonoBehaviour
{
	public static PlayerData Instance = null;

	private string m_scorePath = "PlayerScore";

	private string m_timeScorePath = "PlayerTimeScore";

	private string m_coinPath = "PlayerCoin";

	private string m_soundPath = "GameSound";

	private string m_lanPath = "GameLan";

	private string m_currentHeadPath = "CurrentUsedHead";

	private string m_currentThemePath = "CurrentUsedTheme";

	private string m_playGameCountPath = "PlayGameCount";

	private string m_firstPlayPath = "FirstPlay";

	private string m_failedDataPath = "FailedCount";

	private string m_shopWatchADTimePath = "ShopWatchTime";

	private string m_shopRemainCountPath = "ShopRemainCount";

	private string m_signTime = "SignTime";

	private string m_openSignTimePath = "LastOpenSignTime";

	private string m_continuousSignCountPath = "SignContinuousCount";

	private string m_signCurrentChip = "CurrentSignChipType";

	/// <summary>
	/// Keeps the best score per mode: endless uses one key, and every other mode uses the time key.
	/// A missing key reads as 0, and only a strictly higher score is written, so a best of 120
	/// stays 120 when the new score is 100.
	/// </summary>
	public void setPlayerScore(int newScore)
	{
		if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
		{
			int bestScore = PlayerPrefs.GetInt(m_scorePath);
			if (newScore > bestScore)
			{
				PlayerPrefs.SetInt(m_scorePath, newScore);
				PlayerPrefs.Save();
			}
		}
		else
		{
			int bestTimeScore = PlayerPrefs.GetInt(m_timeScorePath);
			if (newScore > bestTimeScore)
			{
				PlayerPrefs.SetInt(m_timeScorePath, newScore);
				PlayerPrefs.Save();
			}
		}
	}

	public int getPlayerScore()
	{
		// Reads the same key that setPlayerScore writes for the current mode, giving 0 when
		// nothing is stored.
		string key = ((GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless) ? m_scorePath : m_timeScorePath);
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// count may be negative to spend coins. The total is clamped at 0, so 30 coins changed by -50
	/// leave 0.
	/// </summary>
	public void changeCoinCount(int count)
	{
		int num = PlayerPrefs.GetInt(m_coinPath);
		num += count;
		if (num < 0)
		{
			num = 0;
		}
		PlayerPrefs.SetInt(m_coinPath, num);
		PlayerPrefs.Save();
	}

	public int getPlayerCoin()
	{
		return PlayerPrefs.GetInt(m_coinPath);
	}

	public GameDeclare.ESoundState getSoundSetting()
	{
		// -1 marks a missing key, and the first read stores and returns e_open.
		if (PlayerPrefs.GetInt(m_soundPath, -1) < 0)
		{
			setSoundSetting(GameDeclare.ESoundState.e_open);
			return GameDeclare.ESoundState.e_open;
		}
		return (GameDeclare.ESoundState)PlayerPrefs.GetInt(m_soundPath);
	}

	public void setSoundSetting(GameDeclare.ESoundState state)
	{
		PlayerPrefs.SetInt(m_soundPath, (int)state);
		PlayerPrefs.Save();
	}

	public GameDeclare.ELanguage getLanType()
	{
		// For a missing key, the configured default language is stored and then read back.
		if (PlayerPrefs.GetInt(m_lanPath, -1) < 0)
		{
			setLanType(AllCfgGen.Instance.m_defaultLan);
		}
		return (GameDeclare.ELanguage)PlayerPrefs.GetInt(m_lanPath);
	}

	public void setLanType(GameDeclare.ELanguage lan)
	{
		PlayerPrefs.SetInt(m_lanPath, (int)lan);
		PlayerPrefs.Save();
	}

	public int getCurrentHeadID()
	{
		int headID = PlayerPrefs.GetInt(m_currentHeadPath, -1);
		if (headID < 0)
		{
			headID = 1;
			setCurrentHeadID(headID);
		}
		return headID;
	}

	public void setCurrentHeadID(int id)
	{
		PlayerPrefs.SetInt(m_currentHeadPath, id);
		PlayerPrefs.Save();
	}

	public int getCurrentThemeID()
	{
		int themeID = PlayerPrefs.GetInt(m_currentThemePath, -1);
		if (themeID < 0)
		{
			themeID = 2;
			setCurrentThemeID(themeID);
		}
		return themeID;
	}

	public void setCurrentThemeID(int id)
	{
		PlayerPrefs.SetInt(m_currentThemePath, id);
		PlayerPrefs.Save();
	}

	public GameDeclare.EGoodsState getgoodsStateByType(GameDeclare.ESkinGoods goods)
	{
		// Skin goods with no key report state 0 without writing anything.
		int num = PlayerPrefs.GetInt(goods.ToString(), -1);
		if (num < 0)
		{
			num = 0;
		}
		return (GameDeclare.EGoodsState)num;
	}

	public void setGoodsState(GameDeclare.ESkinGoods goods, GameDeclare.EGoodsState state)
	{
		PlayerPrefs.SetInt(goods.ToString(), (int)state);
		PlayerPrefs.Save();
	}

	public GameDeclare.EGoodsState getgoodsStateByType(GameDeclare.EThemeGoods goods)
	{
		int num = PlayerPrefs.GetInt(goods.ToString(), -1);
		if (num < 0)
		{
			num = 1;
			setGoodsState(goods, GameDeclare.EGoodsState.e_notowned);
		}
		return (GameDeclare.EGoodsState)num;
	}

	public void setGoodsState(GameDeclare.EThemeGoods goods, GameDeclare.EGoodsState state)
	{
		PlayerPrefs.SetInt(goods.ToString(), (int)state);
		PlayerPrefs.Save();
	}

	public int getPlayCounts()
	{
		int count = PlayerPrefs.GetInt(m_playGameCountPath, -1);
		if (count < 0)
		{
			count = 0;
			setPlayCounts(count);
		}
		return count;
	}

	public void setPlayCounts(int count)
	{
		PlayerPrefs.SetInt(m_playGameCountPath, count);
		PlayerPrefs.Save();
	}

	public int getFailedCount()
	{
		int count = PlayerPrefs.GetInt(m_failedDataPath, -1);
		if (count < 0)
		{
			count = 0;
			setFailedCounts(count);
		}
		return count;
	}

	public void setFailedCounts(int count)
	{
		PlayerPrefs.SetInt(m_failedDataPath, count);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns true only on the first call for this storage, since that call writes the key.
	/// </summary>
	public bool getIsFirstPlay()
	{
		if (PlayerPrefs.GetInt(m_firstPlayPath, -1) < 0)
		{
			PlayerPrefs.SetInt(m_firstPlayPath, 1);
			return true;
		}
		return false;
	}

	public string getShopLastWatchTime()
	{
		string result = PlayerPrefs.GetString(m_shopWatchADTimePath);
		if (string.IsNullOrEmpty(result))
		{
			setShopLastWatchTime(DateTime.Now.ToString());
			Debug.Log("current time: " + DateTime.Now);
		}
		return result;
	}

	public void setShopLastWatchTime(string time)
	{
		PlayerPrefs.SetString(m_shopWatchADTimePath, time);
	}

	public int getShopRemainCount()
	{
		// A missing key is filled from the configured ad watch count, which is also returned.
		int remainCount = PlayerPrefs.GetInt(m_shopRemainCountPath, -1);
		if (remainCount < 0)
		{
			remainCount = AllCfgGen.Instance.m_adCfg.m_watchADCounts;
			resetShopRemainCount();
		}
		return remainCount;
	}

	public void resetShopRemainCount()
	{
		PlayerPrefs.SetInt(m_shopRemainCountPath, AllCfgGen.Instance.m_adCfg.m_watchADCounts);
	}

	public void reduceShopRemainCount(int count)
	{
		// Reading through the getter means a missing key starts from the configured count: with 5
		// configured, reducing by 1 stores 4.
		int remainCount = getShopRemainCount();
		PlayerPrefs.SetInt(m_shopRemainCountPath, remainCount - count);
	}

	public void setTodaySign()
	{
		// DateTime.Now.ToString uses the current culture's format, so readers of this string must
		// parse it with that culture.
		PlayerPrefs.SetString(m_signTime, DateTime.Now.ToString());
	}

	public string getLastSignTime()
	{
		return PlayerPrefs.GetString(m_signTime);
	}

	public void setTodayOpenSign()
	{
		PlayerPrefs.SetString(m_openSignTimePath, DateTime.Now.ToString());
	}

	public string getLastOpenSignTime()
	{
		return PlayerPrefs.GetString(m_openSignTimePath);
	}

	public int getSignContinuousCount()
	{
		int count = PlayerPrefs.GetInt(m_continuousSignCountPath, -1);
		if (count < 0)
		{
			PlayerPrefs.SetInt(m_continuousSignCountPath, 0);
			return 0;
		}
		return count;
	}

	public void setContinuousSignCount(int count)
	{
		PlayerPrefs.SetInt(m_continuousSignCountPath, count);
	}

	public int getHeadChipCountByType(GameDeclare.EHeadChipType type)
	{
		// The key is the chip type's enum name, and a missing one is stored as 0.
		int num = PlayerPrefs.GetInt(type.ToString(), -1);
		if (num < 0)
		{
			num = 0;
			PlayerPrefs.SetInt(type.ToString(), 0);
		}
		return num;
	}

	public void setHeadChipCount(GameDeclare.EHeadChipType type, int count)
	{
		PlayerPrefs.SetInt(type.ToString(), count);
	}

	public GameDeclare.EHeadChipType getCurrentSignChipType()
	{
		int chipType = PlayerPrefs.GetInt(m_signCurrentChip, -1);
		if (chipType < 0)
		{
			chipType = (int)GameDeclare.EHeadChipType.e_pandaChip;
			PlayerPrefs.SetInt(m_signCurrentChip, chipType);
		}
		return (GameDeclare.EHeadChipType)chipType;
	}

	/// <summary>
	/// Stores the chip type that follows type, by adding 1 to its underlying value.
	/// </summary>
	public void setNextSignChip(GameDeclare.EHeadChipType type)
	{
		PlayerPrefs.SetInt(m_signCurrentChip, (int)(type + 1));
	}

	/// <summary>
	/// The first instance to wake becomes Instance; later ones only log an error.
	/// </summary>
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
