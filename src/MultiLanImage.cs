/*
 * Shows one of several Image children chosen by language. The list is indexed by the language
 * enum's integer value, and only the entry for the current language stays active. Start applies
 * the system language, and setText swaps all sprites at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MultiLanImage : MonoBehaviour
{
    [SerializeField]
    private GameDeclare.ELanguage m_lan = GameDeclare.ELanguage.e_ch;
    public List<Image> m_imageCmpList = new List<Image>();

    /// <summary>
    /// The sprites must match the image list one to one by index; if the counts differ, nothing
    /// changes.
    /// </summary>
    public virtual void setText(List<Sprite> mulLanSpContentList)
    {
        if (mulLanSpContentList.Count != m_imageCmpList.Count)
        {
            Debug.LogError("mulLanSpContentList.Count != m_imageCmpList.Count");
            return;
        }

        for (int i = 0; i < m_imageCmpList.Count; i++)
        {
            m_imageCmpList[i].sprite = mulLanSpContentList[i];
        }
    }

    public virtual void changeLanguage(GameDeclare.ELanguage lan)
    {
        if (m_imageCmpList.Count <= (int)lan)
        {
            Debug.LogError("m_imageCmpList.Count <= (int)lan");
            return;
        }

        m_lan = lan;

        foreach (var item in m_imageCmpList)
        {
            item.gameObject.SetActive(false);
        }

        m_imageCmpList[(int)lan].gameObject.SetActive(true);
    }

    protected virtual void Start()
    {
        m_lan = GameGlobal.GetSysLan();
        changeLanguage(m_lan);
    }
}
