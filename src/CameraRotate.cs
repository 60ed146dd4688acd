/*
 * Keeps this camera rig on the ball's position at each physics step. Each frame it turns the rig
 * about the vertical axis from the "horizontalRotate" input, scaled by turnSpeed and frame time.
 */
using Scripts;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CameraRotate : MonoBehaviour {
	public Transform ball;
	public float turnSpeed = 1.0f;

	public float m_LookAngle { get; set; }

	void FixedUpdate () {
		transform.position = ball.transform.position;
    }

	void Update(){
		float x = CrossPlatformInputManager.GetAxis ("horizontalRotate");
		m_LookAngle = m_LookAngle + x * turnSpeed * Time.deltaTime;
		Quaternion rot = Quaternion.Euler (0f, m_LookAngle, 0f);
		transform.localRotation = rot;
	}

}
