using UnityEngine;

public class WaterSurfaceSplashScript : MonoBehaviour {
	
	public float emmisionTime; //equal to duration of effect
	public float lifeTime;	//time
	private float startTime;
	// Use this for initialization
	void Awake () {
	
		// Set in Awake, so lifeTime counts scaled seconds from creation.
		startTime = Time.time;	
	}
	
	void Start()
	{
		// maxEnergy is the longest particle life, so emmisionTime is the effect's duration.
		emmisionTime = gameObject.GetComponent<ParticleEmitter>().maxEnergy;
	}
	// Update is called once per frame
	void Update () {
	
		lifeTime = Time.time - startTime;
	}
}
