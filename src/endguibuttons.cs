/*
 * Drives an end-screen button. On the Player scene (loadLevel 1) it waits for dood, writes the
 * truncated score to txtScore once, and updates the stored highscore. A touch release or mouse-up
 * then plays a sound and loads a scene. When upload is "upload", it first saves the score and the
 * name typed into menu's Guitxt to PlayerPrefs and loads scene 2; otherwise it loads scene 1.
 */
using UnityEngine;


[System.Serializable]

public class endguibuttons : MonoBehaviour {
	
	public Transform selected_transform;

	public TextMesh txtScore;
	public TextMesh txtHighScore;
	public GameObject player;
	
	public int loadLevel;
	
	public bool showScoreOnce;
	
	public int score;
	
	public string upload;
	
	public GameObject menu;
	
	public AudioClip shootSound;
	
	

	public virtual void  Start (){
	
		if(loadLevel == 1){
		player = GameObject.FindGameObjectWithTag("Player");
		}
		// The highlight stays hidden until a touch begins on this button.
		selected_transform.renderer.enabled = false;
	}


	public virtual void Update () {
		// showScoreOnce, set in ShowScore, keeps this block to a single frame.
		if (loadLevel ==1 && (player.GetComponent( typeof (Player)) as Player).dood== true && showScoreOnce == false){
		
		// The int cast drops the fraction, so a score of 95.8 becomes 95.
		score = (int)((player.GetComponent( typeof (Player)) as Player).score);
		txtScore.text = score.ToString();
		
		ShowScore();
		}
		
		
		OnTouching();
		
		if (upload == string.Empty){
			Debug.Log(score);
		
		}
		
	}
	
	public virtual void OnTouching(){
	
		for(int i =0; i< Input.touchCount; i++)
		{
			Touch touch = Input.touches[i];
			Ray ray = Camera.main.ScreenPointToRay(touch.position);
			RaycastHit hit;
			
			// Raycasts up to 1000 units and reacts only when this object's own collider is hit.
			if ((Physics.Raycast(ray, out hit, 1000)) && (hit.collider.gameObject == this.gameObject))
			{
				switch (touch.phase)
				{
				case TouchPhase.Began:
				selected_transform.renderer.enabled = true;
				break;
				
				// Release hides the highlight and then acts like OnMouseUp.
				case TouchPhase.Ended:
				selected_transform.renderer.enabled = false;
				audio.PlayOneShot(shootSound);
				
				
				if(upload == "upload"){
				PlayerPrefs.SetInt("ScoreToUpload", score);
				PlayerPrefs.SetString("NameToUpload", (menu.GetComponent( typeof (Guitxt)) as Guitxt).stringToEdit);
				
				PlayerPrefs.SetString("number","upload" );
			
				Application.LoadLevel(2);
				}
				else{
				Application.LoadLevel(1);
				}
				
				break;
				
				default:
				break;
				}
			}
		}
		


	}
	
	public virtual void OnMouseUp(){
	
	audio.PlayOneShot(shootSound);
	
				if(upload == "upload"){
				Debug.Log(score);
				PlayerPrefs.SetInt("ScoreToUpload", score);
				PlayerPrefs.SetString("NameToUpload", (menu.GetComponent( typeof (Guitxt)) as Guitxt).stringToEdit);
				
		
				PlayerPrefs.SetString("number","upload" );
				
				Application.LoadLevel(2);
		}
		else {
			Application.LoadLevel(1);
	}
	}
	
	public virtual void ShowScore(){
	showScoreOnce = true;
		// Only ever raises the stored value; with 120 stored and a score of 95, 120 is kept and
		// shown.
		if(PlayerPrefs.GetInt("Highscore") < score){
		
		PlayerPrefs.SetInt("Highscore",score);
		
		}
		
	txtHighScore.text = PlayerPrefs.GetInt("Highscore").ToString();
	}
}
