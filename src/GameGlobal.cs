/*
 * Process-wide static game settings: current language, game mode and game state. Setting the
 * language pushes it to each multi-language image and text currently in the scene, and setting the
 * game-over state fires the registered callback and then finishes the game on the play UI.
 */
using UnityEngine;
using GameDeclare;

public static class GameGlobal
{
    public delegate void DlgOnGameOver();

    /// <summary>
    /// 游戏结束的回调
    /// </summary>
    public static DlgOnGameOver sm_onGameOver;

    private static ELanguage sm_sysLan = ELanguage.e_ch;
    private static EGameModle sm_gameModle = EGameModle.e_endless;
    /// <summary>
    /// Starts at the enum's default value until SetGameState is first called.
    /// </summary>
    private static EGameState sm_gameState;

    /// <summary>
    /// 上一局游戏结算时是否只是继续游戏
    /// </summary>
    /// <value><c>true</c> if attribute is last continue game; otherwise, <c>false</c>.</value>
    public static bool satt_islastContinueGame { get; set; }
    /// <summary>
    /// 金币翻倍数（每次最终游戏结算都会重置这个倍数）
    /// </summary>
    /// <value>The satt coin mult.</value>
    public static int satt_coinMult{ get; set; }

    public static void SetSysLan(ELanguage lan)
    {
        sm_sysLan = lan;

        // FindObjectsOfType returns only active loaded objects, so inactive or later-created ones
        // miss this update.
        MultiLanImage[] imgAry = Object.FindObjectsOfType<MultiLanImage>();
        for (int i = 0; i < imgAry.Length;i++)
        {
            if (imgAry[i] == null)
            {
                continue;
            }

            imgAry[i].changeLanguage(sm_sysLan);
        }

        MultiLanText[] textAry = Object.FindObjectsOfType<MultiLanText>();
        for (int i = 0; i < textAry.Length; i++)
        {
            if (textAry[i] == null)
            {
                continue;
            }

            textAry[i].changeLanguage(sm_sysLan);
        }
    }

    public static ELanguage GetSysLan()
    {
        return sm_sysLan;
    }

    public static void SetGameModle(EGameModle modle)
    {
        sm_gameModle = modle;
    }

    public static EGameModle GetGameModle()
    {
        return sm_gameModle;
    }

    /// <summary>
    /// 获取当前游戏状态
    /// </summary>
    /// <returns>The current game state.</returns>
    public static EGameState GetCurrentGameState()
    {
        return sm_gameState;
    }

    /// <summary>
    /// 设置游戏状态
    /// </summary>
    /// <param name="state">State 要设置的状态</param>
    public static void SetGameState(EGameState state)
    {
        // The state is stored before any callback so handlers already see game over; setting it
        // again repeats both the callback and finishGame.
        sm_gameState = state;

        if (state == EGameState.e_gameOver)
        {
            if (sm_onGameOver != null)
            {
                sm_onGameOver();
            }
        }

        if (state == EGameState.e_gameOver)
        {
            // PlayGameUI.Instance must exist whenever game over is set.
            PlayGameUI.Instance.finishGame();
        }
    }
}
