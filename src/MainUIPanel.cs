using UnityEngine;
using GameDeclare;

/// <summary>
/// The menu. The mode buttons play "ToGame", whose MainUIToGame opens the play panel when it ends.
/// </summary>
public class MainUIPanel : MonoBehaviour
{
    public Animator m_animator;

    public void startEndlessGame()
    {
        GameGlobal.SetGameModle(EGameModle.e_endless);
        m_animator.Play("ToGame");
    }

    public void startTimeGame()
    {
        GameGlobal.SetGameModle(EGameModle.e_time);
        m_animator.Play("ToGame");
    }

    public void playBackAnimation()
    {
        m_animator.Play("Back");
        AudioMng.Instance.playClipLoopMain(EAudioClip.e_mainBg);
    }
}
