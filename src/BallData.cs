/*
 * Tracks one ball's contacts: LateUpdate stores each frame's velocity so OnCollisionEnter can
 * measure an impact and play a hit sound, and trigger callbacks raise slope flags and spawn water
 * splashes scaled by speed. Hit sounds and the entry splash wait until 0.2 s past startRoundTime,
 * which this class reads but never sets.
 */
using UnityEngine;

public class BallData : MonoBehaviour {

	public 	bool onSlope; //Check If ball is on the slope
	public 	bool toEndSlope; //Check if ball is before the slope
	public  bool inEnviroment; //Check if ball is in specific enviroment

	public	int playerNumber; // Indicator Of Ball in GameController

	public	Vector3 ballLastPosition; //Last ball position before adding Force
	private	Vector3 ballLastFramePosition; //Last ball position in specific frame

	public	float factor; //variable to calculate enviroment change

	public	Vector3 axis; //axis of the ball rotation 
	
	public	Vector3 ballLastVelocity; //Ball velocity from the last frame
	
	public	AudioClip concrete;
	public	AudioClip plastic;

	public  int ColorNumber; // Color number for hud change color
	
	public	float time;
	public	float startRoundTime;

	public	bool amIaPotato; //Am I plastic or concrete
	
	private Vector3 distanceGuardVec3;
	private float timeStopGuard;
	private float timeShootableSafeguard;

	// Use this for initialization

	private void Awake()
	{
		ColorNumber = -1;	
	}

	
	private void Start () {
	
		rigidbody.maxAngularVelocity = 14f;

		// Holds the time of the last "Trawa" contact for the 0.5 s repeat check in
		// OnCollisionEnter.
		time = 0;
	}

	

	void Update () {}

	private void LateUpdate()
	{		
		// Taken after the frame's physics, so the next collision callback still sees the velocity
		// from before the impact.
		ballLastVelocity = gameObject.rigidbody.velocity;
	}
	
	void OnCollisionEnter ( Collision collision  ) {

		// Velocity change across the impact: last (5,0,0) and now (-3,0,0) give magnitude 8, so a
		// sound plays; changes up to 1 stay silent.
		Vector3 result = ballLastVelocity * -1 + rigidbody.velocity;

		if (result.magnitude > 1f)
		{
			float volumeGuard;
			// Speed 10 gives volume 0.5; from 40 up the volume is fixed at 1.
			if (gameObject.rigidbody.velocity.magnitude < 40f)
			{
				volumeGuard = gameObject.rigidbody.velocity.magnitude / 20f;
			}
			else {
				volumeGuard = 1f;	
			}
			if (collision.gameObject.name != "Trawa" && 
			    collision.gameObject.name != "NoSound" &&
			    collision.gameObject.name != "Dolek" &&
			    Time.time - startRoundTime > 0.2f) {
				if (!amIaPotato) {
					AudioSource.PlayClipAtPoint(AudioManagment.control.concreteHit, GameController.control.camera.transform.position, volumeGuard);
				}
				else {
					AudioSource.PlayClipAtPoint(AudioManagment.control.plasticHit, GameController.control.camera.transform.position, 1);	
				}
			}
			else if (collision.gameObject.name == "Trawa" && Time.time - time > 0.5f) {
					AudioSource.PlayClipAtPoint(AudioManagment.control.plasticHit, GameController.control.camera.transform.position, 1);
			}
		}

		// Set after the check above, so the gap is measured from the previous "Trawa" contact and
		// not this one.
		if (collision.gameObject.name == "Trawa") {
			time = Time.time;
		}


	}

	void OnTriggerEnter(Collider other)
	{	
		if (other.gameObject.name == "Slope") {
			onSlope = true;
		}
		else if (other.gameObject.name == "WaterFriction" && Time.time - startRoundTime > 0.2f) {
			// Strength m is speed / 20 capped at 1: speed 10 gives 0.5 and a random velocity of
			// (3, 0.5, 3) below.
			float emiterPowerMultiplier = gameObject.rigidbody.velocity.magnitude/20f;
			if (emiterPowerMultiplier > 1f) {
				emiterPowerMultiplier = 1f;
			}
			// Both effects appear 0.01 above the trigger's top face (bounds centre y plus extents
			// y), directly under the ball.
			GameObject WaterParticle = Instantiate(GameController.control.WaterSplash, new Vector3(gameObject.transform.position.x, other.collider.bounds.center.y+other.collider.bounds.extents.y + 0.01f, gameObject.transform.position.z), Quaternion.identity) as GameObject;
			WaterParticle.particleEmitter.rndVelocity = new Vector3(6 * emiterPowerMultiplier,1 * emiterPowerMultiplier,6 * emiterPowerMultiplier);
			GameObject WaterSplash = Instantiate(GameController.control.WaterSurfaceSplash, new Vector3(gameObject.transform.position.x, other.collider.bounds.center.y+other.collider.bounds.extents.y+0.01f, gameObject.transform.position.z), Quaternion.identity) as GameObject;
			WaterSplash.particleEmitter.minEnergy = emiterPowerMultiplier * WaterSplash.particleEmitter.minEnergy;
			// On entry m = 0.5 scales maxEnergy by 1.5; the same m while staying in the water
			// gives 0.75.
			WaterSplash.particleEmitter.maxEnergy = WaterSplash.particleEmitter.maxEnergy * (emiterPowerMultiplier / 0.5f + 0.5f);
			WaterSplash.particleEmitter.minEmission = WaterSplash.particleEmitter.minEmission * emiterPowerMultiplier;
			WaterSplash.particleEmitter.maxEmission = WaterSplash.particleEmitter.maxEmission * emiterPowerMultiplier;
			Destroy(WaterSplash, WaterSplash.particleEmitter.maxEnergy);
			AudioSource.PlayClipAtPoint(AudioManagment.control.waterSplash, GameController.control.camera.transform.position, 1);
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.name == "Slope") {
			onSlope = true;
		}	
		else if (other.gameObject.name == "WaterFriction") {
			// Checked on every physics step inside the water, so only a ball faster than 2 keeps
			// spawning splashes.
			if (gameObject.rigidbody.velocity.magnitude > 2f) {
				GameObject WaterSplash = Instantiate(GameController.control.WaterSurfaceSplash, new Vector3(gameObject.transform.position.x, other.collider.bounds.center.y+other.collider.bounds.extents.y+0.01f, gameObject.transform.position.z), Quaternion.identity) as GameObject;
				float emiterPowerMultiplier = gameObject.rigidbody.velocity.magnitude/20f;
				if (emiterPowerMultiplier > 1f) {
					emiterPowerMultiplier = 1f;
				}
				WaterSplash.particleEmitter.minEnergy = emiterPowerMultiplier * WaterSplash.particleEmitter.minEnergy;

				WaterSplash.particleEmitter.maxEnergy = WaterSplash.particleEmitter.maxEnergy * (emiterPowerMultiplier / 2f + 0.5f);
				WaterSplash.particleEmitter.minEmission = WaterSplash.particleEmitter.minEmission * emiterPowerMultiplier;
				WaterSplash.particleEmitter.maxEmission = WaterSplash.particleEmitter.maxEmission * emiterPowerMultiplier;
				Destroy(WaterSplash, WaterSplash.particleEmitter.maxEnergy);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "Slope") {
			// Nothing in this class clears toEndSlope or onSlope.
			toEndSlope = true;
		}
	}




}
