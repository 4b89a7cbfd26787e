using UnityEngine;

public class MovePlane : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// One push at start, against the object's local up axis.
		rigidbody.AddForce (transform.up * -4000f);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
