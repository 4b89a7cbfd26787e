/*
 * While a ball is inside this water trigger, its drag is raised and the ball and game controller
 * are flagged as in the environment; leaving clears the flags.
 */
using UnityEngine;

public class WaterFriction : MonoBehaviour {
	public float frictionFactor;

		void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.tag =="Ball"){
			// Overwritten on every entry, so the drag applied inside is always 4.
			frictionFactor = 4f;
			
			BallData ball = other.GetComponent<BallData>();
			ball.inEnviroment = true;
			other.rigidbody.drag = frictionFactor;
			
			GameController.control.inEnviroment = true;
			}
		}
		void OnTriggerExit(Collider other)
		{
			if(other.tag =="Ball"){
			BallData ball = other.GetComponent<BallData>();
			ball.inEnviroment = false;
			// A fixed drag of 0.5 is set on exit, not the drag the ball had before it entered.
			other.rigidbody.drag =0.5f;
			
			GameController.control.inEnviroment = false;
			}
		}

}
