using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameDeclare;

/// <summary>
/// The play panel: starts a round, shows the score, the round's coins and, in timed mode, the
/// clock, and ends the round into the game-over panel.
/// </summary>
public class PlayGameUI : MonoBehaviour
{
    public static PlayGameUI Instance = null;

    public Text m_scoreText;
    public Text m_coinText;
    public Text m_timeText;
    public GameObject m_timeObj;
    public CECoolShow m_coolShow;
    /// <summary>
    /// One badge a combo count from 2 to 6.
    /// </summary>
    public List<Sprite> m_coolSprites = new List<Sprite>();
    /// <summary>
    /// Head sprites in goods id order, id 1 at 0.
    /// </summary>
    public List<Sprite> m_headSprites = new List<Sprite>();
    public GameObject m_addScoreTemp;
    public GameObject m_particleTemp;

    private int m_score = 0;
    private int m_coin = 0;
    private float m_time = 0;

    public int getScore()
    {
        return m_score;
    }

    public int getCoin()
    {
        return m_coin;
    }

    /// <summary>
    /// Starts a round: counters reset, the board freed, a new snake and the generators started.
    /// </summary>
    public void initGameUI()
    {
        m_score = 0;
        m_coin = 0;
        m_time = AllCfgGen.Instance.m_gameCfg.m_timeOfTimeModle;
        updateScroe(0);
        addCoin(0);
        addTime(0);
        m_timeObj.SetActive(GameGlobal.GetGameModle() == EGameModle.e_time);
        closeCool();

        GameGlobal.SetGameState(EGameState.e_gaming);
        cleanBoard();
        SnakeIII.Instance.initSnake();
        SnakeIII.Instance.startGame();
        GameItemMng.Instance.genBlocksWhenStartGame();
        GameItemMng.Instance.startGenBlock();
        GameItemMng.Instance.startGenOtherItem();
    }

    /// <summary>
    /// Every cell not under an item goes back to e_None, so no old snake or look-ahead mark stays.
    /// </summary>
    public void cleanBoard()
    {
        foreach (GameGrid grid in GameMap.Instance.getAllGrids())
        {
            if (grid.getItemList().Count == 0)
            {
                grid.setGridType(EGridType.e_None);
            }
        }
    }

    public void updateScroe(int score)
    {
        m_score += score;
        m_scoreText.text = m_score.ToString();
    }

    public void addCoin(int count)
    {
        m_coin += count;
        m_coinText.text = m_coin.ToString();
    }

    public void addTime(float sec)
    {
        m_time += sec;
        m_timeText.text = ((int)m_time).ToString();
    }

    /// <summary>
    /// Called by GameGlobal at game over.
    /// </summary>
    public void finishGame()
    {
        GameItemMng.Instance.stopGenBlock();
        GameItemMng.Instance.stopGenOtherItem();
        GameItemMng.Instance.clearGenTask();
        UIManager.Instance.openGameOverUI();
    }

    /// <summary>
    /// A floating "+N" at pos that goes by itself.
    /// </summary>
    public void creatAddScoreObj(int score, Vector3 pos)
    {
        GameObject go = Instantiate(m_addScoreTemp);
        go.transform.position = pos;
        go.GetComponent<TextMesh>().text = "+" + score;
        go.AddComponent<AutoDead>().setLifeTime(1f);
    }

    public void creatEParticle(float sec, Vector3 pos)
    {
        GameObject go = Instantiate(m_particleTemp);
        go.transform.position = pos;
        go.AddComponent<AutoDead>().setLifeTime(sec);
    }

    /// <summary>
    /// From a combo of 2 up: the badge and the voice that many places after e_voice_cool.
    /// </summary>
    public void showCool(int count)
    {
        if (count < 2)
        {
            return;
        }
        int index = System.Math.Min(count, 6) - 2;
        m_coolShow.initCoolFunc(m_coolSprites[index], (EAudioClip)((int)EAudioClip.e_voice_cool + index));
    }

    public void closeCool()
    {
        m_coolShow.gameObject.SetActive(false);
    }

    public Sprite getCurrentHeadSprite()
    {
        return m_headSprites[PlayerData.Instance.getCurrentHeadID() - 1];
    }

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// In timed mode the clock runs down while the round runs and ends it at 0.
    /// </summary>
    private void Update()
    {
        if (GameGlobal.GetGameModle() != EGameModle.e_time || GameGlobal.GetCurrentGameState() != EGameState.e_gaming)
        {
            return;
        }
        addTime(-Time.deltaTime);
        if (m_time <= 0)
        {
            m_time = 0;
            addTime(0);
            GameGlobal.SetGameState(EGameState.e_gameOver);
        }
    }
}
