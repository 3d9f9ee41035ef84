/*
 * Describes one purchasable item and sorts items by display name. On Start it takes the shared
 * billing manager from BillingManagerLoader and asks it whether the item is locked.
 */
using UnityEngine;
using System;

public class BillingItem : MonoBehaviour, IComparable {

    private IBillingManager manager;

    public int Number = 1;
    public bool Locked = true;
    public BillingItemType Type;
    public int BronzeCost = 0;
    public int GoldCost = 0;
    public int count = 0;
    public string id;
    public string overrideName = string.Empty;

    public Texture2D[] Image;
    public GameObject[] Model;

	// Use this for initialization
	void Start () {

        // The manager must be set before GetStatus runs, because GetStatus reads it. It comes from
        // the static field that BillingManagerLoader.Awake fills.
        SetManager();
        Locked = GetStatus();
	}

    public string GetName()
    {
        // An empty overrideName falls back to the type name plus Number, so Number 3 gives the
        // type name followed by 3. IngameBilling also uses this name as the item's PlayerPrefs
        // key.
        if (overrideName.Length == 0)
        {
            return Type.ToString() + Number.ToString();
        }
        else
        {
            return overrideName;
        }

    }

    private bool GetStatus()
    {
        return manager.GetStatus(this);
    }

    private void SetManager()
    {
        manager = BillingManagerLoader.ManagerInstance;
    }

    public int CompareTo(object obj)
    {
        // obj must be a BillingItem, or the cast throws.
        BillingItem other = (BillingItem)obj;
        return this.GetName().CompareTo(other.GetName());
    }
}
