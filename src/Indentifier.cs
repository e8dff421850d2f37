/*
 * Reusable fading text that starts invisible. Whenever fade is set, it shows txt and fades the
 * material from its original color to transparent over duration seconds.
 */
using UnityEngine;
using System.Collections;

public class Indentifier : MonoBehaviour {

		public float _time = 3.0f;
		public Color colorStart;
		public Color colorOrigin;
		public Color colorEnd;
		public float duration = 2.75f;
		public bool fade = false;
		public string txt = "start";
		public TextMesh textje;
		public float timer = 3;
		public bool start = true;
		public bool bussy = false;
 
	    public void Start () {
	    	colorOrigin = renderer.material.color;
	    	// colorEnd holds its inspector value here, which sets the starting look until the
	    	// first Reset overwrites it.
	    	renderer.material.color = colorEnd;
	    }


	    public void Update () {
			if(fade)
		    {
				Reset();
				fade = false;
			}

		}
	    public void Reset(){
	    	// bussy stays true while a fade runs, so requests made during a fade are dropped, not
	    	// queued.
	    	if(!bussy)
	    	{
		    	textje.text = txt;
		    	colorStart= colorOrigin;
				colorEnd = new Color(colorStart.r,colorStart.g,colorStart.b, 0);	
				StartCoroutine(FadeOut());
			}
	    }

		public IEnumerator FadeOut() {
			float t = 0;
			while(t < duration) {
				bussy = true;
				renderer.material.color = Color.Lerp(colorStart, colorEnd, t / duration);
				yield return null;
				t += Time.deltaTime;
			}
			bussy = false;
		}
}
