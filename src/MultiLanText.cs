/*
 * Keeps one Text per language, indexed by the ELanguage value, and shows only the entry for the
 * system language read at Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using GameDeclare;

public class MultiLanText : MonoBehaviour
{
    [SerializeField]
    private ELanguage m_lan = ELanguage.e_ch;

    public List<Text> m_textCmpList = new List<Text>();

    public virtual void setText(List<string> mulLanTextContentList)
    {
        // Needs exactly one string per Text; a count mismatch is logged and nothing changes.
        if (mulLanTextContentList.Count != m_textCmpList.Count) {
            Debug.LogError("mulLanTextContentList.Count != m_textCmpList.Count");
            return;
        }
        for(int i=0 ;i<m_textCmpList.Count; i++) {
            m_textCmpList[i].text = mulLanTextContentList[i];
        }
    }

    public virtual void changeLanguage(ELanguage lan)
    {
        // A language with no matching entry is logged and ignored, e.g. e_ch (1) needs at least
        // two entries.
        if (m_textCmpList.Count <= (int)lan) {
            Debug.LogError("m_textCmpList.Count <= (int)lan");
            return;
        }
        m_lan = lan;
        foreach (Text item in m_textCmpList) {
            item.gameObject.SetActive(false);
        }
        m_textCmpList[(int)lan].gameObject.SetActive(true);
    }

    // Use this for initialization
    protected void Start()
    {
        m_lan = GameGlobal.GetSysLan();
        changeLanguage(m_lan);
    }
}
