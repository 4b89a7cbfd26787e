/*
 * Flings whatever enters its trigger by swinging the arm 2 degrees per physics step about x. Once
 * the angle passes 320 it adds 10 along the arm's forward axis to the object's velocity, then
 * swings back until the angle drops below 271.
 */
using UnityEngine;

public class catapult : MonoBehaviour {
	private Vector3 myPosition;
	private bool go,close;
	
	private GameObject whatIsCatapulted;
	
	void FixedUpdate () {
		if(go||close){
		
			if(go){
				// Euler x is read in the 0 to 360 range, so these thresholds assume the arm rests
				// near 270.
				if(transform.rotation.eulerAngles.x>320) {close = true; go=false;
					whatIsCatapulted.gameObject.rigidbody.velocity+=transform.forward*10;
					return;
				}
			}
			if(close){
				if(transform.rotation.eulerAngles.x<271)	{close=false; return;}
			}
			
		
		
		if(close)
			transform.Rotate(-2,0,0);
		else
			transform.Rotate(2,0,0);
		}
	}
	void Start () {
		// Lowers the centre of mass 0.1 below the object's origin.
		rigidbody.centerOfMass = new Vector3(0,-0.1f,0);
	}
	void Update () {
		
	}
	void OnTriggerEnter(Collider other)
	{
		whatIsCatapulted = other.gameObject;
		go = true;
	}
}
