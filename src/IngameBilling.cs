/*
 * Keeps bronze currency and per-item lock flags in PlayerPrefs. Bronze lives under the key held in
 * GameMoney. Each item's lock flag is stored as a "True" or "False" string under the item's
 * GetName value.
 */
using UnityEngine;

public static class IngameBilling {

    public static string GameMoney = "bronze";
    public static string DonateMoney = "gold";

    public static int GetBronze()
    {
        if (PlayerPrefs.HasKey(GameMoney))
        {
            return PlayerPrefs.GetInt(GameMoney);
        }
        else
        {
            return 0;
        }
    }

    public static void AddBronze(int amount)
    {
        // Zero or negative amounts are ignored.
        if (amount > 0)
        {
            int result = GetBronze();
            PlayerPrefs.SetInt(GameMoney, result + amount);
            PlayerPrefs.Save();

        }
    }

    public static bool ConsumeBronze(int amount)
    {
        int result = GetBronze();

        // Example: a balance of 100 and a cost of 30 saves 70 and returns true. A cost of 150
        // leaves 100 and returns false.
        int raznitsa = result - amount;
        if (raznitsa >= 0)
        {
            PlayerPrefs.SetInt(GameMoney, raznitsa);
            PlayerPrefs.Save();
            return true;
        }
        return false;
    }

    public static bool GetStatus(string name)
    {
        if (PlayerPrefs.HasKey(name))
        {
            string status = PlayerPrefs.GetString(name);
            bool result = true;
            if (bool.TryParse(status, out result))
            {
                return result;
            }
        }
        // A missing or unparsable entry counts as locked.
        return true;
    }

    public static bool GetStatus(BillingItem item)
    {
        return GetStatus(item.GetName());
    }

    public static void SetStatus(BillingItem item, bool locked)
    {
        PlayerPrefs.SetString(item.GetName(), locked.ToString());
        PlayerPrefs.Save();
        // Also updates the item's Locked field, so it matches the saved value without reading
        // PlayerPrefs again.
        item.Locked = locked;
    }
}
