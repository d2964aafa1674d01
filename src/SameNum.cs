using UnityEngine;

/// <summary>
/// Pickup that turns every block on the board into one number.
/// </summary>
public class SameNum : OtherItem
{
    private void Awake()
    {
        m_itemType = GameDeclare.EItemType.e_sameNum;
    }

    public void makeAllBlockSamGrade(GameDeclare.EBlockGrade grade)
    {
        GameItemMng.Instance.allBlockSameNumber(grade);
    }
}
