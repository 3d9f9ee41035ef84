using System.Collections.Generic;

public interface IBillingManager {

    int DefaultBronzeCount { get; set; }

    /// <summary>
    /// Gold packs on sale: product id to gold amount.
    /// </summary>
    Dictionary<string, int> GoldIds { get; }

    void Init();

    bool GetStatus(BillingItem item);

    void BuyItem(string id);

    PurchaseState GetPurchaseState();

    void ResetPurchaseState();
}
