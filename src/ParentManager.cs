/*
 * Lists child prefabs, each with the local position, rotation and scale to place it at.
 */
using UnityEngine;

public class ParentManager : MonoBehaviour {

	[System.Serializable]
	public class ChildInfo {
		public Transform prefab;
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
	}

	public ChildInfo[] childsInfo;
}
