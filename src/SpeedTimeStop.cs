/*
 * Trigger zone that resets time scale to normal and forbids time compression when a ball clone
 * enters, and allows compression again on exit.
 */
using UnityEngine;

public class SpeedTimeStop : MonoBehaviour {

	void OnTriggerEnter(Collider ball){

		if(ball.gameObject.name == "TheBall(Clone)" ||ball.gameObject.name == "TheRealBall(Clone)"){
		Time.timeScale = 1f;
		GameController.control.timeCompressionAllowed = false;
		}
	}


	void OnTriggerExit(Collider ball){

		if(ball.gameObject.name == "TheBall(Clone)" ||ball.gameObject.name == "TheRealBall(Clone)"){
			GameController.control.timeCompressionAllowed = true;
		}
	}
	
}
