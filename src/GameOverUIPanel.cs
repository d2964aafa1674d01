using UnityEngine;
using UnityEngine.UI;
using GameDeclare;

/// <summary>
/// The game-over panel: score, best score and the coins paid. Continue goes on with the score
/// kept; Replay and Back are the final settlement of the round.
/// </summary>
public class GameOverUIPanel : MonoBehaviour
{
    public Text m_scoreText;
    public Text m_bestScoreText;
    public Text m_coinText;
    public Button m_continueBtn;

    /// <summary>
    /// Round coins already paid, so a continued round does not pay them twice.
    /// </summary>
    private int m_paidCoin = 0;

    public void setContinueBtnUsable(bool usable)
    {
        m_continueBtn.enabled = usable;
    }

    public void gameOverInit()
    {
        int score = PlayGameUI.Instance.getScore();
        PlayerData.Instance.setPlayerScore(score);
        m_scoreText.text = score.ToString();
        m_bestScoreText.text = PlayerData.Instance.getPlayerScore().ToString();

        int mult = GameGlobal.satt_coinMult < 2 ? 1 : GameGlobal.satt_coinMult;
        int coin = PlayGameUI.Instance.getCoin();
        PlayerData.Instance.changeCoinCount((coin - m_paidCoin) * mult);
        m_paidCoin = coin;
        m_coinText.text = (coin * mult).ToString();

        int playCount = PlayerData.Instance.getPlayCounts() + 1;
        PlayerData.Instance.setPlayCounts(playCount);
        if (playCount % AllCfgGen.Instance.m_gameCfg.m_playGameAD == 0)
        {
            // Cleared so that an ad here pays nothing a shop left assigned.
            MyAds.Instance.m_dlgViewAdFinish = null;
            MyAds.Instance.m_dlgViewAdSkiped = null;
            MyAds.Instance.m_dlgViewAdFailed = null;
            MyAds.Instance.showAD();
        }

        if (GameGlobal.satt_islastContinueGame)
        {
            setContinueBtnUsable(false);
        }
    }

    /// <summary>
    /// Endless mode, once a round: a fresh snake, the score kept.
    /// </summary>
    public void continueGame()
    {
        GameGlobal.satt_islastContinueGame = true;
        UIManager.Instance.closeGameOverUI();
        SnakeIII.Instance.cleanAllSegment();
        GameItemMng.Instance.clearAllBlock();
        GameItemMng.Instance.clearAllOtherItem();
        PlayGameUI.Instance.cleanBoard();
        SnakeIII.Instance.initSnake();
        SnakeIII.Instance.startGame();
        GameGlobal.SetGameState(EGameState.e_gaming);
        GameItemMng.Instance.startGenBlock();
        GameItemMng.Instance.startGenOtherItem();
    }

    public void replayGame()
    {
        finalSettlement();
        UIManager.Instance.closeGameOverUI();
        PlayGameUI.Instance.initGameUI();
    }

    public void backToMenu()
    {
        finalSettlement();
        UIManager.Instance.closeGameOverUI();
        UIManager.Instance.closeGamePlayUI();
        UIManager.Instance.backToMenuScene();
    }

    /// <summary>
    /// The multiplier goes back to x1 and the round's snake, items and queued spawns are cleared.
    /// </summary>
    private void finalSettlement()
    {
        GameGlobal.satt_coinMult = 1;
        GameGlobal.satt_islastContinueGame = false;
        m_paidCoin = 0;
        SnakeIII.Instance.cleanAllSegment();
        GameItemMng.Instance.clearAllBlock();
        GameItemMng.Instance.clearAllOtherItem();
        GameItemMng.Instance.clearGenTask();
    }
}
