using UnityEngine;

/// <summary>
/// Marks an aim point; GameController reads the box a ball must be in for this point to set the
/// aim. An unlimited side always passes.
/// </summary>
public class LookAtPointCoordinates : MonoBehaviour {
	public Vector3 smallerThan;
	public Vector3 greaterThan;
	public bool unlimitedSmaller;
	public bool unlimitedGreater;
}
