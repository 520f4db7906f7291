using UnityEngine;

/// <summary>
/// Turns the camera by the device's tilt while rotation is enabled (the menus), and publishes the
/// turned camera's forward direction and a tilt factor, by which the menu octagon follows it. While
/// disabled (play) it leaves the camera to the player and reports the neutral values.
/// </summary>
public class GyroController : MonoBehaviour
{
	public Transform cameraTransform;

	/// <summary>
	/// The camera's turn in degrees for a full tilt.
	/// </summary>
	public float maxTiltAngle = 15f;

	/// <summary>
	/// The share of the remaining turn made each frame.
	/// </summary>
	public float smoothing = 0.2f;

	public Vector3 cameraForwardDir = Vector3.forward;

	public float tiltFactor = 0f;

	private bool enableRotation;

	private Quaternion baseRotation = Quaternion.identity;

	private Vector2 tilt;

	public bool EnableRotation
	{
		get
		{
			return enableRotation;
		}
		set
		{
			if (value && !enableRotation)
			{
				baseRotation = cameraTransform.localRotation;
				tilt = Vector2.zero;
			}
			enableRotation = value;
			if (!enableRotation)
			{
				cameraForwardDir = Vector3.forward;
				tiltFactor = 0f;
			}
		}
	}

	void Update()
	{
		if (!enableRotation)
		{
			return;
		}

		// A device held still face up reads (0, 0, -1); x and y grow as it tilts.
		Vector3 acceleration = Input.acceleration;
		Vector2 target = new Vector2(Mathf.Clamp(acceleration.x, -1f, 1f), Mathf.Clamp(acceleration.y, -1f, 1f));
		tilt = Vector2.Lerp(tilt, target, smoothing);

		Quaternion tiltRotation = Quaternion.Euler(-tilt.y * maxTiltAngle, tilt.x * maxTiltAngle, 0f);
		cameraTransform.localRotation = baseRotation * tiltRotation;

		cameraForwardDir = tiltRotation * Vector3.forward;
		tiltFactor = Mathf.Clamp01(tilt.magnitude);
	}
}
