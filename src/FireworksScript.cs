using UnityEngine;

public class FireworksScript : MonoBehaviour {
	private ParticleSystem SubEmiter;
	private float time;
	// Use this for initialization
	void Start () {
		Destroy(this.gameObject,4);
		SubEmiter = this.gameObject.GetComponentsInChildren<ParticleSystem>()[1];
		time = 0;
	}
	
	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		if(time>0.5f){
		// Size falls from 0.5 at 0.5 s to 0 at 4 s, when the object is destroyed.
		SubEmiter.startSize = 0.5f*((3.5f/(3.5f+(time-0.5f))*2)-1);
		}
	}
}
