/*
 * Sets the game controller's noStop flag while a ball belonging to the current player is inside
 * this trigger, and clears it when that ball leaves.
 */
using UnityEngine;

public class NoStop : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		// The tag check comes first, so BallData is read only from ball objects.
		if(other.gameObject.tag =="Ball"){
			BallData ball = other.gameObject.GetComponent<BallData>();
			
			if(ball.playerNumber == GameController.control.playerNumber)
			{
				GameController.control.noStop= true;
			}
			
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag =="Ball"){
			BallData ball = other.gameObject.GetComponent<BallData>();
			
			if(ball.playerNumber == GameController.control.playerNumber)
			{
				GameController.control.noStop = false;
			}
		}
	}
}
