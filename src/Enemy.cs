/*
 * An enemy car that moves forward along z every frame at a random speed bounded by the player's
 * speed. It is destroyed, together with its coll object, once its z reaches 7 less than the
 * player's or the player's dood flag is set. Other scripts set its speed, crashBool and lane
 * flags.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public float speed = 1.2f;
	public bool hit = false;
	public GameObject player;
	public GameObject coll;
	public float timer;
	public float timerEnded;
	public float side;
	public bool moveRight = false;
	public bool moveLeft = false;
	public bool rightPossible = true;
	public bool leftPossible = true;
	public bool moved = false;
	public bool sideWays = false;
	public bool crashBool = false;
	public float maxSpeed = 1.5f;

	public void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		// Worked example: a player speed of 10 gives (10 - 2) / 2 * 0.75 + 1.5 = 4.5 as the upper
		// bound for the random speed.
		maxSpeed = ((Player)player.GetComponent(typeof(Player))).speed - 2;
		maxSpeed /= 2;
		maxSpeed *= .75f;
		maxSpeed += 1.5f;

		speed = Random.Range(0.7f, maxSpeed);
		timerEnded = Random.Range(.5f, 4.0f);
		side = transform.position.x;
		// The integer Random.Range excludes its maximum, so the values 0 to 5 give a one in six
		// chance that this car changes lanes.
		var random = Random.Range(0, 6);
		if(random == 1)
			sideWays = true;
	}
	
	public void Update ()
	{
		if(sideWays)
			{
				timer += Time.deltaTime;
				if(timer > timerEnded)
					if(!moved)
						MoveSide();

				// Slides 0.03 per frame until it is 1.5 left of its starting lane, then snaps
				// exactly there and clears the tilt.
				if(moveLeft){
					if(transform.position.x > side-1.5f)
					{
						Vector3 position = transform.position;
						position.x -= 0.03f;
						transform.position = position;
					} else {
						Vector3 position = transform.position;
						position.x = side-1.5f;
						transform.position = position;
						moveLeft = false;

						var newQuaternion = transform.rotation; 
				     	var euler = newQuaternion.eulerAngles;
				        euler.x = 0;
				        newQuaternion.eulerAngles = euler;
				        transform.rotation = newQuaternion;
				    }
				}
				else if(moveRight){
					if(transform.position.x < side+1.5f)
					{
						Vector3 position = transform.position;
						position.x +=0.03f;
						transform.position = position;
					} else {
						Vector3 position = transform.position;
						position.x = side+1.5f;
						transform.position = position;
						moveRight = false;

						var newQuaternion = transform.rotation; 
				     	var euler = newQuaternion.eulerAngles;
				        euler.x = 0;
				        newQuaternion.eulerAngles = euler;
				        transform.rotation = newQuaternion;
				    }
				}
			}

		if(crashBool)
			Crash();

		Vector3 forward = transform.position;
		forward.z += speed * 0.1f;
		transform.position = forward;

		if(transform.position.z <= player.transform.position.z -7 || ((Player)player.GetComponent(typeof(Player))).dood == true){
			Destroy(coll);
			Destroy(gameObject);
		}

	}

	public void MoveSide(){
		// Setting moved first makes the lane change a one-time attempt: if the target lane is
		// blocked at that moment, the car never tries again.
		moved = true;
		// Lanes sit at x = -1.5, 0 and 1.5 and are compared exactly. Left and middle lanes only
		// move right and the right lane only moves left, each tilted 15 degrees about x toward the
		// move.
		if(side == -1.5f)
		{
			if(rightPossible == true)
			{
				moveRight = true;
					
				var newQuaternion = transform.rotation; 
		     	var euler = newQuaternion.eulerAngles;
		        euler.x = -15;
		        newQuaternion.eulerAngles = euler;
		        transform.rotation = newQuaternion;
			}
		}
		else if(side == 0)
		{
			if(rightPossible == true)
			{
				moveRight = true;
					
				var newQuaternion = transform.rotation; 
		     	var euler = newQuaternion.eulerAngles;
		        euler.x = -15;
		        newQuaternion.eulerAngles = euler;
		        transform.rotation = newQuaternion;
			}
		}
		else if(side == 1.5f)
		{
			if(leftPossible == true)
			{
				moveLeft = true;
					
				var newQuaternion = transform.rotation; 
		     	var euler = newQuaternion.eulerAngles;
		        euler.x = 15;
		        newQuaternion.eulerAngles = euler;
		        transform.rotation = newQuaternion;
			}
		}
	}

	public void Crash()
	{
		if(speed > 0)
		{
			speed = speed - 0.005f;
			
			// Each frame, speed drops by 0.005 and the yaw grows by three times the remaining
			// speed, so a car at speed 1 spins for 200 frames while the spin slows.
			var yaw = transform.rotation.eulerAngles.y + speed*3;
			             
			var newQuaternion = transform.rotation; 
	     	var euler = newQuaternion.eulerAngles; 
	        euler.y = yaw;
	        newQuaternion.eulerAngles = euler;
	        transform.rotation = newQuaternion;

		} else speed = 0;
	}
}
