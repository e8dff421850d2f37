/*
 * On Android, pressing the back key, which maps to Escape, quits the application.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
    if (Application.platform == RuntimePlatform.Android) {
        if (Input.GetKey(KeyCode.Escape)) { 
            Application.Quit();  
        }
    }
	
	}
}
