using UnityEngine;

/// <summary>
/// Opens the store market when the object is touched by the Player tag or clicked.
/// </summary>
public class PrefabStoreLink : MonoBehaviour {

    public enum Type
    {
        character,
        item
    }
    public int number = 0;
    public Type type = Type.character;

	// Use this for initialization
	void Start () {

	}
    void ShowInMarket()
    {
        StoreInterface.Instance.StoreState = StoreInterface.State.market;
    }
    /// <summary>
    /// This is not a Unity message name, so Unity does not call it; OnMouseDown would be.
    /// </summary>
    void OnMouseButtonDown()
    {
        ShowInMarket();
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            ShowInMarket();
        }
    }
    void OnCollisionEnter(Collision col)
    {
        if (col.transform.CompareTag("Player"))
        {
            ShowInMarket();
        }
    }
}
