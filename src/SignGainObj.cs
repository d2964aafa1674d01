/*
 * Fills one reward row with an icon at its native size, a frame sprite and per-language
 * description strings.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SignGainObj : MonoBehaviour
{
    public MultiLanText m_multText;
    public Image m_icon;
    public Image m_frameIcon;

    public void initItem(Sprite icon, Sprite frameIcon, List<string> desc)
    {
        m_icon.sprite = icon;
        m_icon.SetNativeSize();
        m_frameIcon.sprite = frameIcon;
        m_multText.setText(desc);
    }
}
