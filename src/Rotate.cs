/*
 * Spins the object about its own vertical axis by rotationSpeed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	public float rotationSpeed = 25f;
	
	void Start () {
	
	}
	
	void Update () {
		transform.RotateAround(transform.position, Vector3.up, rotationSpeed * RealTime.deltaTime);
	}
}
