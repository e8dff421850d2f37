/*
 * Side sensor of an enemy car; an object tagged "Left" acts as the left sensor and any other as
 * the right. While something is inside, the matching lane flag on a lane-changing car is false,
 * and it becomes true again on exit.
 */
using UnityEngine;

public class EnemySideCol : MonoBehaviour {

	public bool right = true;
	public Transform car;
	 
	public void Start () {
	
	  if(CompareTag("Left"))
	   right = false;
	}
	
	
	public void Update () {
	
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(((Enemy)car.GetComponent(typeof(Enemy))).sideWays == true){
			if(right)
				((Enemy)car.GetComponent(typeof(Enemy))).rightPossible = false;
			else
				((Enemy)car.GetComponent(typeof(Enemy))).leftPossible = false;
		}
	}
	public void OnTriggerExit(Collider other)
	{
		
		if(((Enemy)car.GetComponent(typeof(Enemy))).sideWays == true){
			if(right)
				((Enemy)car.GetComponent(typeof(Enemy))).rightPossible = true;
			else
				((Enemy)car.GetComponent(typeof(Enemy))).leftPossible = true;
		
		}
	}
}
