/*
 * Runs the player's endless drive. Each frame it moves the object forward by speed*0.1 on z,
 * steers it sideways from accelerometer tilt, and keeps the camera and lights trailing behind.
 * Score grows with distance, scaled by the current multiplier bonus. Holding a touch sets speedUp,
 * which raises speed toward maxspeed and steps the multiplier up; releasing sets ended, which
 * resets the multiplier and lets speed fall back to lowSpeed. Road pieces from roadArray are
 * leapfrogged ahead every 50 units, and cars spawn 20 units ahead on a random timer that shortens
 * as speed rises. Once dood is set, Update runs Crash instead of steering, and two seconds later
 * the HUD is hidden and deadMenu appears.
 */
using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour{
	

	/// <summary>
	/// Bounds in seconds for the random gap between car spawns. Update recomputes them every frame
	/// from speed, so the inspector values only shape the first gap chosen in Start.
	/// </summary>
	public float timerCarMin = 0;
	public float timerCarMax = 0;
	
	/// <summary>
	/// The player moves speed*0.1 units per frame, and the readout shows speed*50, so a speed of 2
	/// displays as 100.
	/// </summary>
	public float speed = 2; //start speed
	public float lowSpeed = 2;
	public float maxspeed =3.5f;
	
	public Transform cam;
	public Transform lights;
	
	
	public int degrees;
	public Transform car;
	public float timer = 0;
	
	public float timerMax = 0;
	/// <summary>
	/// X positions for spawned cars; SpawnCar picks indices 0 to 2, as it also does for allCars.
	/// </summary>
	public float[] distanceArray;
	
	public float traveled;
	public float spawnRoad;
	
	public float score;
	
	
	public Transform[] roadArray;
	public Transform[] allCars;
	
	/// <summary>
	/// Set by Playercollision on an enemy hit; from then on Update calls Crash every frame.
	/// </summary>
	public bool dood;
	public bool ended;
	public bool speedUp;

	public int lastTrack;
	
	public GUIText Guitxt;
	
	public float deadTimer;
	public Transform deadMenu;
	/// <summary>
	/// Keeps the death teardown in Crash to a single run.
	/// </summary>
	public bool dead;
	public Transform burners;
	public Transform burnerOne;
	public Transform burnerTwo;
	
	public Transform[] annoyingObjects;
	/// <summary>
	/// One-based: it indexes multiPTimes and multiplierBonus at multiplier-1. It can climb to
	/// multiPTimes.Length+1, so multiplierBonus needs one more entry than multiPTimes.
	/// </summary>
	public int multiplier = 1;
	public int[] multiPTimes;
	public float multitimer;
	public TextMesh multiplierTxt;
	public float[] multiplierBonus;
	public float distance = 0;
	public int speedUpTime;
	
	public TextMesh speedTxt;
	
	public Transform indicator;
	
	public int distanceIndicator = 1000;
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 when no key exists, and 0 suppresses the new-highscore message.
	/// </summary>
	public int highscore;
	
	public Transform clock;
	public Transform gui;
	public Transform x;
	
	public bool highPosted;
	
	
	public virtual void  Start (){
		
		LumosAnalytics.RecordEvent ("My Event");
	
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Puts the camera 10 units above the player; Update then only moves it along z.
		cam.position = new Vector3(cam.position.x, transform.position.y + 10, cam.position.z);
		
		timerMax = Random.Range(timerCarMin,timerCarMax);
		Demo.HideAds();
		highscore = PlayerPrefs.GetInt("Highscore");
	}

	public virtual void  Update (){
	//back button loads the first level
	if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
			{
			Application.LoadLevel(0);
			}
	
		Vector3 lean = Vector3.zero;
		
		// After a release, the multiplier is reset and speed drops 0.1 per frame until it reaches
		// lowSpeed; for example, 3.0 falls to a lowSpeed of 2 in about ten frames.
		if((ended)){
			
			multiplier = 1;
			multiplierTxt.text = multiplier.ToString();
			
			if (speed > lowSpeed){
			speed -= 0.1f;
			}
			else {
				
				ended = false;
				speed = lowSpeed;
			
				
			}
			
			
			
		}
			
	if(dood)
	
	{
			Crash();
	
	
	}
		
	else
	
	{
		//light and cam
			cam.position = new Vector3(cam.position.x, cam.position.y, transform.position.z - 3);
			lights.position = new Vector3(lights.position.x, lights.position.y, transform.position.z - 4);
		
		
		
		//player lean
		
			if (!(transform.position.z < -1))
		{
			// Steering applies only while z is at least -1. Tilt shifts x by 0.35 times
			// acceleration.x per frame, so a tilt of 0.5 moves the player 0.175 units to the
			// right.
			lean.x = - Input.acceleration.x * 0.35f;

			TurnPlayer();
			
			transform.position = new Vector3(transform.position.x - lean.x, transform.position.y, transform.position.z);
			
			
			// The car timer runs only while steering is active and not crashing.
			timer += Time.deltaTime;
			if(timer >= timerMax){
				NewTimer();
			}
		
			///Increse speed
			
			if(speedUp==true){
				
				
				
				//multiplier
				if(multiplier < multiPTimes.Length+1){
				// Stops once the multiplier reaches multiPTimes.Length+1, which keeps the
				// multiPTimes index in range.
				Multiplier();
				}
				
				//speed
				if(speed < maxspeed && dood==false){
					// Adds 0.01 per frame while held, so going from 2 to 3 takes about 100 frames.
					speed += 0.01f;	
				
				}
			
			}
			
			} //player lean
			
			
		//touch controls
			foreach (Touch tempTouch in Input.touches)
			{
			if(tempTouch.phase == TouchPhase.Began)
				{
				speedUp = true;
				}
			
			
			if(tempTouch.phase == TouchPhase.Ended)
				{
				ended = true;
				speedUp = false;
				} 	
			}
		
			
		///road spawn
			traveled = transform.position.z - spawnRoad;
			// traveled is the distance past the last spawn point. After SpawnRoad moves spawnRoad
			// ahead by 100, the next piece is placed about 50 units in front of the player.
			if(traveled >50){
			 SpawnRoad();
			}
			
		//gui
			Guitxt.text = Mathf.FloorToInt(score).ToString();
			speedTxt.text = Mathf.FloorToInt(speed*50).ToString();
		
	}
	
		
		
	
	
		
		///always forward
		transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.z + (speed * 0.1f)));
		
			///Score
			if (dood == false){
			// Spawn gaps shrink as speed rises: at speed 2 they range from 0.3 to 2 seconds, and
			// at speed 4 from 0.15 to 1 second.
			timerCarMax = 200/(speed*50);
			timerCarMin = 30/(speed*50);
			score += (speed*0.1f)*multiplierBonus[(multiplier-1)];
			
			}
		
			//distance travelled
			distance += (speed*0.1f);
			
			
			//Speed up
			if(distance > speedUpTime){
			// Every speedUpTime units of forward travel, SpeedUp fires and the counter restarts at
			// zero.
			SpeedUp();
			distance = 0;
			}
			
			
		//Highscore indicator
		
		if(highscore <= Mathf.FloorToInt(score)  && highscore != 0 && highPosted == false){
			(indicator.GetComponent(typeof(Indentifier)) as Indentifier).fade = true;
			(indicator.GetComponent(typeof(Indentifier)) as Indentifier).txt = "new Highscore!";
			// Shows the message once, when the floored score first reaches the stored highscore.
			highPosted = true;
		}
	}
	
	

	
	
	
	/// <summary>
	/// Picks a road piece different from the previous one and moves it 100 units beyond the last
	/// spawn point.
	/// </summary>
	public virtual void SpawnRoad (){

		
		int random = Random.Range(0,roadArray.Length);
		
		while(lastTrack == random){
			random = Random.Range(0,roadArray.Length);
		}
		
		lastTrack = random;
		
		
		spawnRoad += 100;
		
		roadArray[random].position = new Vector3(0,0,spawnRoad);
		traveled = 0;
		
		}

	
	
	/// <summary>
	/// Sets the x angle from tilt rather than adding to it; a tilt of 0.2 gives -30 degrees.
	/// </summary>
	public virtual void TurnPlayer (){
	var rot = -Input.acceleration.x;
			
			rot = rot * 150;
			Quaternion quat = transform.rotation;
			
			Vector3 quatV = quat.eulerAngles;
			
			quatV.x = rot;
			
			quat.eulerAngles = quatV;
			transform.rotation = quat;
	
	}

	
	
	public virtual void NewTimer (){
	timer = 0;
	// Uses the current speed-based bounds, so faster driving brings cars sooner.
	timerMax = Random.Range(timerCarMin,timerCarMax);
	SpawnCar();
	}
	
	public virtual void SpawnCar (){

	int randomCar = Random.Range(0,3);
	int randomPointx = Random.Range(0,3);
	
	// Random.Range with ints excludes the maximum, so car and lane indices run from 0 to 2.
	Instantiate((allCars[randomCar]), new Vector3(distanceArray[randomPointx],transform.position.y,(transform.position.z+20)), Quaternion.identity);
	
	}
	
	/// <summary>
	/// Each frame the player rises 0.05, drifts 0.05 toward x = 0, and rolls 15 degrees, with the
	/// direction set by which side of centre it is on.
	/// </summary>
	public virtual void Crash (){
	
	if(transform.position.x > 0){
	
	transform.position = new Vector3(transform.position.x, transform.position.y + 0.05f, transform.position.z);
	transform.position = new Vector3(transform.position.x - 0.05f, transform.position.y, transform.position.z);
	
	
	//rotation
	
		Quaternion quat = transform.rotation;
		Vector3 V = quat.eulerAngles;
	
		V.z   = transform.rotation.eulerAngles.z - 15;
		quat.eulerAngles = V;
		transform.rotation = quat;
	
	}
	
	else
	{
		
		transform.position = new Vector3(transform.position.x, transform.position.y + 0.05f, transform.position.z);
		transform.position = new Vector3(transform.position.x + 0.05f, transform.position.y, transform.position.z);
		
		Quaternion quat = transform.rotation;
		Vector3 V = quat.eulerAngles;
		
		V.z   = transform.rotation.eulerAngles.z + 15;
		quat.eulerAngles = V;
		transform.rotation = quat;
		
	}
	
	
	deadTimer = deadTimer + Time.deltaTime;
	// deadTimer only advances during Crash, so the teardown runs about two seconds after the hit.
	if(deadTimer > 2 && dead == false)
	{
			for (int i=0; annoyingObjects.Length > i; i++)
			{
			annoyingObjects[i].renderer.enabled = false;
			}
			
			Destroy(clock.gameObject);
			indicator.renderer.enabled = false;
			gui.renderer.enabled = false;
			x.renderer.enabled = false;
			Guitxt.text = string.Empty;
			multiplierTxt.renderer.enabled = false;
			speedTxt.text = string.Empty;
			
			
			x.renderer.enabled = false;
			
			
			// Places the death menu at a fixed offset from the camera.
			Instantiate(deadMenu, new Vector3(cam.position.x+0.08f,cam.position.y-6.3f,cam.position.z+4.5f), Quaternion.identity);
	
			
			
			//menu
			dead = true;
			
		
			//ads
			Demo.ShowAds();
			Demo.MoveAdToBottomMiddle();
	}
	
	}
		
	public virtual void Multiplier (){
	
		multitimer += Time.deltaTime;
		
		// multitimer counts held time; if multiPTimes[0] is 3, the multiplier goes from 1 to 2
		// after three seconds of holding.
		if(multitimer > multiPTimes[multiplier-1]){
		multitimer = 0;
		multiplier+=1;
		multiplierTxt.text = multiplier.ToString();
			if (multiplier == 4){
			(indicator.GetComponent(typeof(Indentifier)) as Indentifier).fade = true;
			(indicator.GetComponent(typeof(Indentifier)) as Indentifier).txt = " Multiplier X4";
		
			}
			
		}
	
	}
	
	public virtual void SpeedUp(){
	

	
		// Shifts speed, lowSpeed and maxspeed up together, so the whole speed range moves up 0.2.
		lowSpeed = lowSpeed + 0.2f;
		maxspeed = maxspeed + 0.2f;
		speed = speed + 0.2f;
	
		(indicator.GetComponent(typeof(Indentifier)) as Indentifier).fade = true;
		(indicator.GetComponent(typeof(Indentifier)) as Indentifier).txt = "Speed up!";
		
	
	}
	
	

}
