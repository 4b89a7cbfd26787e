/*
 * Turns this object's Light on or off at start to match the saved lightOnOff setting.
 */
using UnityEngine;

public class SimpleLight : MonoBehaviour {
	
	
	// Use this for initialization
	void Start ()
	{
		

		
		if( !GameData.savedData.lightOnOff)
		{
			GetComponent<Light>().enabled = false;
		}
		
		else
		{
			GetComponent<Light>().enabled = true;
		}
	}
	
	
	
	
}
