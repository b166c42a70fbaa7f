using UnityEngine;

/// <summary>
/// Walks and turns the player from InputAxisWrapper: the move stick moves the body (through its
/// CharacterController when it has one) at Speed, the look stick turns the body left and right and
/// the head up and down, scaled by the sensitivity setting. Each shot adds recoil to deltaFire,
/// which lifts the view and fades out.
/// </summary>
public class CharacterMoveAndLook : Singleton<CharacterMoveAndLook>, IDestroyable
{
	/// <summary>
	/// Walking speed in units per second; ZoomControl slows it while zoomed.
	/// </summary>
	public float Speed = 4f;

	/// <summary>
	/// Degrees per second for a full look stick at sensitivity 1.
	/// </summary>
	public float LookSpeed = 3f;

	/// <summary>
	/// Turned up and down; the main camera when not set.
	/// </summary>
	public Transform Head;

	/// <summary>
	/// Crosshair shown while showsight is true (hidden through most scopes).
	/// </summary>
	public GameObject Crosshair;
	public bool showsight = true;

	/// <summary>
	/// Recoil: each shot adds to it, it lifts the view by a tenth of a degree per unit and fades
	/// by half about every 0.15 seconds.
	/// </summary>
	public float deltaFire;

	public float MinPitch = -80f;
	public float MaxPitch = 80f;

	private float yaw;
	private float pitch;
	private CharacterController controller;

	private void Start()
	{
		controller = GetComponent<CharacterController>();
		yaw = transform.eulerAngles.y;
		if (Head == null && Camera.main != null)
		{
			Head = Camera.main.transform;
		}
	}

	private void Update()
	{
		if (Crosshair != null && Crosshair.activeSelf != showsight)
		{
			Crosshair.SetActive(showsight);
		}

		float sensitivity = PlayerBinaryDataManager.SettingsData.SensitivityLevel;
		yaw += InputAxisWrapper.GetAxis("Mouse X") * sensitivity * LookSpeed * Time.deltaTime;
		pitch = Mathf.Clamp(pitch - InputAxisWrapper.GetAxis("Mouse Y") * sensitivity * LookSpeed * Time.deltaTime, MinPitch, MaxPitch);
		deltaFire = Mathf.Lerp(deltaFire, 0f, Mathf.Clamp01(Time.deltaTime * 5f));

		transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		if (Head != null && Head != transform)
		{
			Head.localRotation = Quaternion.Euler(Mathf.Clamp(pitch - deltaFire * 0.1f, MinPitch, MaxPitch), 0f, 0f);
		}

		Vector3 forward = transform.forward;
		forward.y = 0f;
		Vector3 right = transform.right;
		right.y = 0f;
		Vector3 move = (forward.normalized * InputAxisWrapper.GetAxis("Vertical") + right.normalized * InputAxisWrapper.GetAxis("Horizontal"));
		if (move.sqrMagnitude > 1f)
		{
			move.Normalize();
		}
		move *= Speed * Time.deltaTime;
		if (move == Vector3.zero)
		{
			return;
		}
		if (controller != null && controller.enabled)
		{
			controller.Move(move);
		}
		else
		{
			transform.position += move;
		}
	}
}
