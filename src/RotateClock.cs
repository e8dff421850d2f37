/*
 * Spins a clock part about the vertical axis at speed degrees per second, 110 by default. Parts 0
 * and 2 turn one way and part 1 the other; any other value stays still.
 */
using UnityEngine;

[System.Serializable]
public class RotateClock : MonoBehaviour {
	
	public int clockPart;
	public float speed;
	
	
	public RotateClock(){
	speed = 110;
	}
	
	// Use this for initialization
	public virtual void  Start () {
	
	}
	
	public virtual void  Update () {
		switch(clockPart){
				
				case 0:
				
				transform.Rotate (Vector3.up * (Time.deltaTime * speed));
				break;
				
				case 1: 
				transform.Rotate (Vector3.down * (Time.deltaTime * speed));
				break;

				case 2: 
				transform.Rotate (Vector3.up * (Time.deltaTime * speed));
				break;
				
		}
	}
}
