/// <summary>
/// Item categories; eAll is the only value this enum defines.
/// </summary>
public enum ItemType
{
    eAll,
}
