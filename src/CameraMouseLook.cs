/*
 * Mouse-look for a camera: it locks and hides the cursor, then sets the local rotation from
 * accumulated yaw and pitch, starting at -90 pitch and 180 yaw.
 */
using UnityEngine;

public class CameraMouseLook : MonoBehaviour
{
	public float mouseSensitivity = 30.0f;
	float xRotation = -90.0f;
	float yRotation = 180.0f;

	void Start( )
	{
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		transform.localRotation = Quaternion.Euler( xRotation, yRotation, 0.0f );
	}

	void Update( )
	{
		float mouseX = Input.GetAxis( "Mouse X" ) * mouseSensitivity * Time.deltaTime;
		float mouseY = Input.GetAxis( "Mouse Y" ) * mouseSensitivity * Time.deltaTime;

		yRotation += mouseX;
		xRotation -= mouseY;

		// Pitch is kept within ±90 so the view cannot flip over the top.
		xRotation = Mathf.Clamp( xRotation, -90.0f, 90 );

		transform.localRotation = Quaternion.Euler( xRotation, yRotation, 0.0f );
	}
}
