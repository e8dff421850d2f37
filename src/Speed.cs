/*
 * Makes an object jitter by flipping between two poses at a random interval. Each flip moves it
 * distance along local z and rolls it 30 degrees, and the next flip undoes it.
 */
using UnityEngine;

[System.Serializable]
public class Speed : MonoBehaviour {

	public float timer;
	public Texture[] texture;
	public bool test;
	public int sort;
	public float distance;
	public float time;
	
	public virtual void  Start () {
		// Both values are drawn per instance, so copies of the object fall out of step with each
		// other.
		distance = Random.Range(0.03f,0.05f);
		
		time = Random.Range(0.07f,0.1f);
		
		
		// Sort 1 starts in the opposite phase, moved back 0.1 and pitched to -30 degrees, so the
		// next flip moves it forward first.
		if(sort == 1)
		{
			test = true;
			
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
			
			transform.localEulerAngles = new Vector3(-30, transform.localEulerAngles.y, transform.localEulerAngles.z);
		}
		
		
	}
	
	public virtual void Update () {
	
	timer += Time.deltaTime;
	
		if(timer> time){
		SwitchImage();
		timer = 0;
		}
	
	
	}
	
	public virtual void SwitchImage(){

	if(test==true){
		transform.localPosition = transform.localPosition + new Vector3(0,0,distance);
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + 30);
		test = false;
		
	}
	else
	{
		transform.localPosition = transform.localPosition - new Vector3(0,0,distance);
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - 30);
		test = true;
	
	}
	
	
	
	}
}
