using UnityEngine;

//Class that is suporting many functions connected to Transform.position
public static class TransformPositionExtend
{
	public static void SetPosition(this Transform trans, float x, float y, float z) {
		trans.position = new Vector3 (x,y,z);
	}

	public static void SetPosition(this Transform trans, Vector3 newPosition) {
		trans.position = newPosition;
	}

	public static void AddToPosition(this Transform trans, float x, float y, float z) {
		trans.position = new Vector3 (trans.position.x + x, trans.position.y + y, trans.position.z + z);
	}

	public static void AddToPosition(this Transform trans, Vector3 newPosition) {
		trans.position = new Vector3 (trans.position.x + newPosition.x, trans.position.y + newPosition.y, trans.position.z + newPosition.z);
	}

	/// <summary>
	/// rotationStep is an absolute yaw in degrees, not an increment. The position is fully
	/// recomputed, so the previous transform state is discarded.
	/// </summary>
	public static void RotateAround(this Transform trans, Vector3 center, Vector3 moveDirection, float rotationStep, float radius) {
		trans.position = center;
		trans.rotation = Quaternion.Euler(0,rotationStep,0);
		trans.Translate(moveDirection * radius);
		trans.LookAt (center);
	}
	
	//Check if all x,y,z transofrm positions are bigger than parameter vector3 positions 
	public static bool IsBiggerThan(this Transform trans, Vector3 doPorownania){
		if (trans.position.x > doPorownania.x) {
			if (trans.position.y > doPorownania.y) {
				if (trans.position.z > doPorownania.z) {
					return true;
				}
			}
		}
		return false;
	}
	//Check if all x,y,z transform positions are smaller than parameter vector3 positions 
	public static bool IsSmallerThan(this Transform trans, Vector3 doPorownania){
		if (trans.position.x < doPorownania.x) {
			if (trans.position.y < doPorownania.y) {
				if (trans.position.z < doPorownania.z) {
					return true;
				}
			}
		}
		return false;
	}
}
