/*
 * Time-bonus pickup: init shows one of three sprites for the bonus type and stores the type,
 * getTime turns the stored type into the time amount, and Awake tags the item as add-time; the
 * trigger and destroy overrides pass straight to OtherItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddTime : OtherItem
{
    private GameDeclare.EAddTimeType m_addTimeType; //增加时间的类型
    /// <summary>
    /// Needs at least three sprites ordered 1s, 3s, 5s, since init indexes 0 to 2 directly.
    /// </summary>
    public List<Sprite> m_spList = new List<Sprite>(); //每个类型对应的图片

    /// <summary>
    /// 构造
    /// </summary>
    /// <param name="type"></param>
    public void init(GameDeclare.EAddTimeType type)
    {
        // On e_none or a missing SpriteRenderer, init returns before storing, so the previously
        // stored type stays.
        if (type == GameDeclare.EAddTimeType.e_none)
        {
            Debug.LogError("type == EAddTimeType.e_none");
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
            case GameDeclare.EAddTimeType.e_add_1s:
                sr.sprite = m_spList[0];
                break;

            case GameDeclare.EAddTimeType.e_add_3s:
                sr.sprite = m_spList[1];
                break;

            case GameDeclare.EAddTimeType.e_add_5s:
                sr.sprite = m_spList[2];
                break;
        }

        m_addTimeType = type;
    }

    public float getTime()
    {
        // Casting to int first makes the result a whole number, the enum member's underlying
        // value.
        return (int)m_addTimeType;
    }

    // Use this for initialization
    void Awake()
    {
        m_itemType = GameDeclare.EItemType.e_addTime;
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
