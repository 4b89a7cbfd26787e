/*
 * Drives a cloth's external acceleration: a constant push along x every frame, plus a one-frame
 * gust of 100 along z at random intervals of 5 to 19 whole seconds.
 */
using UnityEngine;

public class FlagaClothScript : MonoBehaviour {
	private int randTime;
	private float timePassed;
	private InteractiveCloth Flaga;
	
	// Use this for initialization
	void Awake () {
		// Random.Range with ints excludes the upper bound, so the wait is 5 to 19.
		randTime = Random.Range(5,20);
		timePassed = 0;
		Flaga = this.gameObject.GetComponent<InteractiveCloth>();
	}
	void Start()
	{
		// Start runs after Awake, so this replaces the zero set there and makes the first Update
		// fire a gust at once.
		timePassed = 100;
	}
	
	// Update is called once per frame
	void Update () {
		timePassed+=Time.deltaTime;
		if(timePassed>randTime)
		{
			Flaga.externalAcceleration = new Vector3(6.31f,0,100);
			// The timer and a fresh interval restart only when a gust fires, so the gust lasts
			// exactly one frame.
			timePassed=0;
			randTime = Random.Range(5,20);
		}
		else
		{
			Flaga.externalAcceleration = new Vector3(6.31f,0,0);
		}
	}
}
