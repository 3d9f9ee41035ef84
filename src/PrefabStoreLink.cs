/*
 * Opens the store's market screen when this object is clicked, or when an object tagged Player
 * enters its trigger or collides with it.
 */
using UnityEngine;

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
    void OnMouseDown()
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
        // For a collision the other object's transform tag is checked. For a trigger the
        // collider's own tag is checked.
        if (col.transform.CompareTag("Player"))
        {
            ShowInMarket();
        }
    }
}
