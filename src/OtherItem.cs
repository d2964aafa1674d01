/// <summary>
/// Base of the pickups; GameItemMng.clearAllOtherItem finds them by this type.
/// </summary>
public class OtherItem : ItemBase
{
}
