/*
 * Creates one billing manager per app run. The first loader adds a BillingManager component to its
 * own object, configures and initialises it, publishes it in ManagerInstance and survives scene
 * loads. Any later loader destroys itself.
 */
using UnityEngine;

public class BillingManagerLoader : MonoBehaviour {

    public static IBillingManager ManagerInstance;

    public int DefaultBronzeCount = 100;

	void Awake () {
        if (ManagerInstance == null)
        {
            IBillingManager manager = SetupBilling();
            if (manager == null)
            {
                Debug.LogError("Billing not supported!");
            }
            else
            {
                // DefaultBronzeCount is copied before Init, so Init sees the inspector value.
                manager.DefaultBronzeCount = DefaultBronzeCount;
                manager.Init();
                ManagerInstance = manager;
            }

            // If setup failed, ManagerInstance stays null and the next loader to wake tries again.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
	}
	
	private IBillingManager SetupBilling()
    {
        return gameObject.AddComponent<BillingManager>();
    }
}
