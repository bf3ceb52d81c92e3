/*
 * Plain data: a named path, its flag and four waypoint arrays, filled by Scene.
 */
using UnityEngine;

//敵機路徑
public class EnemyPath : MonoBehaviour {
	public string pathName;
	public bool isMultiPath;
	public Vector3[] singlePath;
	public Vector3[] multiPath;
	public Vector3[] thirdPath;
	public Vector3[] fourthPath;
}
