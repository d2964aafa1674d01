using UnityEngine;

/// <summary>
/// All trigger and destroy handling is inherited; the overrides below only forward to OtherItem.
/// </summary>
public class Coin : OtherItem
{
    // Use this for initialization
    void Awake()
    {
        m_itemType = GameDeclare.EItemType.e_coin;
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
