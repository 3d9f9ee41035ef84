using UnityEngine;

/// <summary>
/// A hero's factors, set in the inspector on its prefab; GameController scales the default moves by
/// them.
/// </summary>
public class CharacterScript : MonoBehaviour {
	public float health = 1f;
	public float speed = 0.5f;
	public float power = 1f;

	public float GetHealth() {
		return health;
	}

	public float GetSpeed() {
		return speed;
	}

	public float GetPower() {
		return power;
	}
}
