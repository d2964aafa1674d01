/*
 * Toggles two player settings on button presses: turning sound off stops all clips, turning it on
 * reopens audio and starts the main background track again, and the language flips and is passed
 * on to GameGlobal.
 */
using UnityEngine;
using GameDeclare;

/// <summary>
/// The settings screen: the sound switch and the language switch, both saved.
/// </summary>
public class SettingUIPanel : MonoBehaviour
{
    public void switchSound()
    {
        // Any state other than e_open is treated as off, so a press turns sound on.
        if (PlayerData.Instance.getSoundSetting() == ESoundState.e_open)
        {
            PlayerData.Instance.setSoundSetting(ESoundState.e_close);
            AudioMng.Instance.closeAllClip();
        }
        else
        {
            PlayerData.Instance.setSoundSetting(ESoundState.e_open);
            AudioMng.Instance.openAudio();
            AudioMng.Instance.playMainBg();
        }
    }

    public void switchLanguage()
    {
        ELanguage lan = PlayerData.Instance.getLanType() == ELanguage.e_en ? ELanguage.e_ch : ELanguage.e_en;
        PlayerData.Instance.setLanType(lan);
        GameGlobal.SetSysLan(lan);
    }
}
