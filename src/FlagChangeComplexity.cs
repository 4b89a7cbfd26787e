/*
 * Switches between two assigned flag objects so that after either call exactly one of the complex
 * and simple flags is active.
 */
using UnityEngine;

public class FlagChangeComplexity : MonoBehaviour {
	
	public GameObject complexFlag;
	public GameObject simpleFlag;
	// Use this for initialization
	void Start () {
		
	}

	public void SimpleFlag()
	{
		complexFlag.SetActive(false);
		simpleFlag.SetActive(true);
	}
	public void ComplexFlag()
	{
		complexFlag.SetActive(true);
		simpleFlag.SetActive(false);
	}
}
