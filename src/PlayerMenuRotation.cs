/*
 * Hides ads on start and spins the object 2 degrees about y every frame, so the turn rate follows
 * the frame rate.
 */
using UnityEngine;


[System.Serializable]
public class PlayerMenuRotation : MonoBehaviour{
	
	public virtual void  Start (){
	
	Demo.HideAds();
	

	
	}
	
	public virtual void  Update (){
		Quaternion quat = transform.rotation;
		Vector3 V = quat.eulerAngles;
	
		V.y   = transform.rotation.eulerAngles.y +2;
		quat.eulerAngles = V;
		transform.rotation = quat;
	}

}
