/*
 * Activates the character model at the store's selected index; the other entries keep their scene
 * state.
 */
using UnityEngine;

public class SkinChanger : MonoBehaviour {

    public GameObject[] chars;


	// Use this for initialization
	void Start () {
        if (chars.Length > 0)
        {
            chars[StoreInterface.Instance.selectedCharacter].SetActive(true);
        }
    }

}
