using UnityEngine;
using System.Collections.Generic;

public class StoreInterface : MonoBehaviour {

    public static StoreInterface Instance;

    public enum State
    {
        market,
        gold
    }

    public int selectedCharacter = 0;
    public int selectedLevel = 0;

    public GameObject marketPanel;
    public GameObject goldPanel;
    public UILabel bronzeLabel;
    public UILabel goldLabel;

    private State storeState = State.market;

    public static IBillingManager manager
    {
        get { return BillingManagerLoader.ManagerInstance; }
    }

    /// <summary>
    /// The GoldIds keys in order.
    /// </summary>
    public static List<string> goldKeys
    {
        get { return new List<string>(manager.GoldIds.Keys); }
    }

    /// <summary>
    /// Shows the panel of the state and hides the other.
    /// </summary>
    public State StoreState
    {
        get { return storeState; }
        set
        {
            storeState = value;
            marketPanel.SetActive(value == State.market);
            goldPanel.SetActive(value == State.gold);
        }
    }

    /// <summary>
    /// The first store persists across scenes, so the menu's choices reach the game level; later
    /// copies destroy themselves.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void StoreRefresh()
    {
        bronzeLabel.text = "" + IngameBilling.GetBronze();
        goldLabel.text = "" + PlayerPrefs.GetInt(IngameBilling.DonateMoney, 0);
    }
}
