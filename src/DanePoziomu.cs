/*
 * Per-level settings; CameraController reads the ShowWorld fields for its overview orbit.
 */
using UnityEngine;

public class DanePoziomu : MonoBehaviour {
	public float ShowWorldRange;
	public float ShowWorldSpeed;
	public float ShowWorldHeight;
	public float punktDolny = -10f;
	public int par = 3;
}
