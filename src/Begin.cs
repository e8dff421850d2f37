/*
 * Runs the start countdown. While the timer counts down from 3, a hand hint swaps between two
 * materials every half second. Once the timer drops below 1.1, the hand is destroyed, the text
 * becomes "Go!" and the object fades to transparent over 2.75 seconds before destroying itself.
 */
using UnityEngine;
using System.Collections;

public class Begin : MonoBehaviour {

		public float _time = 3.0f;
		public Color colorStart;
		public Color colorOrigin;
		public Color colorEnd;
		float duration = 2.75f;
		public bool fade = false;
		public string txt = "start";
		public TextMesh textje;
		public float timer = 3;
		public bool start = true;
		public Transform hand;
		public Material[] material;
		public float handTime;
		public int i = 1;
 
	    public void Start() {
	    	colorOrigin = renderer.material.color;
	    	textje.text = txt;
	    }


	    public void Update () {


			if(start){
				if(timer >= 1.1f){
					handTime += Time.deltaTime;
					timer -= Time.deltaTime;
				} else {
		    		// With the default timer of 3, this branch is reached after about 1.9 seconds,
		    		// and clearing start keeps it from running twice.
		    		Destroy(hand.gameObject);
					txt = "Go!";
					textje.text = txt;
					Reset();
					start = false;
				}

	
				if(handTime > 0.5f){
					// i alternates between 0 and 1, so the material array needs at least two
					// entries.
					switch (i){
						case 0:
							hand.renderer.material = material[i];
							i = 1;
						break;
						case 1:
							hand.renderer.material = material[i];
							i = 0;
						break;
					}
					handTime = 0;

				}
			}

			if(fade)
		    {
				Reset();
				fade = false;
			}

		}
	    public void Reset(){
	    	textje.text = txt;
	    	colorStart= colorOrigin;
			colorEnd = new Color(colorStart.r,colorStart.g,colorStart.b, 0);	
			StartCoroutine(FadeOut());
	    }

		public IEnumerator FadeOut() {
			float t = 0;
			while(t < duration) {
				renderer.material.color = Color.Lerp(colorStart, colorEnd, t / duration);
				yield return null;
				t += Time.deltaTime;
			}
		    Destroy(gameObject);
		}
}
