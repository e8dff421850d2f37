/*
 * Sets the object's yaw to degrees once at start and keeps its other rotation angles.
 */
using UnityEngine;


[System.Serializable]
public class TurnVehicle : MonoBehaviour {
	
	public int degrees;
	public Color[] colors;
	
	// Use this for initialization
	public virtual void Start () {
		Quaternion quat = transform.rotation;
		Vector3 V = quat.eulerAngles;
	
		V.y   = degrees;
		quat.eulerAngles = V;
		transform.rotation = quat;
	
	}
	
}
