/*
 * A touch or mouse button that loads the level numbered levelToLoad. A touch that begins on its
 * own collider shows the overlay, and a touch that ends on it loads the level and plays a sound.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	public int levelToLoad;
	public Transform overlay;
	public AudioClip shootSound;

	public void Start(){
		overlay.renderer.enabled = false;
	}

	public void Update(){
    	OnTouching();

	}

	public void OnTouching(){
		foreach (Touch touch in Input.touches) {
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			RaycastHit hit;

			// Only a hit within 1000 units on this object's own collider counts.
			if(Physics.Raycast(ray, out hit, 1000) && hit.collider.gameObject == gameObject){
				if(touch.phase == TouchPhase.Began){
					overlay.renderer.enabled = true;
				}

				if(touch.phase == TouchPhase.Ended){
					Application.LoadLevel(levelToLoad);
					overlay.renderer.enabled = false;
					audio.PlayOneShot(shootSound);
				}
			}
		}		
	}

    public void OnMouseUp ()
    {
		Application.LoadLevel(levelToLoad);
		audio.PlayOneShot(shootSound);

	}
}
