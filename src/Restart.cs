/*
 * Exposes a public method that ends the game through the shared game controller.
 */
using UnityEngine;

public class Restart : MonoBehaviour {
	
	public void DoRestart()
	{
		GameController.control.EndGame();
	}
}
