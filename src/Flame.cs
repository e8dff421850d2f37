/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class Flame : MonoBehaviour {

	public void Start () {
	
	}
	
	public void Update () {
	
	}
}
