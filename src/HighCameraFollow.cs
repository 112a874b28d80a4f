/*
 * Orbiting follow rig that subscribes to battle start and to changes of the controlled character,
 * so Target tracks whichever character is being controlled. Initialize loads a post-processing
 * profile, first by active scene name in editor mode and then by the scene manager's name. It also
 * forces the distance and pitch limits into fixed ranges. OnStartBattle seeds the angles and snaps
 * the rig into place. LateUpdate then zooms and eases, or rotates with the mouse while the rotate
 * key is held.
 */
using EPOOutline;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public class HighCameraFollow : MonoSingleton<HighCameraFollow>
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

	public CharacterBattleCtrl cbc;

	public AnimationCurve curve;

	public float ScrollWheelSpeed;

	public float verticalSpeed;

	public float horizontalSpeed;

	public float dampRotationSpeed;

	public float dampSpeed;

	private Camera cam;

	public bool useHeightCamera;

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
		// Takes the user's rotation-speed setting; OnSettingChange keeps it current.
		this.verticalSpeed = FacadeMgr.inputMgr.GetCameraRotationSpeed();
		FacadeMgr.AddMessage(Commands.OnStartBattle, this, new DoSomething(this.OnStartBattle));
		FacadeMgr.AddMessage(Commands.CurrentCtrlPlayerChanged, this, new DoSomething(this.OnCharChange));
		if (MonoSingleton<SimBattle>.Instance.EditorMode)
		{
			string path = "PostProcessing/PostProcessingProfiles/" + SceneManager.GetActiveScene().name;
			base.GetComponentInChildren<PostProcessingBehaviour>().profile = ResourceMgr.Load<PostProcessingProfile>(path, false);
		}
		if ((FacadeMgr.sceneMgr != null) && !string.IsNullOrEmpty(FacadeMgr.sceneMgr.SceneName))
		{
			string path2 = "PostProcessing/PostProcessingProfiles/" + FacadeMgr.sceneMgr.SceneName;
			// Runs after the editor-mode load, so when both apply, the scene manager's profile
			// wins.
			base.GetComponentInChildren<PostProcessingBehaviour>().profile = ResourceMgr.Load<PostProcessingProfile>(path2, false);
		}
		// Outside height-camera mode the distance is raised to at least 20, and maxDistance is
		// then fixed at 25.
		if (!this.useHeightCamera && this.distance < 20f)
		{
			this.distance = 20f;
		}
		this.maxDistance = 25f;
		this.ScrollWheelSpeed = 20f;
		// YMin starts from orignalY. If that leaves a pitch range of 2 degrees or less, for
		// example YMin 58 with YMax 59, both limits fall back to 45 and 80.
		this.YMin = this.orignalY;
		if (this.useFixedAngle)
		{
			this.mx = this.changeX;
			this.my = this.changeY;
		}
		this.cam = base.GetComponentInChildren<Camera>();
		if (_outliner == null)
		{
			_outliner = cam.gameObject.AddComponent<Outliner>();
		}
		if (this.YMax - this.YMin <= 2f)
		{
			this.YMax = 80f;
			this.YMin = 45f;
		}
		FacadeMgr.AddMessage(Commands.OnSettingChange, this, new DoSomething(this.OnSettingChange));
	}

	private void OnSettingChange(object[] parms)
	{
		this.verticalSpeed = FacadeMgr.inputMgr.GetCameraRotationSpeed();
	}

	public override void Dispose()
	{
		base.Dispose();
		FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
		FacadeMgr.RemoveMessage(Commands.CurrentCtrlPlayerChanged, this);
		FacadeMgr.RemoveMessage(Commands.OnSettingChange, this);
	}

	private void OnCharChange(object[] parms)
	{
		// A first argument that is null or not a CharacterBattleCtrl leaves Target null, and
		// LateUpdate then stops following until a later change.
		this.Target = (parms[0] as CharacterBattleCtrl)?.transform;
	}

	public bool isNeedDamping = true;
	public float Damping = 10;
	[Tooltip("初始旋转角度")]
	public float orignalY = 58f;
	[Tooltip("X轴")]
	public float changeY = 58;
	[Tooltip("Y轴")]
	public float changeX = 45f;

	private bool trackFirst = true;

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

		// Target must already be set when the battle starts. The snap uses the rig's facing from
		// before the new angles.
		Vector3 vector3 = this.Target.position + (tf.rotation * new Vector3(0f, 0f, -this.distance)) + offset;
		tf.position = vector3;
		CameraDo();
		// Set only after the snap, so the first placement uses the earlier distance. Later frames
		// ease toward 17, clamped to [minDistance, 25] in CameraFollow.
		this.distance = 17f;
	}

	private void LateUpdate()
	{
		if (!this.startTrack)
		{
			return;
		}
		if (this.Target == null)
		{
			return;
		}
		this.CameraFollow();
	}

    public void CameraFollow()
    {
        if (Input.GetKey(FacadeMgr.inputMgr.RotationCamera))
        {
            this.CameraDo();
            return;
        }
        float num = Input.GetAxis(InputManager.CameraScaler);
        // For example, a scroll axis of 0.1 times a speed of 20 brings the camera 2 units closer.
        distance -= num * this.ScrollWheelSpeed;
        this.distance = Mathf.Clamp(this.distance, this.minDistance, this.maxDistance);
        Vector3 vector3 = this.Target.position + (base.transform.rotation * new Vector3(0f, 0f, -this.distance)) + this.offset;
        Quaternion value = Quaternion.Euler(this.my, this.mx, 0f);
        Transform camFollowTf;
        camFollowTf = base.transform;
        camFollowTf.rotation = value;
        // The easing uses unscaled time, so it still runs while the game is paused through
        // timeScale.
        base.transform.position = Vector3.Lerp(camFollowTf.position, vector3, Time.unscaledDeltaTime * this.dampSpeed);
    }

	private void CameraDo()
	{
		float num = Input.GetAxis("Mouse X");
		float num2 = Input.GetAxis("Mouse Y");
		this.mx += num * this.verticalSpeed;
		this.my -= num2 * this.horizontalSpeed;

		// Only the pitch is limited, to the range set up in Initialize.
		this.my = Mathf.Clamp(this.my, this.YMin, this.YMax);
		Transform camFollowTf;
		Quaternion rotation = Quaternion.Euler(this.my, this.mx, 0f);
		camFollowTf = base.transform;
		camFollowTf.rotation = rotation;
		Vector3 p = this.Target.position + (camFollowTf.rotation * new Vector3(0f, 0f, -this.distance)) + this.offset;
		// Snaps with no damping while the rotate key is held.
		camFollowTf.position = p;
	}

	private enum MouseButton
	{
		MouseButton_Left,
		MouseButton_Right,
		MouseButton_Midle
	}
}
