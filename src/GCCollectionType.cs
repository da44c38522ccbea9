/// <summary>
/// Enumerates two collection scopes: friends or global.
/// </summary>
public enum GCCollectionType
{
    FRIENDS,
    GLOBAL
}
