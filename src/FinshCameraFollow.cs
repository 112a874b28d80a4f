/*
 * Orbits a camera rig around Target at a zoomable distance. Initialize may add a paper filter,
 * loads a per-scene post-processing profile and adds an outliner to the child camera.
 * OnStartBattle seeds the angles and snaps the rig into place, and from then on LateUpdate follows
 * the target each frame. While the rotate key is held, mouse motion turns the rig and it snaps to
 * the new spot. Otherwise the scroll axis zooms and the position eases toward the goal.
 */
using EPOOutline;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public class FinshCameraFollow : MonoSingleton<FinshCameraFollow>
{
	public bool useFixedAngle;

	private Outliner _outliner;

	public bool startTrack;

	public Vector3 offset;

	public Transform Target;

	public float distance;

	public float YMax;

	public float YMin;

	public float mx;

	public float my;

	public float minDistance;

	public float maxDistance;

	public Quaternion mRotation;

	public AnimationCurve curve;

	public float ScrollWheelSpeed;

	public float verticalSpeed;

	public float horizontalSpeed;

	public float dampRotationSpeed;

	public float dampSpeed;

	private Camera cam;

	private bool findTargt;

	private CameraFilterPack_Drawing_Paper3 paper3;

	private Quaternion xRotation;

	private Quaternion temp;

	protected override void Initialize()
	{
		if (FacadeMgr.inputMgr.GetOutlineSlider() >= 0.9f)
		{
			this.paper3 = (Camera.main.gameObject.AddComponent <CameraFilterPack_Drawing_Paper3>());
		}
		this.verticalSpeed = FacadeMgr.inputMgr.GetCameraRotationSpeed();
		if ((FacadeMgr.sceneMgr != null) && !string.IsNullOrEmpty(FacadeMgr.sceneMgr.SceneName))
		{
			string path = "PostProcessing/PostProcessingProfiles/" + FacadeMgr.sceneMgr.SceneName;
			base.GetComponentInChildren<PostProcessingBehaviour>().profile = ResourceMgr.Load<PostProcessingProfile>(path, false);
		}
		this.cam = base.GetComponentInChildren<Camera>();
		if (_outliner == null)
		{
			_outliner = cam.gameObject.AddComponent<Outliner>();
		}
		// The zoom speed is always 20.
		this.ScrollWheelSpeed = 20f;
		// Dispose removes this subscription again.
		FacadeMgr.AddMessage(Commands.OnSettingChange, this, new DoSomething(this.OnSettingChange));
	}

	private void OnSettingChange(object[] parms)
	{
		this.verticalSpeed = FacadeMgr.inputMgr.GetCameraRotationSpeed();
	}

	public override void Dispose()
	{
		base.Dispose();
		FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
	}

	public void OnStartBattle(object[] parms)
	{
		this.startTrack = true;
		trackFirst = true;
		Transform tf = base.transform;
		Vector3 eulerAngles = tf.eulerAngles;
		this.mx = eulerAngles.y;
		this.my = eulerAngles.x;

		if (useFixedAngle)
		{
			mx = changeX;
			my = changeY;
		}

		// Uses the rig's current facing to place it distance units behind the target, plus offset,
		// before CameraDo applies the new angles.
		Vector3 vector3 = this.Target.position + (tf.rotation * new Vector3(0f, 0f, -this.distance)) + offset;
		tf.position = vector3;
		CameraDo();
	}

	public bool isNeedDamping = true;
	public float Damping = 10;
	public float orignalY = 58f;
	public float changeY = 58;
	public float changeX = 45f;

	private bool trackFirst = true;

    private void LateUpdate()
	{
		if (!startTrack)
		{
			return;
		}
		if (Target == null)
		{
			return;
		}
		CameraFollow();
	}

	public void CameraFollow()
	{
		if (Input.GetKey(FacadeMgr.inputMgr.RotationCamera))
		{
			CameraDo();
			return;
		}
		float num = Input.GetAxis(InputManager.CameraScaler);
		// A positive scroll axis pulls the camera closer. For example, an axis value of 0.1 times
		// a speed of 20 takes 2 off distance before it is clamped to [minDistance, maxDistance].
		distance -= num * ScrollWheelSpeed;
		distance = Mathf.Clamp(distance, minDistance, maxDistance);
		// The goal uses the rotation left from the previous frame, because the new rotation is
		// only set below.
		Vector3 vector3 = Target.position + (base.transform.rotation * new Vector3(0f, 0f, -distance)) + offset;
		Quaternion value = Quaternion.Euler(my, mx, 0f);
		Transform camFollowTf;
		camFollowTf = base.transform;
		camFollowTf.rotation = value;
		// Unscaled time keeps the easing going while Time.timeScale is 0. With dampSpeed 5 and a
		// 0.02 s frame, the rig closes 10% of the gap each frame.
		base.transform.position = Vector3.Lerp(camFollowTf.position, vector3, Time.unscaledDeltaTime * dampSpeed);
	}

	private void CameraDo()
	{
		float num = Input.GetAxis("Mouse X");
		float num2 = Input.GetAxis("Mouse Y");
		// Mouse X adds to the yaw scaled by verticalSpeed. Mouse Y subtracts from the pitch scaled
		// by horizontalSpeed.
		mx += num * verticalSpeed;
		my -= num2 * horizontalSpeed;

		// Only the pitch is clamped. The yaw keeps growing, and Quaternion.Euler wraps it.
		my = Mathf.Clamp(my, YMin, YMax);
		Transform camFollowTf;
		Quaternion rotation = Quaternion.Euler(my, mx, 0f);
		camFollowTf = base.transform;
		camFollowTf.rotation = rotation;
		Vector3 p = Target.position + (camFollowTf.rotation * new Vector3(0f, 0f, -distance)) + offset;
		// Unlike in CameraFollow, the rig snaps here with no damping.
		camFollowTf.position =p;
	}

	private enum MouseButton
	{
		MouseButton_Left,
		MouseButton_Right,
		MouseButton_Midle
	}
}
