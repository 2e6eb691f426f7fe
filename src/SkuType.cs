/// <summary>
/// Enum of two members: Managed is 0, Unmanaged is 1.
/// </summary>
public enum SkuType
{
    Managed,
    Unmanaged,
}
