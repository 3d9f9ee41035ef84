/// <summary>
/// Kinds of billing item: a character or an item.
/// </summary>
public enum BillingItemType
{
    character,
    item
}
