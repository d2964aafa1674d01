/*
 * Opens and closes the game's UI panels from a single shared instance. Most panels are scene
 * references toggled with SetActive, while the shop and game-over panels are loaded from Resources
 * prefabs on first open and cached in their fields. Most open methods, and Start, re-apply the
 * player's saved language through GameGlobal.SetSysLan after their panel work. Instance is
 * assigned in Awake, so other scripts should reach it only after that.
 */
using UnityEngine;
using GameDeclare;


public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only by the first UIManager's Awake; later instances leave it unchanged and are not
    /// destroyed.
    /// </summary>
    public static UIManager Instance = null;

    public GameObject m_mainUIPanel;
    public GameObject m_shopUIPanel;
    public GameObject m_gameOverPanel;
    public GameObject m_gamePlayUIPanel;
    public GameObject m_settingUI;
    public GameObject m_productorUI;
    public GameObject m_helpingUI;
    public GameObject m_signUI;
    public SignGainUI m_signGainUI;

    /// <summary>
    /// Paths under a Resources folder, passed to Resources.Load without a file extension.
    /// </summary>
    private const string m_mainPath = @"UIPrefab/MainUIPanel";
    private const string m_shopPath = @"UIPrefab/ShopUIPanel";
    private const string m_gameOverPath = @"UIPrefab/GameOverUI";
    private const string m_gamePlayUIPath = @"UIPrefab/PlayGameUIPanel";
    private const string m_helpingUIPath = @"UIPrefab/HelpingUI";

	public void openSignGainUI(System.Collections.Generic.List<SignRewordData> data)
	{
		m_signGainUI.initGainUIFunc(data);
		GameGlobal.SetSysLan (PlayerData.Instance.getLanType ());
	}

	/// <summary>
    /// 开启商店界面
    /// </summary>
    public void openShopUI()
    {
        // Created from the prefab only on the first open; later calls reuse the cached instance.
        if (m_shopUIPanel == null) {
            m_shopUIPanel = creatNewUI(m_shopPath);
        }
        m_shopUIPanel.SetActive(true);
		GameGlobal.SetSysLan (PlayerData.Instance.getLanType ());
	}

    /// <summary>
    /// 关闭商店界面
    /// </summary>
    public void closeShop()
    {
        m_shopUIPanel.SetActive(false);
    }

    public void openGameOverUI()
    {
        if (m_gameOverPanel == null) {
            m_gameOverPanel = creatNewUI(m_gameOverPath);
        }
        // Time mode disables the continue button; every other mode enables it.
        if (GameGlobal.GetGameModle() == EGameModle.e_time) {
            m_gameOverPanel.GetComponent<GameOverUIPanel>().setContinueBtnUsable(false);
        }
        else {
            m_gameOverPanel.GetComponent<GameOverUIPanel>().setContinueBtnUsable(true);   
        }
        m_gameOverPanel.GetComponent<GameOverUIPanel>().gameOverInit();
        m_gameOverPanel.SetActive(true);
		GameGlobal.SetSysLan (PlayerData.Instance.getLanType ());
	}

    public void closeGameOverUI()
    {
        // Only hides the panel; the cached instance stays and is reused by the next
        // openGameOverUI.
        m_gameOverPanel.SetActive(false);
    }

    public void closeGamePlayUI()
    {
        m_gamePlayUIPanel.SetActive(false);
    }

    public void openSettingUI()
    {
        m_settingUI.SetActive(true);
		GameGlobal.SetSysLan (PlayerData.Instance.getLanType ());
	}
    public void closeSettingUI()
    {
        m_settingUI.SetActive(false);
    }
    public void openProductorUI()
    {
        m_productorUI.SetActive(true);
		GameGlobal.SetSysLan (PlayerData.Instance.getLanType ());
	}

    public void closeProductorUI()
    {
        m_productorUI.SetActive(false);
    }

    public void openHelpingUI()
    {
        m_helpingUI.SetActive(true);
		GameGlobal.SetSysLan (PlayerData.Instance.getLanType ());
	}

    public void closeHelpingUI()
    {
        m_helpingUI.SetActive(false);
    }

    /// <summary>
    /// 返回到主菜单界面
    /// </summary>
    public void backToMenuScene()
    {
        m_mainUIPanel.SetActive(true);
        m_mainUIPanel.GetComponent<MainUIPanel>().playBackAnimation();
    }

    /// <summary>
    /// 进入游戏界面
    /// </summary>
    public void gotoGameScene()
    {
        m_gamePlayUIPanel.SetActive(true);
		GameGlobal.SetSysLan (PlayerData.Instance.getLanType ());
        m_mainUIPanel.SetActive(false);
        AudioMng.Instance.playClipLoopMain(EAudioClip.e_ig_playGame);
        m_gamePlayUIPanel.GetComponent<PlayGameUI>().initGameUI();
    }

    private void initFunc()
    {
        // Instantiates the main panel under this manager only when no active object named
        // MainUIPanel exists, since GameObject.Find ignores inactive objects.
        if (GameObject.Find("MainUIPanel") == null)
        {
            Object go = UnityEngine.Resources.Load(m_mainPath);
            if (go != null)
            {
                GameObject mainUIPanel = Instantiate(go) as GameObject;
                mainUIPanel.transform.SetParent(transform.gameObject.transform);
            }
        }
    }

    private GameObject creatNewUI(string path) 
    {
        GameObject pro = (GameObject)UnityEngine.Resources.Load(path);
        // A missing prefab is logged and yields null, which the calling open method stores in its
        // field.
        if (pro == null) {
            Debug.LogError("go is error"); 
            return null;
        }
        
        // The copy is parented to this transform, reset to the local origin and unit scale, and
        // given the prefab's sizeDelta so the panel keeps its authored size under the new parent.
        RectTransform proRect = pro.GetComponent<RectTransform>();
        GameObject go = GameObject.Instantiate<GameObject>(pro);
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        RectTransform ui = go.GetComponent<RectTransform>();
        ui.sizeDelta = proRect.sizeDelta;
        return go;
    }

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
	void Start ()
    {
		GameGlobal.SetSysLan (PlayerData.Instance.getLanType ());
    }
}
