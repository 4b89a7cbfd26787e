using UnityEngine;

public class SimpleLight : MonoBehaviour {
	
	
	// Use this for initialization
	void Start ()
	{
		

		
		// The flag is inverted here: true turns the light off.
		if( GameData.savedData.lightOnOff)
		{
			GetComponent<Light>().enabled = false;
		}
		
		else
		{
			GetComponent<Light>().enabled = true;
		}
	}
	
	
	
	
}
