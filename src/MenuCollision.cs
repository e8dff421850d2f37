/*
 * Destroys its object after one second, or at once when it hits an object tagged "crap", which it
 * also destroys.
 */
using UnityEngine;

public class MenuCollision : MonoBehaviour {

	public float timer;

	public MenuCollision()
	{
		timer = 1;
	}

	public void Start () {
	
	}
	
	public void Update () {
		if(timer < 0)
			Kaput();
		else
			timer -= Time.deltaTime;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("crap"))	
		{
			Destroy(other.gameObject);
			Kaput();
		}
		
	}
	public void Kaput ()
	{
		Destroy(gameObject);
	}
}
