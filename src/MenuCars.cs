/*
 * Spawns menu cars at random intervals, alternating between two spawn points and picking one of
 * three car prefabs at random. It also quits on the Android back key.
 */
using UnityEngine;

public class MenuCars : MonoBehaviour {

	public  float randTime;
	public Transform[] cars;
	public Transform[] spawn;
	public int i = 0;

	public void Start () {
	randTime = Random.Range(0.1f, 1.0f);
	}
	
	public void Update () {
    if (Application.platform == RuntimePlatform.Android) {
        if (Input.GetKey(KeyCode.Escape)) { 
            Application.Quit();  
        }
    }


		randTime -= Time.deltaTime;
		if(randTime < 0)
			SpawnCar();
	}

	public void SpawnCar()
	{
		if(i == 0)
			i = 1;
		else
			i = 0;

		randTime = Random.Range(0.0f, 2.5f);
		// The integer range excludes 3, so cars needs at least three entries and spawn at least
		// two.
		var random = Random.Range(0, 3);

		Instantiate(cars[random], new Vector3(spawn[i].position.x, spawn[i].position.y, spawn[i].position.z), Quaternion.identity);
	}
}
