/*
 * Handles player hits. An Enemy trigger or collision plays shootSound and sets dood on the Player,
 * and the trigger path also sets crashBool on the enemy. LightOff and LightOn collisions start a
 * fade of licht toward 0.1 or 0.4 intensity.
 */
using UnityEngine;


[System.Serializable]
public class Playercollision : MonoBehaviour{
	
	public Transform player;
	public Light licht;
	public bool lightOff;
	public bool lightOn;
	
	public Transform burners;
	public AudioClip shootSound;
	
	public virtual void  Start (){
	
	}

	public virtual void  Update (){
	
		// Each fade moves 0.02 per frame, so 0.4 down to 0.1 takes about fifteen frames. If both
		// flags are set, lightOff runs first.
		if(lightOff){
		if(licht.intensity > 0.1f){
		licht.intensity = licht.intensity - 0.02f;
		}
		else
		{
			licht.intensity = 0.1f;
			lightOff = false;
		}
	}
	else if(lightOn){
		if(licht.intensity < 0.4f){
		licht.intensity = licht.intensity + 0.02f;
		}
		else
		{
			licht.intensity = 0.4f;
			lightOn = false;
		}
		
	
	
	}
	
	
	}
	
	public virtual void OnTriggerEnter(Collider other){
	
		if(other.CompareTag("Enemy")){
		audio.PlayOneShot(shootSound);
		(player.GetComponent(typeof(Player)) as Player).dood = true;
		(other.gameObject.GetComponent(typeof(Enemy)) as Enemy).crashBool = true;
		}
	}

	public virtual void OnCollisionEnter(Collision other){
			if(other.gameObject.CompareTag("Enemy")){
			(player.GetComponent(typeof(Player)) as Player).dood = true;
			audio.PlayOneShot(shootSound);
			}
			
			if(other.gameObject.CompareTag("LightOff")){
			lightOff = true;

			}
			
			if(other.gameObject.CompareTag("LightOn")){
			lightOn = true;
			
			}
			
		
		}

}
