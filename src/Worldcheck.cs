using UnityEngine;

[System.Serializable]

public class Worldcheck : MonoBehaviour {
	
	public GameObject car;

	
	// Use this for initialization
	public virtual void Start () {
	
	car = GameObject.FindGameObjectWithTag("Player");
	

	}	
		
	
	
	// Update is called once per frame
	public virtual void Update () {
		
		if(car.transform.position.z > transform.position.z  + 110)
		{
		Destroy(gameObject);
		}
	
		
	}
}
