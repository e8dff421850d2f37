/*
 * A menu car that moves 0.2 units along x every frame.
 */
using UnityEngine;

public class MenuCar : MonoBehaviour {

	public void Start () {
	
	}
	
	public void Update () {
		Vector3 position = transform.position;
		position.x += 0.2f;
		transform.position = position;
	}
}
