using UnityEngine;

/// <summary>
/// Marks the menu scene, where the fight runs as a backdrop.
/// </summary>
public class NMenu : MonoBehaviour {
	public static NMenu Instance;

	void Awake() {
		Instance = this;
	}
}
