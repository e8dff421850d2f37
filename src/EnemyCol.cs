/*
 * Front trigger of an enemy car: on touching another car, its own car takes on that car's speed,
 * so it follows rather than overtaking.
 */
using UnityEngine;

public class EnemyCol : MonoBehaviour
{
	public Transform car;
	public float speed = 0;
	public bool hit = false;
	
	public void Start () {
	
	}
	
	public void Update () {
		if(hit)
			speed -= 0.03f;
	}

	public void OnTriggerEnter(Collider other)
	{
		var go = other.collider.gameObject;
		speed = ((Enemy)go.GetComponent(typeof(Enemy))).speed;
		((Enemy)car.GetComponent(typeof(Enemy))).speed = speed;

		
	}
}
