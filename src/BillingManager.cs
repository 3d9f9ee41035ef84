/*
 * Keeps the state of the last gold purchase for callers to poll. BuyItem sets inProgress, the
 * billing service's answer sets success or failure, and ResetPurchaseState returns it to none. A
 * paid answer adds the pack's gold to the DonateMoney pref. Init grants the starting bronze only
 * when no GameMoney pref exists yet.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Sells gold packs through the platform's billing service and answers item locks from IngameBilling.
/// </summary>
public class BillingManager : MonoBehaviour, IBillingManager {

    public int DefaultBronzeCount { get; set; }

    private Dictionary<string, int> goldIds = new Dictionary<string, int>()
    {
        { "gold_pack_small", 100 },
        { "gold_pack_medium", 500 },
        { "gold_pack_large", 1200 }
    };

    private PurchaseState purchaseState = PurchaseState.none;

    public Dictionary<string, int> GoldIds
    {
        get { return goldIds; }
    }

    /// <summary>
    /// A new player starts with DefaultBronzeCount bronze.
    /// </summary>
    public void Init()
    {
        if (!PlayerPrefs.HasKey(IngameBilling.GameMoney))
        {
            IngameBilling.AddBronze(DefaultBronzeCount);
        }
        BillingService.Init();
    }

    public bool GetStatus(BillingItem item)
    {
        return IngameBilling.GetStatus(item);
    }

    public void BuyItem(string id)
    {
        purchaseState = PurchaseState.inProgress;
        BillingService.Purchase(id, paid => OnPurchased(id, paid));
    }

    private void OnPurchased(string id, bool paid)
    {
        if (paid)
        {
            // The amount comes from goldIds, so an id missing from it throws here. With 100 gold
            // stored, a paid gold_pack_medium leaves 600.
            PlayerPrefs.SetInt(IngameBilling.DonateMoney, PlayerPrefs.GetInt(IngameBilling.DonateMoney, 0) + goldIds[id]);
            PlayerPrefs.Save();
            purchaseState = PurchaseState.success;
        }
        else
        {
            purchaseState = PurchaseState.failure;
        }
    }

    public PurchaseState GetPurchaseState()
    {
        return purchaseState;
    }

    public void ResetPurchaseState()
    {
        purchaseState = PurchaseState.none;
    }
}
