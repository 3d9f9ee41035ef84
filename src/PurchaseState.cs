/// <summary>
/// Steps of a gold purchase: none, then inProgress, then success or failure.
/// </summary>
public enum PurchaseState
{
    none,
    inProgress,
    success,
    failure
}
