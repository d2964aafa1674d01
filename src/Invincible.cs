/*
 * Marks itself as an e_invincible item in Awake and otherwise forwards trigger and destroy
 * callbacks unchanged to OtherItem; GameItemMng spawns it from its m_invincible prefab.
 */
using UnityEngine;

public class Invincible : OtherItem
{
    public Invincible()
    {
        
    }

    private void Awake()
    {
        m_itemType = GameDeclare.EItemType.e_invincible;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    protected override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
    }

    protected override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
