/*
 * Score-bonus pickup: init shows one of three sprites for the bonus type and stores the type,
 * getScore turns the stored type into the amount, and Awake tags the item as add-score; the
 * trigger and destroy overrides pass straight to OtherItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddScore : OtherItem
{
    private GameDeclare.EAddScoreType m_addScoreType; //增加分数的类型
    /// <summary>
    /// Needs at least three sprites ordered 100p, 300p, 500p, since init indexes 0 to 2 directly.
    /// </summary>
    public List<Sprite> m_spList = new List<Sprite>(); //图片sprite，下标对应枚举下标

    /// <summary>
    /// 构造
    /// </summary>
    /// <param name="type"></param>
    public void init(GameDeclare.EAddScoreType type)
    {
        // On e_none or a missing SpriteRenderer, init returns before storing, so the previously
        // stored type stays.
        if (type == GameDeclare.EAddScoreType.e_none)
        {
            Debug.LogError("type == EAddScoreType.e_none");
            return;
        }

        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        if (sr == null)
        {
            Debug.LogError("sr == null");
            return;
        }

        switch (type)
        {
            case GameDeclare.EAddScoreType.e_add_100p:
                sr.sprite = m_spList[0];
                break;

            case GameDeclare.EAddScoreType.e_add_300p:
                sr.sprite = m_spList[1];
                break;

            case GameDeclare.EAddScoreType.e_add_500p:
                sr.sprite = m_spList[2];
                break;
        }

        m_addScoreType= type;
    }

    public int getScore()
    {
        // The amount is the enum member's underlying integer, so those numeric values are the
        // scores.
        return (int)m_addScoreType;
    }

    // Use this for initialization
    void Awake()
    {
        m_itemType = GameDeclare.EItemType.e_addScore;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    override protected void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
    }

    override protected void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
    }

    override protected void OnDestroy()
    {
        base.OnDestroy();
    }
}
