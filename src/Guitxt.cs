/*
 * Player-name text field that starts from the name saved under "NameToUpload" in PlayerPrefs, if
 * any. It draws a centered box half the screen wide, limited to 7 characters.
 */
using UnityEngine;

public class Guitxt : MonoBehaviour {

    public string stringToEdit;
    public GUISkin customSkin;
    public string namet;

    public void Start(){
       namet = PlayerPrefs.GetString("NameToUpload");
        if(namet != string.Empty)
            stringToEdit = namet;

    }

    public void OnGUI ()
    {
        GUI.skin = customSkin;
        
        stringToEdit = GUI.TextArea (new Rect ( Screen.width/2-Screen.width/4, Screen.height/2-150, Screen.width/2, 100 ), stringToEdit, 7);
    }
}
