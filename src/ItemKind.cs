/// <summary>
/// Declares the ItemKind enum type, which has no named members.
/// </summary>
public enum ItemKind
{
}
