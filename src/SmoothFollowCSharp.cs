/*
 * Keeps the camera behind and above the plane chosen by awakeinst.Instance.idPlane, easing its yaw
 * and height toward the target's each frame.
 */
using UnityEngine;

public class SmoothFollowCSharp : MonoBehaviour {

	public Transform[] target;
	public float maxdistance;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;


	void Start (){


	}

	void LateUpdate (){
		// Distance grows by one unit per second up to maxdistance; a value that starts above it
		// snaps down to it.
		if (distance < maxdistance){
			distance += Time.deltaTime;
		} else {
			distance = maxdistance;
		}

		float wantedRotationAngle = target[awakeinst.Instance.idPlane].eulerAngles.y;
		float wantedHeight = target[awakeinst.Instance.idPlane].position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// With rotationDamping at 3 and 0.02 s per frame, each frame closes 6% of the remaining
		// yaw gap.
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		transform.position = target[awakeinst.Instance.idPlane].position;
		transform.position -= currentRotation * Vector3.forward * distance;

		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

		transform.LookAt (target[awakeinst.Instance.idPlane]);
	}
}
