/*
 * Sets a transform's local Euler angles from three separate floats.
 */
using UnityEngine;

public static class TransformExtensions {

	public static void SetLocalEulerAngles(this Transform transform, float x, float y, float z){
		transform.localEulerAngles = new Vector3(x, y, z);
	}
}
