/// <summary>
/// Enumerates four purchase states: purchased, failed, deferred and restored.
/// </summary>
public enum InAppPurchaseState
{
    Purchased,
    Failed,
    Deferred,
    Restored
}
