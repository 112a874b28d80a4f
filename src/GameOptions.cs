/*
 * Runs the game's settings menu and keeps its values in an options.ini file. At start it collects
 * every active OptionItem into optionsList and loads each one's saved value into its UI control.
 * If the file is missing or holds an implausible number of entries, it writes defaults instead. It
 * then applies the options, and the public SetGFX/SetAudio handlers each take an OptionItem, read
 * its control through GetOptionValue and push the value into Unity quality, post-processing,
 * mixer, screen or audio settings. optionsList and the controls are the shared state: load,
 * default and quality-preset code write control values and currentValue, ApplyOptions and
 * SaveOptions read them back. StartGameOptions must run once, after the list is built, before
 * Update reacts to showMenuKey or captures key rebinds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Audio;
using System.Resources;
using TACTICS.Framework;
using TACTICS.Game;

public class GameOptions : MonoBehaviour
{

	/// <summary>
	/// Cloud quality assets that SetGFXEnviroCloudQuality copies from when the option text is Low,
	/// Normal, High or Ultra; if the matching asset is null, choosing that level does nothing.
	/// </summary>
	[Header("Enviro Cloud Qualities")]
	public EnviroVolumeCloudsQuality cloudsLow;
	public EnviroVolumeCloudsQuality cloudsNormal;
	public EnviroVolumeCloudsQuality cloudsHigh;
	public EnviroVolumeCloudsQuality cloudsUltra;

	/// <summary>
	/// Every post-processing handler below loops over all profiles in this list, so an effect is
	/// changed on each profile that contains it and ignored on profiles that do not.
	/// </summary>
	[Header("PostProcessing Profiles")]
	public List<PostProcessProfile> postProcessing;

	public BGMController[] BGMS;
	public BGMController UISE;

	/// <summary>
	/// Must be assigned. MoveHideOptionsWindow and ShowOptionsWindow rescale it, and Update reads
	/// its active state every frame without a null check.
	/// </summary>
	[Header("Controls/Objects")]
	[SerializeField]
	private Transform optionsWindow;
	/// <summary>
	/// Its option texts are "WIDTHxHEIGHT" strings built by LoadMonitorsInfo, and
	/// SetGFXMonitorSettings splits the selected text on 'x' to get the size to apply.
	/// </summary>
	[SerializeField]
	private Dropdown ResolutionsList;
	/// <summary>
	/// Holds display indices as text ("0", "1", ...). The selected text is parsed back to an int,
	/// which is the monitor number stored in PlayerPrefs.
	/// </summary>
	[SerializeField]
	private Dropdown MonitorList;
	/// <summary>
	/// Filled by LoadRefreshRates with entries such as "60 Hz" for the resolution currently chosen
	/// in ResolutionsList.
	/// </summary>
	[SerializeField]
	private Dropdown RefreshRateList;
	/// <summary>
	/// The bool value of this toggle selects the screen mode: true gives windowed, false gives full
	/// screen, both in SetGFXMonitorSettings and in GetNewMonitorInfo.
	/// </summary>
	[SerializeField]
	private Toggle WindowedToggle;
	/// <summary>
	/// The global quality dropdown. Its index in optionsList is left out of the general load and
	/// apply loops, and it is handled first so the project quality level is set before the
	/// individual options.
	/// </summary>
	[SerializeField]
	private Dropdown GlobalQualities;
	/// <summary>
	/// Receives event-system focus shortly after the window opens; if it carries a Toggle, that
	/// toggle is also switched on.
	/// </summary>
	[SerializeField]
	private GameObject firstButton;
	/// <summary>
	/// Scrolled back to normalized (1,1) whenever a form is shown, so each form opens at the top of
	/// its content.
	/// </summary>
	[SerializeField]
	private ScrollRect scrollView;
	/// <summary>
	/// SetVolume writes the exposed parameters named in the "Sound Mixer Parameters" fields into
	/// this mixer.
	/// </summary>
	[SerializeField]
	public AudioMixer mainMixer;
	[SerializeField]
	public AudioMixerGroup footstepMixer;
	[SerializeField]
	public AudioMixerGroup combatMixer;
	[SerializeField]
	public AudioMixerGroup sfxMixer;
	[SerializeField]
	public GameObject tooltipWindow;
	/// <summary>
	/// Shown while a key rebind is being captured, and hidden once a valid key is accepted or the
	/// window is opened or closed.
	/// </summary>
	[SerializeField]
	private GameObject AwaitingWindow;
	/// <summary>
	/// Error text that ShowError activates and FadeError fades out and deactivates again.
	/// </summary>
	[SerializeField]
	private Text errorMsg;
	/// <summary>
	/// Prompt text set by SetAwaitingInputKey from a localized prefix plus the rebinding option's
	/// description.
	/// </summary>
	[SerializeField]
	private Text WaitKeyMsg;
	/// <summary>
	/// Option pages. HideOptionForms deactivates all of them and ShowOptionsForm activates one by
	/// index, so at most one is visible at a time; opening the window shows index 0.
	/// </summary>
	[SerializeField]
	public List<Transform> Forms;
	/// <summary>
	/// Activated on open only when useInputBlocker is set, but deactivated on every hide regardless
	/// of that flag.
	/// </summary>
	[SerializeField]
	private GameObject inputBlocker;

	/// <summary>
	/// Pressing this key opens or closes the window when no other system UI is reported open. It
	/// can never be bound to an option, and neither can Escape.
	/// </summary>
	[Header("Use Show/Hide Key")]
	public KeyCode showMenuKey = KeyCode.Escape;

	/// <summary>
	/// Only gates activating the blocker when the window opens; hiding always turns the blocker
	/// off.
	/// </summary>
	[SerializeField]
	private bool useInputBlocker = true;

	/// <summary>
	/// Keys that no option may be bound to; CheckIfGlobalKeyAllowed rejects any key found in this
	/// list.
	/// </summary>
	[Header("Unallowed Input Keys")]
	[SerializeField]
	public List<KeyCode> UnallowedKeys;

	/// <summary>
	/// These must match entries of QualitySettings.names exactly, because ProjectQualtiy compares
	/// with case-sensitive string equality and does nothing when no name matches.
	/// </summary>
	[Header("Unity Project Quality Names")]
	[SerializeField]
	public string globalQualityLowName = "Low";
	[SerializeField]
	public string globalQualityNormalName = "Normal";
	[SerializeField]
	public string globalQualityHighName = "High";
	[SerializeField]
	public string globalQualityUltraName = "Ultra";

	/// <summary>
	/// Exposed mixer parameter names. Each volume handler passes its slider value unchanged as the
	/// parameter value, so each slider's range must be the range its parameter expects.
	/// </summary>
	[Header("Sound Mixer Parameters")]
	[SerializeField]
	public string masterVolMixerParam = "masterVol";
	[SerializeField]
	public string musicVolMixerParam = "musicVol";
	[SerializeField]
	public string sfxVolMixerParam = "sfxVol";
	[SerializeField]
	public string ambientVolMixerParam = "ambientVol";
	[SerializeField]
	public string combatVolMixerParam = "combatVol";
	[SerializeField]
	public string footstepsVolMixerParam = "footstepsVol";
	[SerializeField]
	public string reverbVolMixerParam = "reverbAmount";
	[SerializeField]
	public string bassVolMixerParam = "paramEQgain";
	[SerializeField]
	public string voiceVolMixerParam = "voiceVol";

	/// <summary>
	/// Name of the microphone device in use, taken from microphoneList's selected text or, when
	/// that is empty or blank, from the first device Unity reports.
	/// </summary>
	[Header("Microphones")]
	[SerializeField]
	public string chosenMicrophone;
	/// <summary>
	/// Rebuilt from Microphone.devices by GetMicrophones each time the window opens.
	/// </summary>
	[SerializeField]
	private Dropdown microphoneList;

	/// <summary>
	/// When enabled and vrFollowObject is set, each Update moves the options window to that
	/// object's position, and also copies its rotation if vrFollowRotation is on.
	/// </summary>
	[Header("VR")]
	[SerializeField]
	public bool vrFollowEnabled;
	/// <summary>
	/// The object whose transform the window follows in VR mode; null disables following even when
	/// vrFollowEnabled is true.
	/// </summary>
	[SerializeField]
	public GameObject vrFollowObject;
	/// <summary>
	/// Adds rotation to the VR follow; with this off only the position is copied.
	/// </summary>
	[SerializeField]
	public bool vrFollowRotation;

	/// <summary>
	/// Gates most log output in this class; a few messages (missing window, monitor failures,
	/// refresh-rate checks) print regardless.
	/// </summary>
	[Header("Misc")]
	[SerializeField]
	public bool EnableDebugging;
	/// <summary>
	/// When false, the monitor and resolution code returns immediately, and SetToDefaults does not
	/// reset the monitor or the windowed toggle.
	/// </summary>
	[SerializeField]
	public bool EnableMonitorSettings = true;
	/// <summary>
	/// Chooses when startup runs: Method1 in Start, Method2 immediately in Awake, Method3 in Awake
	/// via a 0.1 second Invoke. Any other value never calls StartGameOptions, so isStarted stays
	/// false and Update does nothing.
	/// </summary>
	[SerializeField]
	public StartGOMethod startMethod;

	private bool isFullScreen = true;

	/// <summary>
	/// Update decides between showing and hiding from this flag, not from the window's active
	/// state; ShowOptionsWindow and HideOptionsWindow keep the two in step.
	/// </summary>
	public bool isOptionsWindowShown;

	/// <summary>
	/// Rebuilt by GetOptionsList from FindObjectsOfType, so it holds only OptionItems on active
	/// objects at that moment, in the order Unity returns them. Indices returned by
	/// GetOptionIndexByName are positions in this list.
	/// </summary>
	public List<OptionItem> optionsList;
    [HideInInspector]
    public int currentForm;
	/// <summary>
	/// Name of the active scene at the last check; a sceneLoaded event reapplies options only when
	/// the active scene name differs from this.
	/// </summary>
	private string lastScene;

	private string screenResolution;

	/// <summary>
	/// Filled with every KeyCode value at startup; Update scans all of them each frame while a
	/// rebind is pending.
	/// </summary>
	[HideInInspector]
    public KeyCode[] keyList;

	/// <summary>
	/// Set together with awaitingInputOption by SetAwaitingInputKey; Update reads
	/// awaitingInputOption only while this flag is true.
	/// </summary>
	private bool isAwaitingInput;
	private OptionItem awaitingInputOption;

	private List<Button> menuButtons;

	/// <summary>
	/// Lazily resolves to the first GameOptions found in the scene when no instance is stored yet;
	/// Awake then stores this component. StartGameOptions destroys any object that is not the
	/// resolved instance.
	/// </summary>
	public static GameOptions Instance { get { if (_Instance == null) _Instance = FindObjectOfType<GameOptions>(); return _Instance; } }
	private static GameOptions _Instance;

    /// <summary>
    /// Set at the end of StartGameOptions; until then Update and the scene-loaded handler return
    /// immediately.
    /// </summary>
    public bool isStarted;

    /// <summary>
    /// Not set to true anywhere in this class, so GetSettingFilePath always takes the plain
    /// dataPath branch and the monitor methods are not skipped by it.
    /// </summary>
    private bool isEditor;

    /// <summary>
    /// Captured by MoveHideOptionsWindow before the window is collapsed, and restored by
    /// ShowOptionsWindow. It must be captured first, otherwise it is the default zero vector and
    /// the window stays invisible.
    /// </summary>
    private Vector3 windowOrigScale;

    public Slider CameraRotationSlider;
    public Slider OutlineSlider;

    /// <summary>
    /// GetOptionsList runs for every start method, so optionsList is filled before anything else
    /// touches it. _Instance is assigned last, so with Method2 StartGameOptions runs first and
    /// Instance resolves through FindObjectOfType.
    /// </summary>
    private void Awake() {
        GetOptionsList();

        if (startMethod == StartGOMethod.Method2) {
            MoveHideOptionsWindow();
            StartGameOptions();
        } else if (startMethod == StartGOMethod.Method3) {
            MoveHideOptionsWindow();
            Invoke("StartGameOptions", 0.1f);
        }

        _Instance = this;
    }

    /// <summary>
    /// Method1 defers startup to Start, after every Awake in the scene has run.
    /// </summary>
    private void Start() {
        if (startMethod == StartGOMethod.Method1) {
            MoveHideOptionsWindow();
            StartGameOptions();
        }
    }

	/// <summary>
	/// Startup sequence for the surviving instance. Monitor and microphone lists are filled before
	/// LoadOptions so saved dropdown texts can be matched against real entries. Options are then
	/// loaded and applied, the window is hidden, and the object is kept across scene loads. Only
	/// after that is the scene-loaded hook attached.
	/// </summary>
	private void StartGameOptions() {
		if (Instance != this) {
			Destroy(gameObject);
		} else {
            if (EnableDebugging) Debug.Log("[GameOptions] Start.");

            isEditor = false;

            // Enum.GetValues returns every KeyCode, which the rebind capture in Update tests with
            // Input.GetKeyDown each frame.
            keyList = (KeyCode[])Enum.GetValues(typeof(KeyCode));

			// Rescans so the list reflects the objects active at this moment, which for Method1
			// and Method3 is later than Awake.
			GetOptionsList();
			LoadMonitorsInfo();

			GetMicrophones();

            // With isStart true, only options marked ApplyOnStart are applied. LoadOptions may
            // itself fall back to LoadAsDefaults, which already applies and saves, so those
            // options are applied twice.
            LoadOptions(true);
            ApplyOptions(true);
            FacadeMgr.inputMgr.ResetInput();

            // The window was only collapsed to zero height earlier; these calls deactivate the
            // forms and the window itself.
            HideOptionForms();
            HideOptionsWindow();

            lastScene = SceneManager.GetActiveScene().name;

            // Keeps the menu alive across scene loads, which is why options flagged
            // ReApplyOnSceneChange are reapplied from OnLevelFinishedLoading.
            DontDestroyOnLoad(gameObject);

			isStarted = true;

			// Subscribed only here; OnDisable removes it, so a disabled and re-enabled instance no
			// longer reapplies options on scene changes.
			SceneManager.sceneLoaded += OnLevelFinishedLoading;
		}
    }

    /// <summary>
    /// Reloads every option from the file first, so edits left unsaved at the last close are
    /// discarded. It then shows form 0, restores the window's scale, refreshes microphones and
    /// locks the fly camera. Focus is set 0.1 seconds later, once the window is active.
    /// </summary>
    public void ShowOptionsWindow() {
        LoadOptions(false);

        ShowHideAwaitingKey(false);

        HideOptionForms();
        if (Forms.Count > 0) {
            ShowOptionsForm(0);
        }

        if (EnableDebugging) Debug.Log("[GameOptions] Show Options Window!");

        if (optionsWindow == null) {
            Debug.Log("[GameOptions] Options window is not set!");
        } else {
            optionsWindow.gameObject.SetActive(true);
        }
        isOptionsWindowShown = true;

        // Undoes the zero-height scale set by MoveHideOptionsWindow; the window would be active
        // but invisible without this.
        optionsWindow.localScale = new Vector3(windowOrigScale.x, windowOrigScale.y, windowOrigScale.z);

        if (inputBlocker != null && useInputBlocker) {
            inputBlocker.SetActive(true);
        }

		// Rebuilds the microphone dropdown each time the window opens, keeping the previously
		// selected device if it is still present.
		GetMicrophones();

		SetInputLocked(true);

		isAwaitingInput = false;

		// Delayed so the newly activated window and its first button exist for the event system
		// before it is selected.
		Invoke("SelectFirstButton", 0.1f);
    }

    /// <summary>
    /// Deactivates the window and the blocker and unlocks the fly camera. It also cancels any
    /// pending key rebind, so the next Update stops scanning keys.
    /// </summary>
    public void HideOptionsWindow() {
        if (optionsWindow == null) {
            Debug.Log("[GameOptions] Options window is not set!");
        } else {
            optionsWindow.gameObject.SetActive(false);
        }

        if (inputBlocker != null) {
            inputBlocker.SetActive(false);
        }

        if (EnableDebugging) Debug.Log("[GameOptions] Hide Options Window!");

		SetInputLocked(false);

        isAwaitingInput = false;
        isOptionsWindowShown = false;
    }

	/// <summary>
	/// Hides the window by squashing its Y scale to zero, without deactivating it, after recording
	/// the original scale for ShowOptionsWindow. It must run before the first ShowOptionsWindow.
	/// </summary>
	private void MoveHideOptionsWindow() {
		windowOrigScale = optionsWindow.localScale;
		optionsWindow.localScale = new Vector3(1f, 0f, 1f);

		if (inputBlocker != null) {
			inputBlocker.SetActive(false);
		}
		isOptionsWindowShown = false;
	}

    /// <summary>
    /// Reverts to the saved file: loads every option and then applies all of them (not just
    /// ApplyOnStart ones), undoing any live changes before the window closes.
    /// </summary>
    public void CancelAndHide() {
        if (EnableDebugging) Debug.Log("[GameOptions] Cancel & Hide Window.");

        LoadOptions(false);
        ApplyOptions(false);
        HideOptionsWindow();
    }

    /// <summary>
    /// Applies every option, then writes the file; the window stays open.
    /// </summary>
    public void ApplyAndSaveOptions() {
        if (EnableDebugging) Debug.Log("[GameOptions] Apply & Save Options.");

        ApplyOptions(false);
        SaveOptions();
    }

    /// <summary>
    /// Same as ApplyAndSaveOptions followed by closing the window, and then broadcasts
    /// Commands.OnSettingChange with this component as payload.
    /// </summary>
    public void ApplySaveAndHideWinow() {
        if (EnableDebugging) Debug.Log("[GameOptions] Save Options & Hide Window.");
        ApplyOptions(false);
        SaveOptions();
        HideOptionsWindow();
		FacadeMgr.BoardMessage(Commands.OnSettingChange, this);
    }

    /// <summary>
    /// Writes the current control values without applying them, then closes the window.
    /// </summary>
    public void SaveOptionsHideWindow() {
        if (EnableDebugging) Debug.Log("[GameOptions] Save Options & Hide Window.");
        SaveOptions();
        HideOptionsWindow();
    }

    /// <summary>
    /// Asks for confirmation through a two-choice alert with localized texts. Only the confirm
    /// callback resets and applies every option, and nothing is saved until a save method runs.
    /// </summary>
    public void ResetOptions() {
        if (EnableDebugging) Debug.Log("[GameOptions] Reset Options.");

		FacadeMgr.uiMgr.ShowAlert(() => {
			SetToDefaults();
			ApplyOptions(false);
		}, null, Localization.Get(90646), Localization.Get(90647), Localization.Get(401252), Localization.Get(200297));
    }

    /// <summary>
    /// Resets the OptionItems found by FindObjectsOfType. That call skips inactive objects, and
    /// hidden forms are inactive, so in practice only the visible form's items change. It then
    /// applies every option in optionsList.
    /// </summary>
    public void ResetCurrentFormOptions() {
        if (EnableDebugging) Debug.Log("[GameOptions] Reset Current Form Options.");

        SetCurrentFormToDefaults();
        ApplyOptions(false);
    }

    /// <summary>
    /// index must be a valid position in Forms, or the list indexer throws. currentForm records the
    /// page that is now shown.
    /// </summary>
    public void ShowOptionsForm(int index) {
		
        HideOptionForms();
        if (Forms[index].gameObject == null) Debug.Log("[GameOptions] Form not set!");
        Forms[index].gameObject.SetActive(true);
        currentForm = index;

        if (scrollView != null) {
            // Vertical 1 is the top of the content, so each form opens scrolled to its start; the
            // bar component, when present, is told to refresh its scrollbars for the new content
            // size.
            scrollView.normalizedPosition = new Vector2(1, 1);
            if (scrollView.gameObject.GetComponent<ScrollViewHideBar>()) {
                scrollView.gameObject.GetComponent<ScrollViewHideBar>().UpdateScrollBars();
            }
        }
    }

    IEnumerator ResetScrollView2() {
        yield return null;
        scrollView.normalizedPosition = new Vector2(1, 1);
    }

    /// <summary>
    /// Deactivates every form; called before any single form is shown so only one is visible.
    /// </summary>
    public void HideOptionForms() {
        for (int i = 0; i < Forms.Count; i++) {
            Forms[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the window from its actual active state rather than isOptionsWindowShown. The camera
    /// lock is set again one frame later through SetInputLockedWait, after the show or hide has set
    /// it once.
    /// </summary>
    public void ActiveOptions() {
        if (optionsWindow == null) {
            Debug.Log("[GameOptions] Options window is not set!");
        } else {

            if (optionsWindow.gameObject.activeSelf) {
                HideOptionsWindow();

                StartCoroutine(SetInputLockedWait(false));
            } else {
                ShowOptionsWindow();

                StartCoroutine(SetInputLockedWait(true));
            }
        }
    }

    /// <summary>
    /// Per-frame work after startup. First the menu key toggles the window when no system UI is
    /// open; the else-if ensures only one toggle happens per key press. Then the window follows the
    /// VR object, right-click closes it, and finally a pending key rebind is captured.
    /// </summary>
    void Update() {
        if (!isStarted) return;

        // HasSystemUIOpened must return 0 for the key to act, so the menu key does nothing while
        // another system UI is open.
        if (isOptionsWindowShown && Input.GetKeyDown(showMenuKey) && FacadeMgr.uiMgr.HasSystemUIOpened() == 0U) {
				HideOptionsWindow();
        } else if (!isOptionsWindowShown && Input.GetKeyDown(showMenuKey) && FacadeMgr.uiMgr.HasSystemUIOpened() == 0U) {
                ShowOptionsWindow();
        }

        FollowVRObject();

        // A right-click closes an open window and returns early, which also ends any key capture
        // for this frame since HideOptionsWindow clears isAwaitingInput.
        if (Input.GetMouseButtonDown(1) && optionsWindow.gameObject.activeSelf) {
            HideOptionsWindow();
            StartCoroutine(SetInputLockedWait(false));
            return;
        }

        // Scans every KeyCode; the first one pressed this frame decides the result, and each
        // branch below returns, so at most one key is accepted per frame.
        if (isAwaitingInput) {
            for (int i = 0; i < keyList.Length; i++) {
                if (Input.GetKeyDown(keyList[i])) {

                    // A key already shown on another input option shows the localized error and
                    // returns, but capture stays active so the user can press another key.
                    if (CheckIfKeyAlreadyUsed(keyList[i], awaitingInputOption.gameObject.name)) {
                        ShowError(Localization.Get(90648));
                        return;
                    }

                    // A key is accepted only if the option's own button allows it, it is not in
                    // UnallowedKeys, and it is neither showMenuKey nor Escape. A rejected key is
                    // logged and scanning continues with the next pressed key.
                    if (awaitingInputOption.inputKeyButton1.isKeyAllowed(keyList[i]) && CheckIfGlobalKeyAllowed(keyList[i]) && keyList[i] != showMenuKey && keyList[i] != KeyCode.Escape) {
                        
                        if (EnableDebugging) Debug.Log("[GameOptions] Got Input Key: " + KeyCodeToString(keyList[i]));

                        // The value and the button label both use the display form from
                        // KeyCodeToString (for example Alpha1 becomes "1"). The option's callback
                        // then runs with the updated item.
                        awaitingInputOption.currentValue = KeyCodeToString(keyList[i]);
                        awaitingInputOption.inputKeyButton1.shownKey.text = KeyCodeToString(keyList[i]);
                        awaitingInputOption.callBack.Invoke(awaitingInputOption);

                        ShowHideAwaitingKey(false);

                        isAwaitingInput = false;

                        return;
                    } else {
                        if (EnableDebugging) Debug.Log("[GameOptions] Key was not allowed: " + keyList[i].ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear scan of UnallowedKeys; an empty list allows every key.
    /// </summary>
    public bool CheckIfGlobalKeyAllowed(KeyCode key) {
        bool canUse = true;
        for (int i = 0; i < UnallowedKeys.Count; i++) {
            if (UnallowedKeys[i] == key) {
                canUse = false;
                break;
            }
        }

        return canUse;
    }

    /// <summary>
    /// Runs every frame from Update; position is copied always and rotation only when
    /// vrFollowRotation is set.
    /// </summary>
    private void FollowVRObject() {
        if (vrFollowEnabled && vrFollowObject != null) {
            optionsWindow.position = vrFollowObject.transform.position;
            if (vrFollowRotation) {
                optionsWindow.rotation = vrFollowObject.transform.rotation;
            }
        }
    }

    /// <summary>
    /// Clears the selection first, so selecting the same button again still takes effect. A Toggle
    /// on the first button is also switched on.
    /// </summary>
    void SelectFirstButton() {
        EventSystem.current?.SetSelectedGameObject(null);
        if (firstButton != null) {
            EventSystem.current.SetSelectedGameObject(firstButton);
            if (firstButton.GetComponent<Toggle>() != null) {
                firstButton.GetComponent<Toggle>().isOn = true;
            }
        }
    }

    /// <summary>
    /// Waits one frame, then sets the fly camera lock, so the lock wins over changes made in the
    /// same frame.
    /// </summary>
    IEnumerator SetInputLockedWait(bool isLocked) {
        yield return 0;
        SetInputLocked(isLocked);
    }

    /// <summary>
    /// OptionName must be the name of the option control's GameObject, because GetOptionIndexByName
    /// matches control object names. An unknown name leaves no capture pending. The second
    /// parameter is not read.
    /// </summary>
    public void SetAwaitingInputKey(String OptionName, GameObject from) {
        int index = GetOptionIndexByName(OptionName);

        if (index == -1) {
            if (EnableDebugging) Debug.Log("[GameOptions] Couldn't find option" + OptionName);
            return;
        }

        awaitingInputOption = optionsList[index];

        isAwaitingInput = true;
        ShowHideAwaitingKey(true);

        // The prompt concatenates a localized prefix with the text of the option's key button
        // description.
        WaitKeyMsg.text = Localization.Get(90649) + awaitingInputOption.inputKeyButton1.description.text;

        if (EnableDebugging) Debug.Log("[GameOptions] Awaiting Input Key: " + OptionName);
    }

    void ShowHideAwaitingKey(bool show) {
        AwaitingWindow.SetActive(show);
    }

    /// <summary>
    /// Each call starts its own FadeError coroutine, so rapid errors run several fades on the same
    /// text at once.
    /// </summary>
    public void ShowError(string errorMsg2) {
        errorMsg.gameObject.SetActive(true);
        errorMsg.text = errorMsg2;
        StartCoroutine(FadeError());
    }

    /// <summary>
    /// f starts at 2 and drops by frame delta time, so the message lasts about two seconds of
    /// scaled time; alpha values above 1 display as fully opaque, so the visible fade happens in
    /// the last second.
    /// </summary>
    IEnumerator FadeError() {
        for (float f = 2; f >= 0f; f -= Time.deltaTime) {
            errorMsg.color = new Color(164f, 0f, 0f, f);
            yield return null;
        }
        errorMsg.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Returns true when another input-key option already shows this key. Keys the current option
    /// marks as shared are let through first. Options are compared by their key button's object
    /// name, so the option being rebound is skipped when that name equals currOptionName. For
    /// example, if Jump shows "Space" and Space is pressed while rebinding Crouch, this returns
    /// true.
    /// </summary>
    bool CheckIfKeyAlreadyUsed(KeyCode key, string currOptionName) {
        int index = GetOptionIndexByName(currOptionName);

        if (index == -1) {
            if (EnableDebugging) Debug.Log("[GameOptions] CheckIfKeyAlreadyUsed - Couldn't find option: " + currOptionName);
        } else {
            if (optionsList[index].inputKeyButton1.isKeyShared(key)) {
                if (EnableDebugging) Debug.Log("[GameOptions] Allowed shared key: " + KeyCodeToString(key));
                return false;
            }
        }

        for (int i = 0; i < optionsList.Count; i++) {
            // Compares against the displayed label, so two options conflict only when their shown
            // text equals this key's KeyCodeToString form.
            if (optionsList[i].inputKeyButton1 != null && optionsList[i].inputKeyButton1.gameObject.name != currOptionName && optionsList[i].inputKeyButton1.shownKey.text == KeyCodeToString(key)) {
                if (EnableDebugging) Debug.Log("[GameOtions] Key " + KeyCodeToString(key) + " is already in use with " + optionsList[i].inputKeyButton1.gameObject.name);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears and refills optionsList from FindObjectsOfType, which skips inactive objects; the
    /// realtime clock is read only for the debug timing log.
    /// </summary>
    void GetOptionsList() {
        float timeStart = Time.realtimeSinceStartup;

        optionsList.Clear();
        var allOptions = FindObjectsOfType<OptionItem>();
        for (int i = 0; i < allOptions.Length; i++) {
            optionsList.Add(allOptions[i]);
            if (EnableDebugging) Debug.Log("[GameOptions] Found Option: " + (allOptions[i].gameObject.name));
        }

        float finished = Time.realtimeSinceStartup;
        if (EnableDebugging) Debug.Log("[GameOptions] GetOptionsList Time: " + (finished - timeStart).ToString("0.00000") + "s. Total options: " + allOptions.Length);
    }


	/// <summary>
	/// Fills every option control from options.ini. If the file is missing, or its variable count
	/// is below 90 percent of the option count (truncated) or above it, defaults are written
	/// instead. For example, 15 options gives 13.5, so 13 to 15 entries are accepted. The global
	/// quality dropdown is loaded first, then each other item through its first present control, in
	/// the order slider, toggle, text, TextMeshPro, input field, input key, dropdown.
	/// </summary>
	public void LoadOptions(bool isStart) {
        float timeStart = Time.realtimeSinceStartup;

        string filepath = GetSettingFilePath();
        if (File.Exists(filepath) == false) {
            LoadAsDefaults(isStart);
        } else {
            if (EnableDebugging) Debug.Log("[GameOptions] Loading Options File: " + filepath);
            SimpleIni ini = new SimpleIni();
            ini.LoadIniFile(filepath, true);

            float percentage = optionsList.Count * 0.9f;
            int val = ini.GetVariableCount();
            // With zero options, only a file reporting zero variables passes; anything outside the
            // range is replaced through LoadAsDefaults, which overwrites the file.
            if (val < (int)percentage || val > optionsList.Count) {
                if (EnableDebugging) Debug.Log("[GameOptions] Bad Options.ini file, loading defaults.");
                LoadAsDefaults(isStart);
                return;
            } else {
                int dropdownIndexToSkip = -1;
                if (GlobalQualities != null) {
                    dropdownIndexToSkip = (GetOptionIndexByName(GlobalQualities.gameObject.name));
                    // The global quality value is always read from the Graphics section under the
                    // fixed key "GlobalQuality-Dropdown", whatever the dropdown's object name is.
                    var globalValue = ini.GetStringValue("Graphics", "GlobalQuality-Dropdown");

                    if (EnableDebugging) Debug.Log("[GameOptions] Loaded Global Value: " + globalValue + " index: " + dropdownIndexToSkip + " name: " + GlobalQualities.gameObject.name);
                    if (dropdownIndexToSkip > -1) {
                        LoadSpecificDropdown(dropdownIndexToSkip, globalValue);
                    }
                }

                for (int i = 0; i < optionsList.Count; i++) {

                    // Keys are stored in a section named after the item's OptionType and under the
                    // control's object name plus a suffix for the control kind, for example
                    // "Volume-Bar" in its type's section.
                    if (optionsList[i].slider1 != null && optionsList[i].slider1.gameObject != null) {
						string objName = optionsList[i].slider1.gameObject.name;
						string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

						var strValue = ini.GetStringValue(paramType, objName + "-Bar");
						strValue = CleanUpStr(strValue);

                        float val2 = 0;

						// If the stored text does not parse, the value falls back to defaultValue,
						// and NormalValue overrides it for quality-driven items. An unparsable
						// fallback yields 0.
						if (float.TryParse(strValue, out val2) == false) {
							float.TryParse(optionsList[i].defaultValue, out val2);
							if (optionsList[i].usesQuality) {
								float.TryParse(optionsList[i].NormalValue, out val2);
							}
						}

						optionsList[i].slider1.value = val2;
						optionsList[i].currentValue = val2.ToString("0.0000");
                        // Sliders with a SliderPercent component get their percentage label
                        // refreshed, because setting the value here does not update it.
                        if (optionsList[i].GetComponent<SliderPercent>() != null) {
                            optionsList[i].GetComponent<SliderPercent>().UpdatePercentText();
                        }

                        if (EnableDebugging) Debug.Log("[GameOptions] Loaded Slider option: " + (objName));
                    } else if (optionsList[i].toggle1 != null && optionsList[i].toggle1.gameObject != null) {
						string objName = optionsList[i].toggle1.gameObject.name;
						string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

						var strValue = ini.GetStringValue(paramType, objName + "-Check");
						strValue = CleanUpStr(strValue);

						bool val2 = false;
						// An empty stored value is replaced by the default before parsing; the
						// later TryParse fallback then covers text that is present but not "True"
						// or "False".
						if (strValue == "") strValue = optionsList[i].usesQuality ? optionsList[i].NormalValue : optionsList[i].defaultValue;

						if (bool.TryParse(strValue, out val2) == false) {
							bool.TryParse(optionsList[i].defaultValue, out val2);
							if (optionsList[i].usesQuality) {
								bool.TryParse(optionsList[i].NormalValue, out val2);
							}
						}

						optionsList[i].toggle1.isOn = val2;
						optionsList[i].currentValue = val2.ToString();

                        if (EnableDebugging) Debug.Log("[GameOptions] Loaded Toggle option: " + (objName) + "-Check, value: " + strValue);
                    } else if (optionsList[i].text1 != null && optionsList[i].text1.gameObject != null) {
						string objName = optionsList[i].text1.gameObject.name;
						string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

						var strValue = ini.GetStringValue(paramType, objName + "-Text");
						strValue = CleanUpStr(strValue);

                        // Text-based options take stored text as is; only an empty string falls
                        // back to defaultValue, or NormalValue for quality-driven items.
                        if (strValue == "") {
                            strValue = optionsList[i].defaultValue;
                            if (optionsList[i].usesQuality) {
                                strValue = optionsList[i].NormalValue;
                            }
                        }

						optionsList[i].text1.text = strValue;
						optionsList[i].currentValue = strValue.ToString();

                        if (EnableDebugging) Debug.Log("[GameOptions] Loaded Text option: " + (objName));
                    } else if (optionsList[i].textMeshPro1 != null && optionsList[i].textMeshPro1.gameObject != null) {
						string objName = optionsList[i].textMeshPro1.gameObject.name;
						string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

						var strValue = ini.GetStringValue(paramType, objName + "-TextMeshPro");
						strValue = CleanUpStr(strValue);

						if (strValue == "") {
							strValue = optionsList[i].defaultValue;
							if (optionsList[i].usesQuality) {
								strValue = optionsList[i].NormalValue;
							}
						}

						optionsList[i].textMeshPro1.text = strValue;
						optionsList[i].currentValue = strValue.ToString();

						if (EnableDebugging) Debug.Log("[GameOptions] Loaded TextMeshPro option: " + (objName));
					} else if (optionsList[i].inputfield1 != null && optionsList[i].inputfield1.gameObject != null) {
						string objName = optionsList[i].inputfield1.gameObject.name;
						string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

						var strValue = ini.GetStringValue(paramType, objName + "-InputText");
						strValue = CleanUpStr(strValue);

						if (strValue == "") {
							strValue = optionsList[i].defaultValue;
							if (optionsList[i].usesQuality) {
								strValue = optionsList[i].NormalValue;
							}
						}

						optionsList[i].inputfield1.text = strValue;
						optionsList[i].currentValue = strValue.ToString();

						if (EnableDebugging) Debug.Log("[GameOptions]  Loaded InputField option: " + (objName));
					} else if (optionsList[i].inputKeyButton1 != null && optionsList[i].inputKeyButton1.gameObject != null) {
						string objName = optionsList[i].inputKeyButton1.gameObject.name;
						string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

						var strValue = ini.GetStringValue(paramType, objName + "-InputKey");
						strValue = CleanUpStr(strValue);

						if (strValue == "") {
							strValue = optionsList[i].defaultValue;
							if (optionsList[i].usesQuality) {
								strValue = optionsList[i].NormalValue;
							}
						}

						// The stored key text is shown unchanged. Defaults, by contrast, pass
						// through TranslateKeyName, so a file value such as "Alpha1" would be
						// displayed literally.
						optionsList[i].inputKeyButton1.shownKey.text = strValue;
						optionsList[i].currentValue = strValue.ToString();

						if (EnableDebugging) Debug.Log("[GameOptions] Loaded InputKey option: " + (objName));
					} else if (optionsList[i].dropdown1 != null && optionsList[i].dropdown1.gameObject != null && i != dropdownIndexToSkip) {
						string objName = optionsList[i].dropdown1.gameObject.name;
						string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

						var strValue = ini.GetStringValue(paramType, objName + "-Dropdown");
						strValue = CleanUpStr(strValue);

                        if (strValue == "") {
                            strValue = optionsList[i].defaultValue;
                            if (optionsList[i].usesQuality) {
                                strValue = optionsList[i].NormalValue;
                            }
                        }

                        // Each option label is lowercased, four fixed non-Latin labels are mapped
                        // to the English quality words, and the result is compared
                        // case-insensitively with the stored text. The last match wins, and no
                        // match leaves the dropdown and currentValue unchanged. For example,
                        // stored "high" matches the label "High".
                        for (int j = 0; j < optionsList[i].dropdown1.options.Count; j++) {
                            string optTextToLower = optionsList[i].dropdown1.options[j].text.ToLower();
                            if (optTextToLower == "极高") {
                                optTextToLower = "Ultra";
                            } else if (optTextToLower == "高") {
                                optTextToLower = "High";
                            } else if (optTextToLower == "中") {
                                optTextToLower = "Normal";
                            } else if (optTextToLower == "低") {
                                optTextToLower = "Low";
                            }

                            if (optTextToLower.ToLower() == strValue.ToLower()) {
                                optionsList[i].dropdown1.value = j;
                                optionsList[i].currentValue = strValue;
                            }
                        }

                        if (EnableDebugging) Debug.Log("[GameOptions] Loaded Dropdown option: " + (objName));
                    }
				}
			}
		}

        float finished = Time.realtimeSinceStartup;
        if (EnableDebugging) Debug.Log("[GameOptions] Load Options Time: " + (finished - timeStart).ToString("0.00000") + "s");
    }

    /// <summary>
    /// Sets every control to its default, applies (only ApplyOnStart items when isStart is true)
    /// and writes a fresh file, so the next LoadOptions finds a valid one.
    /// </summary>
    public void LoadAsDefaults(bool isStart) {
        string filepath = GetSettingFilePath();
        SetToDefaults();
        ApplyOptions(isStart);
        SaveOptions();

        if (EnableDebugging) Debug.Log("[GameOptions] Create Default Options File: " + filepath);
    }

    /// <summary>
    /// Selects the dropdown entry of optionsList[i] whose label matches value, using the same
    /// lowercase and label mapping as LoadOptions; i must be a valid index.
    /// </summary>
    public void LoadSpecificDropdown(int i, string value) {
        if (optionsList[i].dropdown1 != null && optionsList[i].dropdown1.gameObject != null) {
            string objName = optionsList[i].dropdown1.gameObject.name;
            string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

            var strValue = value;
            strValue = CleanUpStr(strValue);

            if (strValue == "") {
                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality) {
                    strValue = optionsList[i].NormalValue;
                }
            }

            for (int j = 0; j < optionsList[i].dropdown1.options.Count; j++) {
                string optTextToLower = optionsList[i].dropdown1.options[j].text.ToLower();
                if (optTextToLower == "极高") {
                    optTextToLower = "Ultra";
                } else if (optTextToLower == "高") {
                    optTextToLower = "High";
                } else if (optTextToLower == "中") {
                    optTextToLower = "Normal";
                } else if (optTextToLower == "低") {
                    optTextToLower = "Low";
                }

                if (optTextToLower.ToLower() == strValue.ToLower()) {
                    optionsList[i].dropdown1.value = j;
                    optionsList[i].currentValue = strValue;
                }
            }

            if (EnableDebugging) Debug.Log("[GameOptions] Loaded Dropdown option: " + (objName));

        }
    }

	/// <summary>
	/// Rewrites options.ini from scratch. The old file is deleted, four sections are created, and
	/// each option writes one key from its first present control. The order here is slider,
	/// dropdown, toggle, text, TextMeshPro, input field, input key. Items whose OptionType name is
	/// not one of the four sections rely on AddSetStringValue to handle that section.
	/// </summary>
	public void SaveOptions() {

        float timeStart = Time.realtimeSinceStartup;

        string filepath = GetSettingFilePath();
        if (File.Exists(filepath)) {
            File.Delete(filepath);
        }

        SimpleIni ini = new SimpleIni();
        ini.Initialize();
        ini.AddCategory("UI");
        ini.AddCategory("Graphics");
        ini.AddCategory("Input");
		ini.AddCategory("Audio");

        if (EnableDebugging) Debug.Log("[GameOptions] Save Options count: " + optionsList.Count);

        for (int i = 0; i < optionsList.Count; i++) {
            if (optionsList[i].slider1 != null && optionsList[i].slider1.gameObject != null) {
                string objName = optionsList[i].slider1.gameObject.name;
                string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

                // Sliders are written with four decimals, so 0.75 is stored as "0.7500".
                string strValue = optionsList[i].slider1.value.ToString("0.0000");

                ini.AddSetStringValue(paramType, objName + "-Bar", strValue);

                if (EnableDebugging) Debug.Log("[GameOptions] Save Slider Option: " + (objName) + " section: " + paramType);

            } else if (optionsList[i].dropdown1 != null && optionsList[i].dropdown1.gameObject != null) {
                string objName = optionsList[i].dropdown1.gameObject.name;
                string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

                    int value = optionsList[i].dropdown1.value;
                    string strValue = "";

                    if (optionsList[i].dropdown1.options.Count > 0) {
                        // The selected label is saved, with the four non-Latin quality labels
                        // written as the English words so LoadOptions can match them in either
                        // language; an empty dropdown saves an empty string.
                        string str = optionsList[i].dropdown1.options[value].text;

                        if (str == "极高") {
                            str = "Ultra";
                        } else if (str == "高") {
                            str = "High";
                        } else if (str == "中") {
                            str = "Normal";
                        } else if (str == "低") {
                            str = "Low";
                        }

                        strValue = str;
                    }
                    ini.AddSetStringValue(paramType, objName + "-Dropdown", strValue);

                    if (EnableDebugging) Debug.Log("[GameOptions] Save Dropdown Option: " + (objName) + " section: " + paramType);

            } else if (optionsList[i].toggle1 != null && optionsList[i].toggle1.gameObject != null) {
                string objName = optionsList[i].toggle1.gameObject.name;
                string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

                string strValue = optionsList[i].toggle1.isOn.ToString();

                ini.AddSetStringValue(paramType, objName + "-Check", strValue);

                if (EnableDebugging) Debug.Log("[GameOptions] Save Toggle Option: " + (objName) + " section: " + paramType);

            } else if (optionsList[i].text1 != null && optionsList[i].text1.gameObject != null) {
                string objName = optionsList[i].text1.gameObject.name;
                string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

                string strValue = optionsList[i].text1.text;

                ini.AddSetStringValue(paramType, objName + "-Text", strValue);

                if (EnableDebugging) Debug.Log("[GameOptions] Save Text Option: " + (objName) + " section: " + paramType);
            } else if (optionsList[i].textMeshPro1 != null && optionsList[i].textMeshPro1.gameObject != null) {
				string objName = optionsList[i].textMeshPro1.gameObject.name;
				string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

				string strValue = optionsList[i].textMeshPro1.text;

				ini.AddSetStringValue(paramType, objName + "-TextMeshPro", strValue);

				if (EnableDebugging) Debug.Log("[GameOptions] Save TextMeshPro Option: " + (objName) + " section: " + paramType);
			} else if (optionsList[i].inputfield1 != null && optionsList[i].inputfield1.gameObject != null) {
				string objName = optionsList[i].inputfield1.gameObject.name;
				string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

				string strValue = optionsList[i].inputfield1.text;

				ini.AddSetStringValue(paramType, objName + "-InputText", strValue);

				if (EnableDebugging) Debug.Log("[GameOptions] Save InputText Option: " + (objName) + " section: " + paramType);
			} else  if (optionsList[i].inputKeyButton1 != null && optionsList[i].inputKeyButton1.gameObject != null) {
				string objName = optionsList[i].inputKeyButton1.gameObject.name;
				string paramType = System.Enum.GetName(typeof(OptionType), optionsList[i].type1);

				string strValue = optionsList[i].inputKeyButton1.shownKey.text;

				ini.AddSetStringValue(paramType, objName + "-InputKey", strValue);

				if (EnableDebugging) Debug.Log("[GameOptions] Save InputKey Option: " + (objName) + " section: " + paramType);
			}
        }
        ini.WriteIniFile(filepath);

        // Called after every save, so input bindings are reset once the new key texts are on disk.
        FacadeMgr.inputMgr.ResetInput();

        float timeFinished = Time.realtimeSinceStartup;
        if (EnableDebugging) Debug.Log("[GameOptions] Save Options Time: " + (timeFinished - timeStart).ToString("0.00000") + "s");
    }

    /// <summary>
    /// Applies monitor settings first, then the project quality from the global quality dropdown
    /// (on every call, start or not), then each option except that dropdown. At start only
    /// ApplyOnStart items run; otherwise all run. If any applied item requires a restart, a notice
    /// is shown, and the monitor lists are refreshed after a delay.
    /// </summary>
    void ApplyOptions(bool isStart) {
        float timeStart = Time.realtimeSinceStartup;

        bool needsRestart = false;
        int appliedCount = 0;

		SetGFXMonitorSettings();

		int dropdownIndexToSkip = -1;
        if (GlobalQualities != null) {
            dropdownIndexToSkip = (GetOptionIndexByName(GlobalQualities.gameObject.name));

            if (dropdownIndexToSkip > -1) {
                SetGFXProjectQuality(optionsList[dropdownIndexToSkip]);
            }
        }

        for (int i = 0; i < optionsList.Count; i++) {
            // isStart selects exactly one of these two branches, so each item is applied at most
            // once per call.
            if (isStart && optionsList[i].ApplyOnStart && i != dropdownIndexToSkip) {
                if (EnableDebugging) Debug.Log("[GameOptions] Apply Option: " + optionsList[i].name);
                optionsList[i].ApplyOption();
                appliedCount++;

                if (optionsList[i].RequiresRestart) needsRestart = true;
            }

            if (!isStart && i != dropdownIndexToSkip) {
                if (EnableDebugging) Debug.Log("[GameOptions] Apply Option: " + optionsList[i].name);
                optionsList[i].ApplyOption();
                appliedCount++;

                if (optionsList[i].RequiresRestart) needsRestart = true;
            }
        }

        StartCoroutine(LoadMonitorInfoDelayed());

        if (needsRestart) {
            ShowError("Some settings require you to restart the game.");
        }

        float timeFinished = Time.realtimeSinceStartup;
        if (EnableDebugging) Debug.Log("[GameOptions] Apply Options Time: " + (timeFinished - timeStart).ToString("0.00000") + "s. ");
    }

    /// <summary>
    /// Reapplies only options flagged ReApplyOnSceneChange, for settings held by scene objects such
    /// as cameras and terrains that the new scene replaces.
    /// </summary>
    void ApplyOptionsSceneChange() {
        if (EnableDebugging) Debug.Log("[GameOptions] Apply Options Scene Change.");
        for (int i = 0; i < optionsList.Count; i++) {
            if (optionsList[i].ReApplyOnSceneChange) optionsList[i].ApplyOption();
        }
    }

    /// <summary>
    /// Resets every listed option. Sliders and toggles use defaultValue and then NormalValue for
    /// quality-driven items, skipping empty strings; a non-empty value that fails to parse yields 0
    /// or false. Text-like options take NormalValue even when it is empty. Dropdowns need an exact,
    /// case-sensitive label match. Nothing is applied or saved here.
    /// </summary>
    void SetToDefaults() {
        if (EnableDebugging) Debug.Log("[GameOptions] Set to Default Settings.");

        for (int i = 0; i < optionsList.Count; i++) {

            if (optionsList[i].slider1 != null && optionsList[i].slider1.gameObject != null) {
                float val = 0;

                if (!string.IsNullOrEmpty(optionsList[i].defaultValue)) {
                    float.TryParse(optionsList[i].defaultValue, out val);
                }

                if (optionsList[i].usesQuality == true && !string.IsNullOrEmpty(optionsList[i].NormalValue)) {
                    float.TryParse(optionsList[i].NormalValue, out val);
                }

                optionsList[i].slider1.value = val;
                optionsList[i].currentValue = val.ToString("0.0000");
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Slider: " + optionsList[i].slider1.gameObject.name + " value: " + val.ToString("0.0000"));

            } else if (optionsList[i].toggle1 != null && optionsList[i].toggle1.gameObject != null) {
                bool val = false;

                if (!string.IsNullOrEmpty(optionsList[i].defaultValue)) {
                    bool.TryParse(optionsList[i].defaultValue, out val);
                }

                if (optionsList[i].usesQuality == true && !string.IsNullOrEmpty(optionsList[i].NormalValue)) {
                    bool.TryParse(optionsList[i].NormalValue, out val);
                }

                optionsList[i].toggle1.isOn = val;
                optionsList[i].currentValue = val.ToString();
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Toggle: " + optionsList[i].toggle1.gameObject.name + " value: " + val.ToString());

            } else if (optionsList[i].text1 != null && optionsList[i].text1.gameObject != null) {
                string strValue = "";

                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality == true) {
                    strValue = optionsList[i].NormalValue;
                }

                optionsList[i].text1.text = strValue;
                optionsList[i].currentValue = strValue.ToString();
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Text: " + optionsList[i].text1.gameObject.name + " value: " + strValue.ToString());
            } else if (optionsList[i].textMeshPro1 != null && optionsList[i].textMeshPro1.gameObject != null) {
				string strValue = "";

				strValue = optionsList[i].defaultValue;
				if (optionsList[i].usesQuality == true) {
					strValue = optionsList[i].NormalValue;
				}

				optionsList[i].textMeshPro1.text = strValue;
				optionsList[i].currentValue = strValue.ToString();
				if (EnableDebugging) Debug.Log("[GameOptions] Set Default TextMeshPro: " + optionsList[i].textMeshPro1.gameObject.name + " value: " + strValue.ToString());
			} else if (optionsList[i].inputfield1 != null && optionsList[i].inputfield1.gameObject != null) {
				string strValue = "";

				strValue = optionsList[i].defaultValue;
				if (optionsList[i].usesQuality == true) {
					strValue = optionsList[i].NormalValue;
				}

				optionsList[i].inputfield1.text = strValue;
				optionsList[i].currentValue = strValue.ToString();
				if (EnableDebugging) Debug.Log("[GameOptions] Set Default Input Text: " + optionsList[i].inputfield1.gameObject.name + " value: " + strValue.ToString());
			} else if (optionsList[i].inputKeyButton1 != null && optionsList[i].inputKeyButton1.gameObject != null) {
                string strValue = "";

                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality == true) {
                    strValue = optionsList[i].NormalValue;
                }

                // The shown key goes through TranslateKeyName while currentValue keeps the raw
                // name, so a default of "Alpha1" is shown as "1".
                optionsList[i].inputKeyButton1.shownKey.text = TranslateKeyName(strValue);
                optionsList[i].currentValue = strValue.ToString();
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Input Key: " + optionsList[i].inputKeyButton1.gameObject.name + " value: " + strValue.ToString());
            } else if (optionsList[i].dropdown1 != null && optionsList[i].dropdown1.gameObject != null) {
                string strValue = "";

                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality == true) {
                    strValue = optionsList[i].NormalValue;
                }

                for (int j = 0; j < optionsList[i].dropdown1.options.Count; j++) {
                    if (optionsList[i].dropdown1.options[j].text == strValue) {
                        optionsList[i].dropdown1.value = j;
                        optionsList[i].currentValue = strValue;
                        if (EnableDebugging) Debug.Log("[GameOptions] Set Default Dropdown: " + optionsList[i].dropdown1.gameObject.name + " value: " + strValue);
                    }
                }
			}
		}

		// Also moves the game back to monitor 0 in full screen when monitor settings are enabled.
		if (EnableMonitorSettings) {
            SetMonitorDefaults();
        }
    }

    /// <summary>
    /// Sets every quality-driven option to its Low, Normal, High or Ultra value; options without
    /// usesQuality are left untouched. Each control check ends in continue, so one control is set
    /// per item. An unparsable preset value yields 0 or false, and dropdowns need an exact label
    /// match. Values are not applied here.
    /// </summary>
    void SetQualitySettings(OptionQuality quality) {
        if (EnableDebugging) Debug.Log("[GameOptions] Set Global Quality to: " + Enum.GetName(typeof(OptionQuality), quality));

        for (int i = 0; i < optionsList.Count; i++) {

            if (optionsList[i].slider1 != null && optionsList[i].slider1.gameObject != null) {
                float val = 0;
                if (optionsList[i].usesQuality == true) {
                    if (quality == OptionQuality.Low) {
                        float.TryParse(optionsList[i].LowValue, out val);
                    }

                    if (quality == OptionQuality.Normal) {
                        float.TryParse(optionsList[i].NormalValue, out val);
                    }

                    if (quality == OptionQuality.High) {
                        float.TryParse(optionsList[i].HighValue, out val);
                    }

                    if (quality == OptionQuality.Ultra) {
                        float.TryParse(optionsList[i].UltraValue, out val);
                    }

                    optionsList[i].slider1.value = val;
                    optionsList[i].currentValue = val.ToString("0.0000");
                    continue;
                }
            }

            if (optionsList[i].toggle1 != null && optionsList[i].toggle1.gameObject != null) {
                bool val = false;
                if (optionsList[i].usesQuality == true) {
                    if (quality == OptionQuality.Low) {
                        bool.TryParse(optionsList[i].LowValue, out val);
                    }

                    if (quality == OptionQuality.Normal) {
                        bool.TryParse(optionsList[i].NormalValue, out val);
                    }

                    if (quality == OptionQuality.High) {
                        bool.TryParse(optionsList[i].HighValue, out val);
                    }

                    if (quality == OptionQuality.Ultra) {
                        bool.TryParse(optionsList[i].UltraValue, out val);
                    }

                    optionsList[i].toggle1.isOn = val;
                    optionsList[i].currentValue = val.ToString();
                    continue;
                }
            }

            if (optionsList[i].text1 != null && optionsList[i].text1.gameObject != null) {
                string strValue = "";
                if (optionsList[i].usesQuality == true) {
                    if (quality == OptionQuality.Low) {
                        strValue = optionsList[i].LowValue;
                    }

                    if (quality == OptionQuality.Normal) {
                        strValue = optionsList[i].NormalValue;
                    }

                    if (quality == OptionQuality.High) {
                        strValue = optionsList[i].HighValue;
                    }

                    if (quality == OptionQuality.Ultra) {
                        strValue = optionsList[i].UltraValue;
                    }

                    optionsList[i].text1.text = strValue;
                    optionsList[i].currentValue = strValue.ToString();
                    continue;
                }
            }

            if (optionsList[i].textMeshPro1 != null && optionsList[i].textMeshPro1.gameObject != null) {
                string strValue = "";
                if (optionsList[i].usesQuality == true) {
                    if (quality == OptionQuality.Low) {
                        strValue = optionsList[i].LowValue;
                    }

                    if (quality == OptionQuality.Normal) {
                        strValue = optionsList[i].NormalValue;
                    }

                    if (quality == OptionQuality.High) {
                        strValue = optionsList[i].HighValue;
                    }

                    if (quality == OptionQuality.Ultra) {
                        strValue = optionsList[i].UltraValue;
                    }

                    optionsList[i].textMeshPro1.text = strValue;
                    optionsList[i].currentValue = strValue.ToString();
                    continue;
                }
            }

            if (optionsList[i].inputfield1 != null && optionsList[i].inputfield1.gameObject != null) {
                string strValue = "";
                if (optionsList[i].usesQuality == true) {
                    if (quality == OptionQuality.Low) {
                        strValue = optionsList[i].LowValue;
                    }

                    if (quality == OptionQuality.Normal) {
                        strValue = optionsList[i].NormalValue;
                    }

                    if (quality == OptionQuality.High) {
                        strValue = optionsList[i].HighValue;
                    }

                    if (quality == OptionQuality.Ultra) {
                        strValue = optionsList[i].UltraValue;
                    }

                    optionsList[i].inputfield1.text = strValue;
                    optionsList[i].currentValue = strValue.ToString();
                    continue;
                }
            }

            if (optionsList[i].inputKeyButton1 != null && optionsList[i].inputKeyButton1.gameObject != null) {
                string strValue = "";
                if (optionsList[i].usesQuality == true) {
                    if (quality == OptionQuality.Low) {
                        strValue = optionsList[i].LowValue;
                    }

                    if (quality == OptionQuality.Normal) {
                        strValue = optionsList[i].NormalValue;
                    }

                    if (quality == OptionQuality.High) {
                        strValue = optionsList[i].HighValue;
                    }

                    if (quality == OptionQuality.Ultra) {
                        strValue = optionsList[i].UltraValue;
                    }

                    optionsList[i].inputKeyButton1.shownKey.text = TranslateKeyName(strValue);
                    optionsList[i].currentValue = strValue.ToString();
                    continue;
                }
            }

            if (optionsList[i].dropdown1 != null && optionsList[i].dropdown1.gameObject != null) {
                string strValue = "";
                if (optionsList[i].usesQuality == true) {
                    if (quality == OptionQuality.Low) {
                        strValue = optionsList[i].LowValue;
                    }

                    if (quality == OptionQuality.Normal) {
                        strValue = optionsList[i].NormalValue;
                    }

                    if (quality == OptionQuality.High) {
                        strValue = optionsList[i].HighValue;
                    }

                    if (quality == OptionQuality.Ultra) {
                        strValue = optionsList[i].UltraValue;
                    }

                    for (int j = 0; j < optionsList[i].dropdown1.options.Count; j++) {
                        if (optionsList[i].dropdown1.options[j].text == strValue) {
                            optionsList[i].dropdown1.value = j;
                            optionsList[i].currentValue = strValue;
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Switches to the project quality level whose name equals quality, only if it is not already
    /// current; an unknown name leaves the level unchanged.
    /// </summary>
    void ProjectQualtiy(String quality) {
        for (int i = 0; i < QualitySettings.names.Length; i++) {
            if (QualitySettings.names[i].ToString() == quality) {
                if (QualitySettings.GetQualityLevel() != i) {
                    QualitySettings.SetQualityLevel(i);
                    if (EnableDebugging) Debug.Log("[GameOptions] Set Project Quality to: " + quality);
                    if (EnableDebugging) Debug.Log("[GameOptions] Current Project Quality Level: " + QualitySettings.GetQualityLevel());
                }
            }
        }
	}

	private void CreateOptionsFile() {
        System.IO.File.Create(GetSettingFilePath()).Close();
    }

    /// <summary>
    /// The file lives beside the game data: Application.dataPath plus "options.ini". The editor
    /// branch removes the trailing Assets folder, so "C:/Games/Proj/Assets" would become
    /// "C:\Games\Proj\options.ini" on Windows. That branch is not reached because isEditor stays
    /// false.
    /// </summary>
    private string GetSettingFilePath() {
        string path = Application.dataPath;
        if (isEditor) {
            path = path.Replace("/", Path.DirectorySeparatorChar.ToString());
            path = path.Replace("\\", Path.DirectorySeparatorChar.ToString());
            string[] folders = path.Split(Path.DirectorySeparatorChar);
            string projectName = folders[folders.Length - 2];
            path = path.Replace(Path.DirectorySeparatorChar + projectName + Path.DirectorySeparatorChar + "Assets", Path.DirectorySeparatorChar + projectName);

            path += Path.DirectorySeparatorChar + "options.ini";
        } else {
            path = Application.dataPath + Path.DirectorySeparatorChar + "options.ini";
        }
        return path;
    }

    /// <summary>
    /// Reads the global quality dropdown, not the passed one. It maps the four localized labels to
    /// enum names, parses the result and loads that preset into the controls. If parsing fails,
    /// Enum.TryParse leaves quality at the enum's zero value. Nothing is applied until an apply
    /// method runs.
    /// </summary>
    public void SetQualityDropDown(Dropdown change) {

        string text = GlobalQualities.options[GlobalQualities.value].text;
        if (text == Localization.Get(200196)) text = "Low";
        else if (text == Localization.Get(200197)) text = "Normal";
        else if (text == Localization.Get(200198)) text = "High";
        else if (text == Localization.Get(200199)) text = "Ultra";
        OptionQuality quality = OptionQuality.Normal;
        Enum.TryParse(text, out quality);
        SetQualitySettings(quality);
    }

    public void SetOutlineGameOption() {

    }

    /// <summary>
    /// Works on whatever FindObjectsOfType returns, so only items on active objects (the visible
    /// form) are reset. Unlike SetToDefaults, empty default strings are parsed too, giving 0 or
    /// false for sliders and toggles, and monitor settings are not touched.
    /// </summary>
    void SetCurrentFormToDefaults() {
        OptionItem[] optionsList = FindObjectsOfType<OptionItem>();
        if (EnableDebugging) Debug.Log("[GameOptions] Setting Current Form to Defaults, Count: " + optionsList.Length);
        for (int i = 0; i < optionsList.Length; i++) {

            if (optionsList[i].slider1 != null && optionsList[i].slider1.gameObject != null) {
                float val = 0;
                float.TryParse(optionsList[i].defaultValue, out val);
                if (optionsList[i].usesQuality == true) {
                    float.TryParse(optionsList[i].NormalValue, out val);
                }

                optionsList[i].slider1.value = val;
                optionsList[i].currentValue = val.ToString("0.0000");

                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Slider: " + optionsList[i].slider1.gameObject.name + " value: " + val.ToString("0.0000"));
            } else if (optionsList[i].toggle1 != null && optionsList[i].toggle1.gameObject != null) {
                bool val = false;
                bool.TryParse(optionsList[i].defaultValue, out val);
                if (optionsList[i].usesQuality == true) {
                    bool.TryParse(optionsList[i].NormalValue, out val);
                }

                optionsList[i].toggle1.isOn = val;
                optionsList[i].currentValue = val.ToString();
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Toggle: " + optionsList[i].toggle1.gameObject.name + " value: " + val.ToString());
            } else if (optionsList[i].text1 != null && optionsList[i].text1.gameObject != null) {
                string strValue = "";

                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality == true) {
                    strValue = optionsList[i].NormalValue;
                }

                optionsList[i].text1.text = strValue;
                optionsList[i].currentValue = strValue.ToString();
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Text: " + optionsList[i].text1.gameObject.name + " value: " + strValue.ToString());
            } else if (optionsList[i].textMeshPro1 != null && optionsList[i].textMeshPro1.gameObject != null) {
                string strValue = "";

                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality == true) {
                    strValue = optionsList[i].NormalValue;
                }

                optionsList[i].textMeshPro1.text = strValue;
                optionsList[i].currentValue = strValue.ToString();
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default TextMeshPro: " + optionsList[i].textMeshPro1.gameObject.name + " value: " + strValue.ToString());
            } else if (optionsList[i].inputfield1 != null && optionsList[i].inputfield1.gameObject != null) {
                string strValue = "";

                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality == true) {
                    strValue = optionsList[i].NormalValue;
                }

                optionsList[i].inputfield1.text = strValue;
                optionsList[i].currentValue = strValue.ToString();
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Input Text: " + optionsList[i].inputfield1.gameObject.name + " value: " + strValue.ToString());
            } else if (optionsList[i].inputKeyButton1 != null && optionsList[i].inputKeyButton1.gameObject != null) {
                string strValue = "";

                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality == true) {
                    strValue = optionsList[i].NormalValue;
                }

                optionsList[i].inputKeyButton1.shownKey.text = TranslateKeyName(strValue);
                optionsList[i].currentValue = strValue.ToString();
                if (EnableDebugging) Debug.Log("[GameOptions] Set Default Input Key: " + optionsList[i].inputKeyButton1.gameObject.name + " value: " + strValue.ToString());
            } else if (optionsList[i].dropdown1 != null && optionsList[i].dropdown1.gameObject != null) {
                string strValue = "";

                strValue = optionsList[i].defaultValue;
                if (optionsList[i].usesQuality == true) {
                    strValue = optionsList[i].NormalValue;
                }

                for (int j = 0; j < optionsList[i].dropdown1.options.Count; j++) {
                    if (optionsList[i].dropdown1.options[j].text == strValue) {
                        optionsList[i].dropdown1.value = j;
                        optionsList[i].currentValue = strValue;
                        if (EnableDebugging) Debug.Log("[GameOptions] Set Default Dropdown: " + optionsList[i].dropdown1.gameObject.name + " value: " + strValue);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Additive loads that leave the active scene unchanged do not trigger a reapply; the stored
    /// name is refreshed after every load.
    /// </summary>
    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode) {
        if (!isStarted) return;

        if (lastScene != SceneManager.GetActiveScene().name) {
            ApplyOptionsSceneChange();
        }
        lastScene = SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Detaches the scene-loaded handler; nothing in this class attaches it again if the object is
    /// re-enabled.
    /// </summary>
    private void OnDisable() {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void Dispose()
    {
        
    }

    //menu functions

    public void QuitGame()
    {
        // The quit runs only from the alert's confirm callback, after the Pause queue is cleared.
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
        {
            Pause.ClearQueue();
            Application.Quit();
        }, null, Localization.Get(200299), Localization.Get(90650), Localization.Get(401252), Localization.Get(200297));
    }

    public void LeaveToMain() {
        // On confirm, it starts the async load of the Login scene, closes the options window
        // through ActiveOptions and disposes the game data, in that order.
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () => {
            Pause.ClearQueue();
            FacadeMgr.sceneMgr.LoadSceneAsync("Login", LoadSceneMode.Single, 1f);
            ActiveOptions();
            FacadeMgr.gameData.Dispose();
        }, null, Localization.Get(90651), Localization.Get(90652), Localization.Get(401252), Localization.Get(200297));
    }

    /// <summary>
    /// Opens the save manager UI, then toggles the options window, which closes it when it is open.
    /// </summary>
    public void LoadGameSave()
    {
        FacadeMgr.uiMgr.OpenUI(SystemType.SaveMgrSystem);
        ActiveOptions();
    }

	/// <summary>
	/// Removes trailing spaces only; leading spaces and other whitespace are kept. Input must not
	/// be null.
	/// </summary>
	public string CleanUpStr(string input) {
		char[] charsToTrim = { ' ' };
		string result = input.TrimEnd(charsToTrim);
		return result;
	}

	/// <summary>
	/// Returns the value of the first present control, checked in the order slider, dropdown,
	/// toggle, text, input field, input key, TextMeshPro. A null item or no control gives "".
	/// Dropdowns return the displayed label, possibly localized. Sliders use default float
	/// formatting, so 0.5 returns "0.5", not "0.5000".
	/// </summary>
	public string GetOptionValue(OptionItem item) {
		if (item == null) {
			return "";
		}

		if (item.slider1 != null && item.slider1.gameObject != null) {
			return item.slider1.value.ToString();
		} else if (item.dropdown1 != null && item.dropdown1.gameObject != null) {
			if (item.dropdown1.options.Count > 0) {
				int value = item.dropdown1.value;
				return item.dropdown1.options[value].text;
			} else {
				return "";
			}
		} else if (item.toggle1 != null && item.toggle1.gameObject != null) {
			return item.toggle1.isOn.ToString();
		} else if (item.text1 != null && item.text1.gameObject != null) {
			return item.text1.text;
		} else if (item.inputfield1 != null && item.inputfield1.gameObject != null) {
			return item.inputfield1.text;
		} else if (item.inputKeyButton1 != null && item.inputKeyButton1.gameObject != null) {
			return item.inputKeyButton1.shownKey.text;
		} else if (item.textMeshPro1 != null && item.textMeshPro1.gameObject != null) {
			return item.textMeshPro1.text;
		}

		return "";
	}

	/// <summary>
	/// Finds the first item whose slider, dropdown, toggle, text, input field, key button or
	/// TextMeshPro object has this name; returns null when none matches.
	/// </summary>
	public OptionItem GetOptionByName(string name) {
		for (int i = 0; i < optionsList.Count; i++) {
			if (optionsList[i].slider1 != null && optionsList[i].slider1.gameObject.name == name) {
				return optionsList[i];
			} else if (optionsList[i].dropdown1 != null && optionsList[i].dropdown1.gameObject.name == name) {
				return optionsList[i];
			} else if (optionsList[i].toggle1 != null && optionsList[i].toggle1.gameObject.name == name) {
				return optionsList[i];
			} else if (optionsList[i].text1 != null && optionsList[i].text1.gameObject.name == name) {
				return optionsList[i];
			} else if (optionsList[i].inputfield1 != null && optionsList[i].inputfield1.gameObject.name == name) {
				return optionsList[i];
			} else if (optionsList[i].inputKeyButton1 != null && optionsList[i].inputKeyButton1.gameObject.name == name) {
				return optionsList[i];
			} else if (optionsList[i].textMeshPro1 != null && optionsList[i].textMeshPro1.gameObject.name == name) {
				return optionsList[i];
			}
		}

		return null;
	}

	public string GetOptionValueByName(string name) {
		return GetOptionValue(GetOptionByName(name));
	}

	/// <summary>
	/// Sets a named option's control and currentValue from text without applying it. Unparsable
	/// slider or toggle text becomes 0 or false. Key text is shown through TranslateKeyName. A
	/// dropdown changes only on an exact label match. An unknown name does nothing.
	/// </summary>
	public void SetOptionValueByName(string name, string value) {
		OptionItem item = GetOptionByName(name);
		if (item == null) {
			if (EnableDebugging) Debug.Log("[GameOptions] Couldn't find option by name: " + name);
			return;
		}

		//slider
		if (item.slider1 != null && item.slider1.gameObject != null) {
			float val = 0;

			if (!string.IsNullOrEmpty(value)) {
				float.TryParse(value, out val);
			}

			item.slider1.value = val;
			item.currentValue = val.ToString("0.0000");
			if (EnableDebugging) Debug.Log("[GameOptions] Set Slider: " + item.slider1.gameObject.name + " to value: " + val.ToString("0.0000"));

			//Toggle
		} else if (item.toggle1 != null && item.toggle1.gameObject != null) {
			bool val = false;

			if (!string.IsNullOrEmpty(value)) {
				bool.TryParse(value, out val);
			}

			item.toggle1.isOn = val;
			item.currentValue = val.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Toggle: " + item.toggle1.gameObject.name + " to value: " + val.ToString());

			//Text
		} else if (item.text1 != null && item.text1.gameObject != null) {
			item.text1.text = value;
			item.currentValue = value.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Default Text: " + item.text1.gameObject.name + " value: " + value.ToString());
			//TextMeshPro
		} else if (item.textMeshPro1 != null && item.textMeshPro1.gameObject != null) {
			item.textMeshPro1.text = value;
			item.currentValue = value.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set TextMeshPro: " + item.textMeshPro1.gameObject.name + " to value: " + value.ToString());
			//intput field
		} else if (item.inputfield1 != null && item.inputfield1.gameObject != null) {

			item.inputfield1.text = value;
			item.currentValue = value.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Input Text: " + item.inputfield1.gameObject.name + " value: " + value.ToString());
			//inputkey
		} else if (item.inputKeyButton1 != null && item.inputKeyButton1.gameObject != null) {

			item.inputKeyButton1.shownKey.text = TranslateKeyName(value);
			item.currentValue = value.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Input Key: " + item.inputKeyButton1.gameObject.name + " to value: " + value.ToString());
			//dropdown
		} else if (item.dropdown1 != null && item.dropdown1.gameObject != null) {
			for (int j = 0; j < item.dropdown1.options.Count; j++) {
				if (item.dropdown1.options[j].text == value) {
					item.dropdown1.value = j;
					item.currentValue = value;
					if (EnableDebugging) Debug.Log("[GameOptions] Set Default Dropdown: " + item.dropdown1.gameObject.name + " value: " + value);
				}
			}
		}
	}

	/// <summary>
	/// Applies a single option by control object name without saving it; unknown names are ignored.
	/// </summary>
	public void ApplyOptionByName(string name) {
		OptionItem item = GetOptionByName(name);
		if (item == null) {
			if (EnableDebugging) Debug.Log("[GameOptions] Couldn't find option by name: " + name);
			return;
		}

		item.ApplyOption();
	}

	/// <summary>
	/// Same default rules as SetToDefaults, for one option found by name; the value is set but
	/// neither applied nor saved.
	/// </summary>
	public void SetOptionToDefaultByName(string name) {
		OptionItem item = GetOptionByName(name);
		if (item == null) {
			if (EnableDebugging) Debug.Log("[GameOptions] Couldn't find option by name: " + name);
			return;
		}

		//slider
		if (item.slider1 != null && item.slider1.gameObject != null) {
			float val = 0;

			if (!string.IsNullOrEmpty(item.defaultValue)) {
				float.TryParse(item.defaultValue, out val);
			}

			if (item.usesQuality == true && !string.IsNullOrEmpty(item.NormalValue)) {
				float.TryParse(item.NormalValue, out val);
			}

			item.slider1.value = val;
			item.currentValue = val.ToString("0.0000");
			if (EnableDebugging) Debug.Log("[GameOptions] Set Default Slider: " + item.slider1.gameObject.name + " value: " + val.ToString("0.0000"));

			//Toggle
		} else if (item.toggle1 != null && item.toggle1.gameObject != null) {
			bool val = false;

			if (!string.IsNullOrEmpty(item.defaultValue)) {
				bool.TryParse(item.defaultValue, out val);
			}

			if (item.usesQuality == true && !string.IsNullOrEmpty(item.NormalValue)) {
				bool.TryParse(item.NormalValue, out val);
			}

			item.toggle1.isOn = val;
			item.currentValue = val.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Default Toggle: " + item.toggle1.gameObject.name + " value: " + val.ToString());

			//Text
		} else if (item.text1 != null && item.text1.gameObject != null) {
			string strValue = "";

			strValue = item.defaultValue;
			if (item.usesQuality == true) {
				strValue = item.NormalValue;
			}

			item.text1.text = strValue;
			item.currentValue = strValue.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Default Text: " + item.text1.gameObject.name + " value: " + strValue.ToString());
			//TextMeshPro
		} else if (item.textMeshPro1 != null && item.textMeshPro1.gameObject != null) {
			string strValue = "";

			strValue = item.defaultValue;
			if (item.usesQuality == true) {
				strValue = item.NormalValue;
			}

			item.textMeshPro1.text = strValue;
			item.currentValue = strValue.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Default TextMeshPro: " + item.textMeshPro1.gameObject.name + " value: " + strValue.ToString());
			//intput field
		} else if (item.inputfield1 != null && item.inputfield1.gameObject != null) {
			string strValue = "";

			strValue = item.defaultValue;
			if (item.usesQuality == true) {
				strValue = item.NormalValue;
			}

			item.inputfield1.text = strValue;
			item.currentValue = strValue.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Default Input Text: " + item.inputfield1.gameObject.name + " value: " + strValue.ToString());
			//inputkey
		} else if (item.inputKeyButton1 != null && item.inputKeyButton1.gameObject != null) {
			string strValue = "";

			strValue = item.defaultValue;
			if (item.usesQuality == true) {
				strValue = item.NormalValue;
			}

			item.inputKeyButton1.shownKey.text = TranslateKeyName(strValue);
			item.currentValue = strValue.ToString();
			if (EnableDebugging) Debug.Log("[GameOptions] Set Default Input Key: " + item.inputKeyButton1.gameObject.name + " value: " + strValue.ToString());
			//dropdown
		} else if (item.dropdown1 != null && item.dropdown1.gameObject != null) {
			string strValue = "";

			strValue = item.defaultValue;
			if (item.usesQuality == true) {
				strValue = item.NormalValue;
			}

			for (int j = 0; j < item.dropdown1.options.Count; j++) {
				if (item.dropdown1.options[j].text == strValue) {
					item.dropdown1.value = j;
					item.currentValue = strValue;
					if (EnableDebugging) Debug.Log("[GameOptions] Set Default Dropdown: " + item.dropdown1.gameObject.name + " value: " + strValue);
				}
			}
		}
	}

	/// <summary>
	/// Returns the object name of the option's first present control; a negative index gives "",
	/// and an index past the list end throws.
	/// </summary>
	public string GetOptionsNameByIndex(int index) {
		if (index < 0) {
			return "";
		}

		if (optionsList[index].slider1 != null && optionsList[index].slider1.gameObject != null) {
			return optionsList[index].slider1.gameObject.name;
		} else if (optionsList[index].dropdown1 != null && optionsList[index].dropdown1.gameObject != null) {
			return optionsList[index].dropdown1.gameObject.name;
		} else if (optionsList[index].toggle1 != null && optionsList[index].toggle1.gameObject != null) {
			return optionsList[index].toggle1.gameObject.name;
		} else if (optionsList[index].text1 != null && optionsList[index].text1.gameObject != null) {
			return optionsList[index].text1.gameObject.name;
		} else if (optionsList[index].inputfield1 != null && optionsList[index].inputfield1.gameObject != null) {
			return optionsList[index].inputfield1.gameObject.name;
		} else if (optionsList[index].inputKeyButton1 != null && optionsList[index].inputKeyButton1.gameObject != null) {
			return optionsList[index].inputKeyButton1.gameObject.name;
		} else if (optionsList[index].textMeshPro1 != null && optionsList[index].textMeshPro1.gameObject != null) {
			return optionsList[index].textMeshPro1.gameObject.name;
		}

		return "";
	}

	/// <summary>
	/// Uses the same name matching as GetOptionByName but returns the list position, or -1 when
	/// nothing matches.
	/// </summary>
	public int GetOptionIndexByName(string name) {
		for (int i = 0; i < optionsList.Count; i++) {
			if (optionsList[i].slider1 != null && optionsList[i].slider1.gameObject.name == name) {
				return i;
			} else if (optionsList[i].dropdown1 != null && optionsList[i].dropdown1.gameObject.name == name) {
				return i;
			} else if (optionsList[i].toggle1 != null && optionsList[i].toggle1.gameObject.name == name) {
				return i;
			} else if (optionsList[i].text1 != null && optionsList[i].text1.gameObject.name == name) {
				return i;
			} else if (optionsList[i].inputfield1 != null && optionsList[i].inputfield1.gameObject.name == name) {
				return i;
			} else if (optionsList[i].inputKeyButton1 != null && optionsList[i].inputKeyButton1.gameObject.name == name) {
				return i;
			} else if (optionsList[i].textMeshPro1 != null && optionsList[i].textMeshPro1.gameObject.name == name) {
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Changes the enabled state of each control component the option has, not the active state of
	/// the GameObject, so a disabled control stays visible; the key button uses its own SetEnabled.
	/// </summary>
	public void EnableDisableOptionByName(string name, bool isEnabled) {
		int index = GetOptionIndexByName(name);
		if (index == -1) {
			return;
		}

		if (optionsList[index].slider1 != null && optionsList[index].slider1.gameObject != null) {
			optionsList[index].slider1.enabled = isEnabled;
		}

		if (optionsList[index].dropdown1 != null && optionsList[index].dropdown1.gameObject != null) {
			optionsList[index].dropdown1.enabled = isEnabled;
		}

		if (optionsList[index].toggle1 != null && optionsList[index].toggle1.gameObject != null) {
			optionsList[index].toggle1.enabled = isEnabled;
		}

		if (optionsList[index].text1 != null && optionsList[index].text1.gameObject != null) {
			optionsList[index].text1.enabled = isEnabled;
		}

		if (optionsList[index].inputfield1 != null && optionsList[index].inputfield1.gameObject != null) {
			optionsList[index].inputfield1.enabled = isEnabled;
		}

		if (optionsList[index].inputKeyButton1 != null && optionsList[index].inputKeyButton1.gameObject != null) {
			optionsList[index].inputKeyButton1.SetEnabled(isEnabled);
		}

		if (optionsList[index].textMeshPro1 != null && optionsList[index].textMeshPro1.gameObject != null) {
			optionsList[index].textMeshPro1.enabled = isEnabled;
		}
	}

	/// <summary>
	/// Only affects a FlyCam on the main camera; with no main camera or no FlyCam, nothing is
	/// locked.
	/// </summary>
	public void SetInputLocked(bool isLocked) {
		if (Camera.main != null && Camera.main.GetComponent<FlyCam>() != null) {
			Camera.main.GetComponent<FlyCam>().isLocked = isLocked;
		}

	}

	/// <summary>
	/// Converts a KeyCode to the label shown on key buttons: mouse buttons get readable names,
	/// number-row keys become digits and symbol keys become their character. For example, Alpha5
	/// gives "5" and LeftBracket gives "[". Names without a mapping, such as Comma, are returned
	/// unchanged, which StringToKeyCode still parses back.
	/// </summary>
	public string KeyCodeToString(KeyCode key) {
		string keyString = "";

		keyString = key.ToString();

		//mouse
		keyString = keyString.Replace("Mouse0", "Left Mouse");
		keyString = keyString.Replace("Mouse1", "Right Mouse");
		keyString = keyString.Replace("Mouse2", "Middle Mouse");

		//alphanum symbol 0-9
		if (keyString == "Alpha0") keyString = "0";
		if (keyString == "Alpha1") keyString = "1";
		if (keyString == "Alpha2") keyString = "2";
		if (keyString == "Alpha3") keyString = "3";
		if (keyString == "Alpha4") keyString = "4";
		if (keyString == "Alpha5") keyString = "5";
		if (keyString == "Alpha6") keyString = "6";
		if (keyString == "Alpha7") keyString = "7";
		if (keyString == "Alpha8") keyString = "8";
		if (keyString == "Alpha9") keyString = "9";

		//alphanum symbol
		if (keyString == "Exclaim") keyString = "!";
		if (keyString == "DoubleQuote") keyString = "\"";
		if (keyString == "Hash") keyString = "#";
		if (keyString == "Dollar") keyString = "$";
		if (keyString == "Percent") keyString = "%";
		if (keyString == "Ampersand") keyString = "&";
		if (keyString == "Quote") keyString = "'";
		if (keyString == "LeftParen") keyString = "(";
		if (keyString == "RightParen") keyString = ")";
		if (keyString == "Asterisk") keyString = "*";
		if (keyString == "Plus") keyString = "+";
		if (keyString == "Minus") keyString = "-";
		if (keyString == "Slash") keyString = "/";
		if (keyString == "Colon") keyString = ":";
		if (keyString == "Semicolon") keyString = ";";
		if (keyString == "Less") keyString = "<";
		if (keyString == "Greater") keyString = ">";
		if (keyString == "Equals") keyString = "=";
		if (keyString == "Question") keyString = "?";
		if (keyString == "At") keyString = "@";
		if (keyString == "LeftBracket") keyString = "[";
		if (keyString == "RightBracket") keyString = "]";
		if (keyString == "Backslash") keyString = "\\";
		if (keyString == "Caret") keyString = "^";
		if (keyString == "Underscore") keyString = "_";
		if (keyString == "Backquote") keyString = "`";
		if (keyString == "LeftCurlyBracket") keyString = "{";
		if (keyString == "RightCurlyBracket") keyString = "}";
		if (keyString == "Tilde") keyString = "~";
		if (keyString == "Pipe") keyString = "|";

		return keyString;
	}

	/// <summary>
	/// Reverses KeyCodeToString, so "Right Mouse" gives Mouse1 and "1" gives Alpha1. It also maps
	/// "," and "." to Comma and Period. Text that matches no enum name leaves key2 at its default,
	/// KeyCode.None.
	/// </summary>
	public KeyCode StringToKeyCode(String key) {
		string entered = "";
		entered = key;

		//mouse
		entered = entered.Replace("Left Mouse", "Mouse0");
		entered = entered.Replace("Right Mouse", "Mouse1");
		entered = entered.Replace("Middle Mouse", "Mouse2");

		//alphanum symbol 0-9
		if (entered == "0") entered = "Alpha0";
		if (entered == "1") entered = "Alpha1";
		if (entered == "2") entered = "Alpha2";
		if (entered == "3") entered = "Alpha3";
		if (entered == "4") entered = "Alpha4";
		if (entered == "5") entered = "Alpha5";
		if (entered == "6") entered = "Alpha6";
		if (entered == "7") entered = "Alpha7";
		if (entered == "8") entered = "Alpha8";
		if (entered == "9") entered = "Alpha9";

		//alphanum symbol
		if (entered == "!") entered = "Exclaim";
		if (entered == "\"") entered = "DoubleQuote";
		if (entered == "#") entered = "Hash";
		if (entered == "$") entered = "Dollar";
		if (entered == "%") entered = "Percent";
		if (entered == "&") entered = "Ampersand";
		if (entered == "'") entered = "Quote";
		if (entered == "(") entered = "LeftParen";
		if (entered == ")") entered = "RightParen";
		if (entered == "*") entered = "Asterisk";
		if (entered == "+") entered = "Plus";
		if (entered == "-") entered = "Minus";
		if (entered == ",") entered = "Comma";
		if (entered == ".") entered = "Period";
		if (entered == "/") entered = "Slash";
		if (entered == ":") entered = "Colon";
		if (entered == ";") entered = "Semicolon";
		if (entered == "<") entered = "Less";
		if (entered == ">") entered = "Greater";
		if (entered == "=") entered = "Equals";
		if (entered == "?") entered = "Question";
		if (entered == "@") entered = "At";
		if (entered == "[") entered = "LeftBracket";
		if (entered == "]") entered = "RightBracket";
		if (entered == "\\") entered = "Backslash";
		if (entered == "^") entered = "Caret";
		if (entered == "_") entered = "Underscore";
		if (entered == "`") entered = "Backquote";
		if (entered == "{") entered = "LeftCurlyBracket";
		if (entered == "}") entered = "RightCurlyBracket";
		if (entered == "~") entered = "Tilde";
		if (entered == "|") entered = "Pipe";

		KeyCode key2;
		Enum.TryParse(entered, out key2);
		return key2;
	}

	/// <summary>
	/// Same label mapping as KeyCodeToString but on a key name string; here "Equals" has no mapping
	/// and is returned unchanged.
	/// </summary>
	public string TranslateKeyName(string key) {
		string keyString = "";

		keyString = key.ToString();

		//mouse
		keyString = keyString.Replace("Mouse0", "Left Mouse");
		keyString = keyString.Replace("Mouse1", "Right Mouse");
		keyString = keyString.Replace("Mouse2", "Middle Mouse");

		//alphanum symbol 0-9
		if (keyString == "Alpha0") keyString = "0";
		if (keyString == "Alpha1") keyString = "1";
		if (keyString == "Alpha2") keyString = "2";
		if (keyString == "Alpha3") keyString = "3";
		if (keyString == "Alpha4") keyString = "4";
		if (keyString == "Alpha5") keyString = "5";
		if (keyString == "Alpha6") keyString = "6";
		if (keyString == "Alpha7") keyString = "7";
		if (keyString == "Alpha8") keyString = "8";
		if (keyString == "Alpha9") keyString = "9";

		//alphanum symbol
		if (keyString == "Exclaim") keyString = "!";
		if (keyString == "DoubleQuote") keyString = "\"";
		if (keyString == "Hash") keyString = "#";
		if (keyString == "Dollar") keyString = "$";
		if (keyString == "Percent") keyString = "%";
		if (keyString == "Ampersand") keyString = "&";
		if (keyString == "Quote") keyString = "'";
		if (keyString == "LeftParen") keyString = "(";
		if (keyString == "RightParen") keyString = ")";
		if (keyString == "Asterisk") keyString = "*";
		if (keyString == "Plus") keyString = "+";
		if (keyString == "Minus") keyString = "-";
		if (keyString == "Slash") keyString = "/";
		if (keyString == "Colon") keyString = ":";
		if (keyString == "Semicolon") keyString = ";";
		if (keyString == "Less") keyString = "<";
		if (keyString == "Greater") keyString = ">";
		if (keyString == "Question") keyString = "?";
		if (keyString == "At") keyString = "@";
		if (keyString == "LeftBracket") keyString = "[";
		if (keyString == "RightBracket") keyString = "]";
		if (keyString == "Backslash") keyString = "\\";
		if (keyString == "Caret") keyString = "^";
		if (keyString == "Underscore") keyString = "_";
		if (keyString == "Backquote") keyString = "`";
		if (keyString == "LeftCurlyBracket") keyString = "{";
		if (keyString == "RightCurlyBracket") keyString = "}";
		if (keyString == "Tilde") keyString = "~";
		if (keyString == "Pipe") keyString = "|";

		return keyString;
	}

	/// <summary>
	/// Turns a key option's displayed label back into its enum name, for example "1" gives
	/// "Alpha1"; an unknown option or label gives "None".
	/// </summary>
	public string GetKeyStringFromOption(string name) {
		string strKey = "";
		strKey = GetOptionValueByName(name);
		strKey = StringToKeyCode(strKey).ToString();
		return strKey;
	}

	public void OpenSpeakMenu() {
		VoiceInCanvas.Instance.Open();
	}

	#region Monitor/Resolution Settings
	/// <summary>
	/// Applies resolution, window mode and monitor choice from the controls. Resolution text
	/// "1920x1080" gives width 1920 and height 1080. A malformed string throws, which the catch
	/// logs. The monitor index is only written to PlayerPrefs. SetResolution runs only when size,
	/// refresh rate or mode differ from the target.
	/// </summary>
	public void SetGFXMonitorSettings() {
		if (isEditor) return;
		if (!EnableMonitorSettings) return;

		int monitor = 0;
		// Fixed at 60 and compared with the current refresh rate, so on a display running at
		// another rate the resolution is set again on every call.
		int newRefreshRate = 60;
		string newResString = "";
		bool fullscreen = false;

		int newWidth = 0;
		int newHeight = 0;
        
		try {
			//resolution
			if (ResolutionsList != null) {
				if (ResolutionsList.gameObject != null) {
					newResString = GetOptionValueByName(ResolutionsList.gameObject.name);
					string[] parse = newResString.Split('x');
					newWidth = Int32.Parse(parse[0]);
					newHeight = Int32.Parse(parse[1]);
				}
            } else {
				newResString = Screen.currentResolution.width + "x" + Screen.currentResolution.height;
				newWidth = Screen.currentResolution.width;
				newHeight = Screen.currentResolution.height;
			}

			//windowed
			if (WindowedToggle.gameObject != null) {
				bool.TryParse(GetOptionValueByName(WindowedToggle.gameObject.name), out fullscreen);
			} else {
				fullscreen = false;//windowed false
			}

            if (MonitorList != null) {
                if (MonitorList.gameObject != null) {
                    int.TryParse(GetOptionValueByName(MonitorList.gameObject.name), out monitor);
                } else {
                    monitor = 0;
                }
            }

            // A monitor index beyond the connected displays is only logged; nothing is changed.
            if (monitor < Display.displays.Length) {
				
				if (MonitorList != null && MonitorList.gameObject != null) {
					if (EnableDebugging) Debug.Log("[GameOptions] Setup Monitor to: " + monitor + ", Resolution: " + newResString + ", RefreshRate: " + newRefreshRate + ", windowed: " + fullscreen);
					if (PlayerPrefs.GetInt("UnitySelectMonitor") != monitor) {
						PlayerPrefs.SetInt("UnitySelectMonitor", monitor);
					}
				}

				// fullscreen actually holds the windowed toggle's value, so false here means full
				// screen.
				if (!fullscreen) {//Full Screen

					if (Screen.width != newWidth || Screen.height != newHeight ||
						Screen.currentResolution.refreshRate != newRefreshRate || Screen.fullScreen != true) {
						Screen.SetResolution(newWidth, newHeight, true);

						StartCoroutine(LoadMonitorInfoDelayed());

						isFullScreen = true;
						if (EnableDebugging && isFullScreen) {
							Debug.Log("[GameOptions] Success Setting Resolution/RefreshRate Full Screen.");
						}
					} else {
						if (EnableDebugging) Debug.Log("[GameOptions] Monitor settings already in place, not applying.");
						return;
					}
				} else {//WIndowed Screen

					if (Screen.width != newWidth || Screen.height != newHeight ||
						Screen.currentResolution.refreshRate != newRefreshRate || Screen.fullScreen != false) {
						Screen.SetResolution(newWidth, newHeight, false);

						StartCoroutine(LoadMonitorInfoDelayed());

						isFullScreen = false;
						if (EnableDebugging) {
							Debug.Log("[GameOptions] Success Setting Resolution/RefreshRate Windowed.");
						}
					} else {
						if (EnableDebugging) Debug.Log("[GameOptions] Monitor settings already in place, not applying.");
						return;
					}

				}

			} else {
				Debug.Log("[GameOptions] Couldnt Change Monitor to: " + monitor + " Resolution: " + newResString + ", RefreshRate: " + newRefreshRate);
			}
		} catch (Exception e) {
			Debug.Log("[GameOptions] Couldnt Change Monitor to: " + monitor + ". " + e.Message);
		}
	}

	/// <summary>
	/// Records the selected monitor in PlayerPrefs and starts GetNewMonitorInfo to resize for it.
	/// </summary>
	public void SetGFXMonitorChange() {
		if (isEditor) return;
		if (!EnableMonitorSettings) return;

		int newMonitor = 0;

		if (MonitorList != null) {
			if (MonitorList.gameObject != null) {
				int.TryParse(GetOptionValueByName(MonitorList.gameObject.name), out newMonitor);
			} else {
				newMonitor = 0;
			}
		}

		if (PlayerPrefs.GetInt("UnitySelectMonitor") != newMonitor) {
			PlayerPrefs.SetInt("UnitySelectMonitor", newMonitor);
			if (EnableDebugging) Debug.Log("[GameOptions] Changing Monitor to: " + newMonitor);
		}

		StartCoroutine(GetNewMonitorInfo(newMonitor));
	}

	/// <summary>
	/// Resets the stored monitor to 0, turns the windowed toggle off (meaning full screen) and
	/// resizes for display 0.
	/// </summary>
	public void SetMonitorDefaults() {
		if (Display.displays.Length > 0) {
			if (PlayerPrefs.GetInt("UnitySelectMonitor") != 0) {
				PlayerPrefs.SetInt("UnitySelectMonitor", 0);
				if (EnableDebugging) Debug.Log("[GameOptions] Changing Monitor to Default: " + 0);
			}
		}

		if (WindowedToggle != null && WindowedToggle.gameObject != null) {
			WindowedToggle.isOn = false;
		}

		StartCoroutine(GetNewMonitorInfo(0));
	}

	/// <summary>
	/// Waits a frame plus 0.3 seconds, then sizes the screen to the display's native system width
	/// and height in the mode chosen by the windowed toggle. currMonitor is fixed at 0, so the
	/// resize happens only when newMonitor is 0. The refresh target is the current rate, so only
	/// size or mode differences trigger SetResolution.
	/// </summary>
	IEnumerator GetNewMonitorInfo(int newMonitor) {
		bool fullscreen = false;
		int currMonitor = 0;

		yield return 0;
		yield return new WaitForSeconds(0.3f);

		if (EnableDebugging) Debug.Log("[GameOptions] Check if monitor changed to: " + newMonitor + ", Current Monitor: " + currMonitor);

		if (currMonitor == newMonitor) {
			if (EnableDebugging) Debug.Log("[GameOptions] Monitor found after switching, Set to Default Resolutions/RefreshRates.");

			if (WindowedToggle != null) {
				if (WindowedToggle.gameObject != null) {
					bool.TryParse(GetOptionValueByName(WindowedToggle.gameObject.name), out fullscreen);
				} else {
					fullscreen = false;//windowed false
				}
			} else {
				fullscreen = false;//windowed false
			}

			int newRefreshRate = Screen.currentResolution.refreshRate;
			int width = Display.displays[newMonitor].systemWidth;
			int height = Display.displays[newMonitor].systemHeight;
			string res = width + "x" + height;

			if (!isEditor) {
				if (!fullscreen) {//Full Screen
					if (Screen.width != width || Screen.height != height ||
						Screen.currentResolution.refreshRate != newRefreshRate || Screen.fullScreen != true) {
						Screen.SetResolution(width, height, FullScreenMode.ExclusiveFullScreen);

						StartCoroutine(LoadMonitorInfoDelayed());


						isFullScreen = true;
						if (EnableDebugging) {
							Debug.Log("[GameOptions] Changed Monitor to: " + newMonitor + " Resolution: " + res + ", RefreshRate: " + newRefreshRate + ", FullScreen.");
						}
					} else {
						if (EnableDebugging) Debug.Log("[GameOptions] Monitor settings already in place, not applying." + width + "x" + height);
						yield break;
					}
				} else {//WIndowed Screen
					if (Screen.width != width || Screen.height != height ||
						Screen.currentResolution.refreshRate != newRefreshRate || Screen.fullScreen != false) {
						Screen.SetResolution(width, height, FullScreenMode.Windowed);

						StartCoroutine(LoadMonitorInfoDelayed());

						isFullScreen = false;
						if (EnableDebugging) {
							Debug.Log("[GameOptions] Changed Monitor to: " + newMonitor + " Resolution: " + res + ", RefreshRate: " + newRefreshRate + ", Windowed.");
						}
					} else {
						if (EnableDebugging) Debug.Log("[GameOptions] Monitor settings already in place, not applying." + width + "x" + height);
						yield break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the monitor dropdown from Display.displays and the resolution dropdown from
	/// Screen.resolutions. It then selects the first active display and the current window size.
	/// The refresh-rate list is only cleared here; LoadRefreshRates refills it.
	/// </summary>
	public void LoadMonitorsInfo() {
		if (!EnableMonitorSettings) return;

		if (EnableDebugging) Debug.Log("[GameOptions] Loading Resolutions & Monitor Info.");
		//=============================load display monitors

		if (MonitorList != null && MonitorList.gameObject != null) {
			MonitorList.ClearOptions();

			if (EnableDebugging) Debug.Log("[GameOptions] Display Count: " + Display.displays.Length);

			List<string> newOptions = new List<string>();
			for (int i = 0; i < Display.displays.Length; i++) {
				newOptions.Add(i.ToString());
				if (EnableDebugging) Debug.Log("[GameOptions] Add monitor to list: " + i.ToString());
			}

			MonitorList.AddOptions(newOptions);
		}

		//============================load resolutions
		if (ResolutionsList != null && ResolutionsList.gameObject != null) {
			Resolution[] resolutions = Screen.resolutions;
			List<string> newResOptions = new List<string>();
			ResolutionsList.ClearOptions();

			if (RefreshRateList != null) {
				RefreshRateList.ClearOptions();
			}

			for (int i = 0; i < resolutions.Length; i++) {
				// Spaces are stripped and text from '@' on is dropped, so "1920 x 1080 @ 60Hz"
				// becomes "1920x1080". Text without '@' becomes empty, because IndexOf gives -1
				// and Max clamps it to 0.
				string optionItem = resolutions[i].ToString().Replace(" ", "");
				optionItem = optionItem.Substring(0, Mathf.Max(optionItem.IndexOf('@'), 0));
				newResOptions.Add(optionItem);
			}
			// The same size at several refresh rates appears once.
			var distinctOptions = newResOptions.Distinct().ToList();
			ResolutionsList.AddOptions(distinctOptions);
			newResOptions.Clear();
			distinctOptions.Clear();
			resolutions = null;
		}

		//============================================set current monitor		
		int currMonitor = 0;
		for (int i = 0; i < Display.displays.Length; i++) {
			if (Display.displays[i].active) {
				currMonitor = i;
				break;
			}
		}

		if (MonitorList != null && MonitorList.gameObject != null) {
			for (int i = 0; i < MonitorList.options.Count; i++) {
				if (MonitorList.options[i].text == currMonitor.ToString()) {
					MonitorList.value = i;
					if (EnableDebugging) Debug.Log("[GameOptions] Current Monitor Found: " + MonitorList.options[i].text);
					break;
				}
			}
		}

		if (ResolutionsList != null && ResolutionsList.gameObject != null) {
			string currRes = Screen.width + "x" + Screen.height;
			for (int i = 0; i < ResolutionsList.options.Count; i++) {
				if (ResolutionsList.options[i].text == currRes) {
					ResolutionsList.value = i;
					if (EnableDebugging) Debug.Log("[GameOptions] Current Resolution Found: " + ResolutionsList.options[i].text);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Lists the distinct refresh rates, as "N Hz", of every supported mode whose size equals the
	/// selected resolution text. It then selects the entry equal to the current rate, if present.
	/// The two unconditional logs print on every call.
	/// </summary>
	public void LoadRefreshRates() {
		if (ResolutionsList != null && RefreshRateList != null && ResolutionsList.gameObject != null && RefreshRateList.gameObject != null) {
			string newResString = ResolutionsList.options[ResolutionsList.value].text;

			if (EnableDebugging) Debug.Log("[GameOptions] Loading RefreshRates for Resolution: " + newResString);

			//============================load refresh rates
			Resolution[] resolutions = Screen.resolutions;
			List<string> newResOptions = new List<string>();

			if (RefreshRateList != null) {
				RefreshRateList.ClearOptions();
			}

			for (int i = 0; i < resolutions.Length; i++) {
				string width = resolutions[i].width.ToString();
				string height = resolutions[i].height.ToString();
				if (width + "x" + height == newResString) {
					newResOptions.Add(resolutions[i].refreshRate.ToString() + " Hz");
				}
			}

			var distinctOptions = newResOptions.Distinct().ToList();

			if (RefreshRateList != null) {
                RefreshRateList.AddOptions(distinctOptions);
			}


			newResOptions.Clear();
			distinctOptions.Clear();
			resolutions = null;

			//============================================set current refresh rate
			Debug.Log("Curr Refresh Rate: " + Screen.currentResolution.refreshRate.ToString() + " Hz");
			for (int i = 0; i < RefreshRateList.options.Count; i++) {
				Debug.Log("Check Versus: " + RefreshRateList.options[i].text);
				if (RefreshRateList.options[i].text == Screen.currentResolution.refreshRate.ToString() + " Hz") {
					RefreshRateList.value = i;
					if (EnableDebugging) Debug.Log("[GameOptions] Current RefreshRate in List: " + RefreshRateList.options[i].text);
					break;
				}
			}
		}
	}

    /// <summary>
    /// Waits two frames plus 0.4 seconds so Screen values read by LoadMonitorsInfo reflect a
    /// resolution change made just before.
    /// </summary>
    private IEnumerator LoadMonitorInfoDelayed() {
        yield return 0;
        yield return 0;
        yield return new WaitForSeconds(0.4f);

        LoadMonitorsInfo();
    }

	#endregion

	#region Graphics Options
	//set post processing settings
	public void SetGFXMotionBlur(OptionItem item) {
		// Toggle handlers like this one parse the option as a bool and set the effect's active
		// flag on every profile that has it. Text that is not "True" or "False" changes nothing.
		bool isEnabled = false;
		if (bool.TryParse(GetOptionValue(item), out isEnabled)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<MotionBlur>() != null) {
					if (postProcessing[i].GetSetting<MotionBlur>().active != isEnabled) {
						postProcessing[i].GetSetting<MotionBlur>().active = isEnabled;
						if (EnableDebugging) Debug.Log("[GameOptions] Enable Motion Blur: " + isEnabled);
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces shutterAngle on each profile with a new parameter holding the slider value and
	/// overrideState true; unparsable text changes nothing.
	/// </summary>
	public void SetGFXMotionBlurSlider(OptionItem item) {
		float val = 0;
		if (float.TryParse(GetOptionValue(item), out val)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<MotionBlur>() != null) {

					FloatParameter newVal = new FloatParameter { value = val, overrideState = true };
					if (postProcessing[i].GetSetting<MotionBlur>().shutterAngle != newVal) {
						postProcessing[i].GetSetting<MotionBlur>().shutterAngle = newVal;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same toggle pattern as motion blur, for Bloom on every profile that has it.
	/// </summary>
	public void SetGFXBloom(OptionItem item) {
		bool isEnabled = false;
		if (bool.TryParse(GetOptionValue(item), out isEnabled)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<Bloom>() != null) {
					if (postProcessing[i].GetSetting<Bloom>().active != isEnabled) {
						postProcessing[i].GetSetting<Bloom>().active = isEnabled;
					}
				}
			}
		}
	}

	/// <summary>
	/// Enables or disables the "BloomAmount" control from the "Bloom" option's value. Both names
	/// must match control object names; if the Bloom value does not parse, nothing changes.
	/// </summary>
	public void EnableDisableBloomSlider() {
		bool isEnabled = false;
		bool hasValue = Boolean.TryParse(GetOptionValueByName("Bloom"), out isEnabled);
		if (hasValue) {
			EnableDisableOptionByName("BloomAmount", isEnabled);
		}
	}

	/// <summary>
	/// The slider value is written to bloom threshold, with overrideState false, unlike the motion
	/// blur and color grading sliders.
	/// </summary>
	public void SetGFXBloomSlider(OptionItem item) {
		float val = 0;
		if (float.TryParse(GetOptionValue(item), out val)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<Bloom>() != null) {
					FloatParameter newVal = new FloatParameter { value = val, overrideState = false };
					if (postProcessing[i].GetSetting<Bloom>().threshold != newVal) {
						postProcessing[i].GetSetting<Bloom>().threshold = newVal;
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggle pattern for ChromaticAberration on each profile.
	/// </summary>
	public void SetGFXChromaticAbberation(OptionItem item) {
		bool isEnabled = false;
		if (bool.TryParse(GetOptionValue(item), out isEnabled)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<ChromaticAberration>() != null) {
					if (postProcessing[i].GetSetting<ChromaticAberration>().active != isEnabled) {
						postProcessing[i].GetSetting<ChromaticAberration>().active = isEnabled;
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggle pattern for Vignette on each profile.
	/// </summary>
	public void SetGFXVignette(OptionItem item) {
		bool isEnabled = false;
		if (bool.TryParse(GetOptionValue(item), out isEnabled)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<Vignette>() != null) {
					if (postProcessing[i].GetSetting<Vignette>().active != isEnabled) {
						postProcessing[i].GetSetting<Vignette>().active = isEnabled;
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggle pattern for AutoExposure on each profile.
	/// </summary>
	public void SetGFXAutoExposure(OptionItem item) {
		bool isEnabled = false;
		if (bool.TryParse(GetOptionValue(item), out isEnabled)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<AutoExposure>() != null) {
					if (postProcessing[i].GetSetting<AutoExposure>().active != isEnabled) {
						postProcessing[i].GetSetting<AutoExposure>().active = isEnabled;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the w component carries the slider value; x, y and z are set to 0, so 0.2 gives (0, 0,
	/// 0, 0.2). The Vector4Parameter converts implicitly to its Vector4 value for the comparison
	/// and the assignment.
	/// </summary>
	public void SetGFXGamma(OptionItem item) {
		float val = 0;
		if (float.TryParse(GetOptionValue(item), out val)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<ColorGrading>() != null) {
					Vector4Parameter newVal = new Vector4Parameter { value = new Vector4(0f, 0f, 0f, val) };
					if (postProcessing[i].GetSetting<ColorGrading>().gamma.value != newVal) {
						postProcessing[i].GetSetting<ColorGrading>().gamma.value = newVal;
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes the slider value to all four gain components, so 1.5 gives (1.5, 1.5, 1.5, 1.5).
	/// </summary>
	public void SetGFXGain(OptionItem item) {
		float val = 0;
		if (float.TryParse(GetOptionValue(item), out val)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<ColorGrading>() != null) {
					Vector4Parameter newVal = new Vector4Parameter { value = new Vector4(val, val, val, val) };
					if (postProcessing[i].GetSetting<ColorGrading>().gain.value != newVal) {
						postProcessing[i].GetSetting<ColorGrading>().gain.value = newVal;
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces contrast with a new parameter holding the slider value and overrideState true.
	/// </summary>
	public void SetGFXContrast(OptionItem item) {
		float val = 0;
		if (float.TryParse(GetOptionValue(item), out val)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<ColorGrading>() != null) {
					FloatParameter newVal = new FloatParameter { value = val, overrideState = true };
					if (postProcessing[i].GetSetting<ColorGrading>().contrast != newVal) {
						postProcessing[i].GetSetting<ColorGrading>().contrast = newVal;
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces saturation with a new parameter holding the slider value and overrideState true.
	/// </summary>
	public void SetGFXSaturation(OptionItem item) {
		float val = 0;
		if (float.TryParse(GetOptionValue(item), out val)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<ColorGrading>() != null) {
					FloatParameter newVal = new FloatParameter { value = val, overrideState = true };
					if (postProcessing[i].GetSetting<ColorGrading>().saturation != newVal) {
						postProcessing[i].GetSetting<ColorGrading>().saturation = newVal;
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces white-balance temperature with a new parameter holding the slider value and
	/// overrideState true.
	/// </summary>
	public void SetGFXTemperatureSlider(OptionItem item) {
		float val = 0;
		if (float.TryParse(GetOptionValue(item), out val)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<ColorGrading>() != null) {
					FloatParameter newVal = new FloatParameter { value = val, overrideState = true };
					if (postProcessing[i].GetSetting<ColorGrading>().temperature != newVal) {
						postProcessing[i].GetSetting<ColorGrading>().temperature = newVal;
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggle pattern for AmbientOcclusion on each profile.
	/// </summary>
	public void SetGFXAmbientOcclusion(OptionItem item) {
		bool isEnabled = false;
		if (bool.TryParse(GetOptionValue(item), out isEnabled)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<AmbientOcclusion>() != null) {
					if (postProcessing[i].GetSetting<AmbientOcclusion>().active != isEnabled) {
						postProcessing[i].GetSetting<AmbientOcclusion>().active = isEnabled;
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes the slider value to ambient occlusion intensity with overrideState false.
	/// </summary>
	public void SetGFXAmbientOcclusionSlider(OptionItem item) {
		float val = 0;
		if (float.TryParse(GetOptionValue(item), out val)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<AmbientOcclusion>() != null) {
					FloatParameter newVal = new FloatParameter { value = val, overrideState = false };
					if (postProcessing[i].GetSetting<AmbientOcclusion>().intensity != newVal) {
						postProcessing[i].GetSetting<AmbientOcclusion>().intensity = newVal;
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggle pattern for ScreenSpaceReflections on each profile.
	/// </summary>
	public void SetGFXScreenSpaceReflections(OptionItem item) {
		bool isEnabled = false;
		if (bool.TryParse(GetOptionValue(item), out isEnabled)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<ScreenSpaceReflections>() != null) {
					if (postProcessing[i].GetSetting<ScreenSpaceReflections>().active != isEnabled) {
						postProcessing[i].GetSetting<ScreenSpaceReflections>().active = isEnabled;
					}
				}
			}
		}
	}

	/// <summary>
	/// Toggle pattern for DepthOfField on each profile.
	/// </summary>
	public void SetGFXDepthOfField(OptionItem item) {
		bool isEnabled = false;
		if (bool.TryParse(GetOptionValue(item), out isEnabled)) {
			for (int i = 0; i < postProcessing.Count; i++) {
				if (postProcessing[i].GetSetting<DepthOfField>() != null) {
					if (postProcessing[i].GetSetting<DepthOfField>().active != isEnabled) {
						postProcessing[i].GetSetting<DepthOfField>().active = isEnabled;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the antialiasing mode on every active camera with a PostProcessLayer. "None" turns it
	/// off, "MSAA" or "Normal" gives SMAA, "TXAA", "High" or "Ultra" gives temporal, and "FAA" or
	/// "Low" gives FXAA. Other text leaves cameras unchanged, and cameras created later are not
	/// affected until this runs again.
	/// </summary>
	public void SetGFXAntiAliasingType(OptionItem item) {
		string val = GetOptionValue(item);
		Camera[] cameras = FindObjectsOfType<Camera>();
		for (int i = 0; i < cameras.Length; i++) {
			if (cameras[i] != null && cameras[i].GetComponent<PostProcessLayer>() != null) {
                if (val == "None") {
                    cameras[i].GetComponent<PostProcessLayer>().antialiasingMode = PostProcessLayer.Antialiasing.None;
                }

                if (val == "MSAA" || val == "Normal") {
                    cameras[i].GetComponent<PostProcessLayer>().antialiasingMode = PostProcessLayer.Antialiasing.SubpixelMorphologicalAntialiasing;
                }

				if (val == "TXAA" || val == "Ultra" || val == "High") {
					cameras[i].GetComponent<PostProcessLayer>().antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
				}

				if (val == "FAA" || val == "Low") {
					cameras[i].GetComponent<PostProcessLayer>().antialiasingMode = PostProcessLayer.Antialiasing.FastApproximateAntialiasing;
				}

			}
		}
    }

	//================================================================other settings
	public void SetUIShowDamageToMe(OptionItem item) {
		bool val = false;
		bool.TryParse(GetOptionValue(item), out val);
	}

	public void SetUIShowDamageDelt(OptionItem item) {
		bool val = false;
		bool.TryParse(GetOptionValue(item), out val);
	}

	public void SetUIShowNPCNames(OptionItem item) {
		bool val = false;
		bool.TryParse(GetOptionValue(item), out val);
	}

	public void SetUIAutoLootLegendaries(OptionItem item) {
		bool val = false;
		bool.TryParse(GetOptionValue(item), out val);
	}

	public void SetUIAutoLootEpics(OptionItem item) {
		bool val = false;
		bool.TryParse(GetOptionValue(item), out val);
	}

	public void SetUIAutoLootRares(OptionItem item) {
		bool val = false;
		bool.TryParse(GetOptionValue(item), out val);
	}

	public void SetUIAutoLootPotions(OptionItem item) {
		bool val = false;
		bool.TryParse(GetOptionValue(item), out val);
	}

	/// <summary>
	/// Copies ten cloud quality fields from the asset matching the option text into the sky
	/// manager's current cloud settings. Text other than the four quality words, a missing asset or
	/// a missing sky manager changes nothing.
	/// </summary>
	public void SetGFXEnviroCloudQuality(OptionItem item) {
		var val = GetOptionValue(item);

		if (EnableDebugging) Debug.Log("[GameOptions] Set Enviro Cloud Quality: " + val);

		if (val == "Low") {
			if (cloudsLow == null) return;
			if (EnviroSkyMgr.instance == null) return;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.bottomCloudHeight = cloudsLow.qualitySettings.bottomCloudHeight;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.topCloudHeight = cloudsLow.qualitySettings.topCloudHeight;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.raymarchSteps = cloudsLow.qualitySettings.raymarchSteps;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.stepsInDepthModificator = cloudsLow.qualitySettings.stepsInDepthModificator;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.cloudsRenderResolution = cloudsLow.qualitySettings.cloudsRenderResolution;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.reprojectionPixelSize = cloudsLow.qualitySettings.reprojectionPixelSize;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.lodDistance = cloudsLow.qualitySettings.lodDistance;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.baseNoiseUV = cloudsLow.qualitySettings.baseNoiseUV;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.detailNoiseUV = cloudsLow.qualitySettings.detailNoiseUV;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.detailQuality = cloudsLow.qualitySettings.detailQuality;
		}

		if (val == "Normal") {
			if (cloudsNormal == null) return;
			if (EnviroSkyMgr.instance == null) return;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.bottomCloudHeight = cloudsNormal.qualitySettings.bottomCloudHeight;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.topCloudHeight = cloudsNormal.qualitySettings.topCloudHeight;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.raymarchSteps = cloudsNormal.qualitySettings.raymarchSteps;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.stepsInDepthModificator = cloudsNormal.qualitySettings.stepsInDepthModificator;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.cloudsRenderResolution = cloudsNormal.qualitySettings.cloudsRenderResolution;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.reprojectionPixelSize = cloudsNormal.qualitySettings.reprojectionPixelSize;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.lodDistance = cloudsNormal.qualitySettings.lodDistance;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.baseNoiseUV = cloudsNormal.qualitySettings.baseNoiseUV;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.detailNoiseUV = cloudsNormal.qualitySettings.detailNoiseUV;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.detailQuality = cloudsNormal.qualitySettings.detailQuality;

		}

		if (val == "High") {
			if (cloudsHigh == null) return;
			if (EnviroSkyMgr.instance == null) return;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.bottomCloudHeight = cloudsHigh.qualitySettings.bottomCloudHeight;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.topCloudHeight = cloudsHigh.qualitySettings.topCloudHeight;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.raymarchSteps = cloudsHigh.qualitySettings.raymarchSteps;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.stepsInDepthModificator = cloudsHigh.qualitySettings.stepsInDepthModificator;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.cloudsRenderResolution = cloudsHigh.qualitySettings.cloudsRenderResolution;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.reprojectionPixelSize = cloudsHigh.qualitySettings.reprojectionPixelSize;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.lodDistance = cloudsHigh.qualitySettings.lodDistance;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.baseNoiseUV = cloudsHigh.qualitySettings.baseNoiseUV;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.detailNoiseUV = cloudsHigh.qualitySettings.detailNoiseUV;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.detailQuality = cloudsHigh.qualitySettings.detailQuality;

		}

		if (val == "Ultra") {
			if (cloudsUltra == null) return;
			if (EnviroSkyMgr.instance == null) return;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.bottomCloudHeight = cloudsUltra.qualitySettings.bottomCloudHeight;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.topCloudHeight = cloudsUltra.qualitySettings.topCloudHeight;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.raymarchSteps = cloudsUltra.qualitySettings.raymarchSteps;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.stepsInDepthModificator = cloudsUltra.qualitySettings.stepsInDepthModificator;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.cloudsRenderResolution = cloudsUltra.qualitySettings.cloudsRenderResolution;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.reprojectionPixelSize = cloudsUltra.qualitySettings.reprojectionPixelSize;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.lodDistance = cloudsUltra.qualitySettings.lodDistance;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.baseNoiseUV = cloudsUltra.qualitySettings.baseNoiseUV;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.detailNoiseUV = cloudsUltra.qualitySettings.detailNoiseUV;
			EnviroSkyMgr.instance.CloudSettings.cloudsQualitySettings.detailQuality = cloudsUltra.qualitySettings.detailQuality;

		}
	}
	#endregion

	/// <summary>
	/// Maps the exact option text to a speaker mode and assigns it only when it differs from the
	/// current one; any other text leaves the mode as it is.
	/// </summary>
	public void SetAudioSpeakerMode(OptionItem item) {
		var val = GetOptionValue(item);

		if (EnableDebugging) Debug.Log("[GameOptions] Set Speaker Mode: " + val);

		if (val == "Mono") {
			if (AudioSettings.speakerMode != AudioSpeakerMode.Mono) {
				AudioSettings.speakerMode = AudioSpeakerMode.Mono;
			}
		}
		if (val == "Stereo") {
			if (AudioSettings.speakerMode != AudioSpeakerMode.Stereo) {
				AudioSettings.speakerMode = AudioSpeakerMode.Stereo;
			}
		}

		if (val == "Quad Speakers") {
			if (AudioSettings.speakerMode != AudioSpeakerMode.Quad) {
				AudioSettings.speakerMode = AudioSpeakerMode.Quad;
			}
		}
		if (val == "5.0 Surround Sound") {
			if (AudioSettings.speakerMode != AudioSpeakerMode.Surround) {
				AudioSettings.speakerMode = AudioSpeakerMode.Surround;
			}
		}

		if (val == "5.1 SubWoofer") {
			if (AudioSettings.speakerMode != AudioSpeakerMode.Mode5point1) {
				AudioSettings.speakerMode = AudioSpeakerMode.Mode5point1;
			}
		}
		if (val == "7.1 Surround Sound") {
			if (AudioSettings.speakerMode != AudioSpeakerMode.Mode7point1) {
				AudioSettings.speakerMode = AudioSpeakerMode.Mode7point1;
			}
		}

		if (val == "Prologic") {
			if (AudioSettings.speakerMode != AudioSpeakerMode.Prologic) {
				AudioSettings.speakerMode = AudioSpeakerMode.Prologic;
			}
		}
	}

	//audio settings

	private IEnumerator SetVolume(string param, float volume) {
		// The mixer parameter is written one frame after the call, not immediately.
		yield return 0;
		mainMixer.SetFloat(param, volume);
		if (EnableDebugging) Debug.Log("[GameOptions] Set " + param + " Vol: " + volume);
	}

	/// <summary>
	/// Volume handlers like this one parse the slider text and pass it unchanged to the named mixer
	/// parameter, so -20 becomes -20 on masterVol; unparsable text changes nothing.
	/// </summary>
	public void SetAudioGlobalVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(masterVolMixerParam, newVolumeVal));
		}
	}

	/// <summary>
	/// Same volume pattern, on musicVolMixerParam.
	/// </summary>
	public void SetAudioMusicVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(musicVolMixerParam, newVolumeVal));
		}
	}

	/// <summary>
	/// Same volume pattern, on combatVolMixerParam.
	/// </summary>
	public void SetAudioCombatVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(combatVolMixerParam, newVolumeVal));
		}
	}

	/// <summary>
	/// Same volume pattern, on footstepsVolMixerParam.
	/// </summary>
	public void SetAudioFootstepsVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(footstepsVolMixerParam, newVolumeVal));
		}
	}

	/// <summary>
	/// Same pattern, on reverbVolMixerParam.
	/// </summary>
	public void SetAudioReverbVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(reverbVolMixerParam, newVolumeVal));
		}
	}

	/// <summary>
	/// Same pattern, on bassVolMixerParam.
	/// </summary>
	public void SetAudioBassVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(bassVolMixerParam, newVolumeVal));
		}
	}

	/// <summary>
	/// Same volume pattern, on sfxVolMixerParam.
	/// </summary>
	public void SetAudioSFXVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(sfxVolMixerParam, newVolumeVal));
		}
	}

	/// <summary>
	/// Same volume pattern, on ambientVolMixerParam.
	/// </summary>
	public void SetAudioAmbientVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(ambientVolMixerParam, newVolumeVal));
		}
	}

	/// <summary>
	/// Same volume pattern, on voiceVolMixerParam.
	/// </summary>
	public void SetAudioVoiceVolume(OptionItem item) {
		float newVolumeVal = 0;
		if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
			StartCoroutine(SetVolume(voiceVolMixerParam, newVolumeVal));
		}
	}

    /// <summary>
    /// Returns how far the value sits between min and max, taken as an absolute value. Zeros are
    /// nudged to 0.000001 first. For min 0, max 1 and value 0.25 it gives about 0.25. For min -80,
    /// max 0 and value -40, max becomes 0.000001, so 40 / 80.000001 gives about 0.5.
    /// </summary>
    public float CalculateSliderPercent(Slider slider1) {
        float minVal    = slider1.minValue;
        float maxVal    = slider1.maxValue;
        float currValue = slider1.value;

        if (minVal == 0) minVal = 0.000001f;
        if (currValue == 0) currValue = 0.000001f;
        if (maxVal == 0) maxVal = 0.000001f;


        float range = maxVal - minVal;
        return Math.Abs((currValue - minVal) / range);
    }

    /// <summary>
    /// Reads the selected device name before rebuilding the dropdown from Microphone.devices, so
    /// the same device can be reselected by name. An empty or blank choice falls back to the first
    /// device. Labels are matched case-insensitively, and no match keeps the dropdown's current
    /// index.
    /// </summary>
    public void GetMicrophones() {

        var curr = Microphone.devices.Length > 0 ? Microphone.devices[0] : "";
        List<string> micList = new List<string>();
        for (int i = 0; i < Microphone.devices.Length; i++) {
            micList.Add(Microphone.devices[i]);
        }

        if (microphoneList != null && microphoneList.gameObject != null) {
            chosenMicrophone = GetOptionValueByName(microphoneList.gameObject.name);
            microphoneList.ClearOptions();
            microphoneList.AddOptions(micList);
        }
        
        if (string.IsNullOrWhiteSpace(chosenMicrophone)) {
            if (Microphone.devices.Length > 0) {
                chosenMicrophone = Microphone.devices[0];
            }
            if (EnableDebugging) Debug.Log("[GameOptions] Set Default Microphone to: " + chosenMicrophone);
        } else {
            if (EnableDebugging) Debug.Log("[GameOptions] Loaded saved Microphone: " + chosenMicrophone);
        }

        if (microphoneList != null && microphoneList.gameObject != null) {
            for (int i = 0; i < microphoneList.options.Count; i++) {
                if (microphoneList.options[i].text.ToLower() == chosenMicrophone.ToString().ToLower()) {
                    microphoneList.value = i;
                    if (EnableDebugging) Debug.Log("[GameOptions] Current Microphone Found: " + microphoneList.options[i].text);
                    break;
                }
            }
        }


    }

    /// <summary>
    /// microphoneList must be assigned, as it is read before any null check. Like GetMicrophones,
    /// it takes the selected name, falls back to the first device when blank and then reselects the
    /// matching entry.
    /// </summary>
    public void SetAudioNewMicrophone() {
        chosenMicrophone = GetOptionValueByName(microphoneList.gameObject.name);
        if (string.IsNullOrWhiteSpace(chosenMicrophone)) {
            if (Microphone.devices.Length > 0) {
                chosenMicrophone = Microphone.devices[0];
            }
            if (EnableDebugging) Debug.Log("[GameOptions] Set Default Microphone to: " + chosenMicrophone);
        } else {
            if (EnableDebugging) Debug.Log("[GameOptions] Loaded saved Microphone: " + chosenMicrophone);
        }

        if (microphoneList != null && microphoneList.gameObject != null) {
            for (int i = 0; i < microphoneList.options.Count; i++) {
                if (microphoneList.options[i].text.ToLower() == chosenMicrophone.ToString().ToLower()) {
                    microphoneList.value = i;
                    if (EnableDebugging) Debug.Log("[GameOptions] Current Microphone Found: " + microphoneList.options[i].text);
                    break;
                }
            }
        }
    }

    #region Graphics Options
    /// <summary>
    /// Accepts either the English quality word or its localized label and switches to the project
    /// quality named by the matching field; other text does nothing.
    /// </summary>
    public void SetGFXProjectQuality(OptionItem item) {
        var val = GetOptionValue(item);

        if (EnableDebugging) Debug.Log("[GameOptions] Set GFX Project Quality: " + val);

        if (val == "Low" || val == Localization.Get(200196)) {
            ProjectQualtiy(globalQualityLowName);
        }

        if (val == "Normal" || val == Localization.Get(200197)) {
            ProjectQualtiy(globalQualityNormalName);
        }

        if (val == "High" || val == Localization.Get(200198)) {
            ProjectQualtiy(globalQualityHighName);
        }

        if (val == "Ultra" || val == Localization.Get(200199)) {
            ProjectQualtiy(globalQualityUltraName);
        }
    }

    /// <summary>
    /// Low and Normal set maximumLODLevel to 1, which skips each LOD group's most detailed level;
    /// High and Ultra allow all levels with 0.
    /// </summary>
    public void SetGFXModelQuality(OptionItem item) {
		var val = GetOptionValue(item);

		if (val == "Low") {
            if (QualitySettings.maximumLODLevel != 1) {
                QualitySettings.maximumLODLevel = 1;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.maximumLODLevel != 1) {
                QualitySettings.maximumLODLevel = 1;
            }
        }

        if (val == "High") {
            if (QualitySettings.maximumLODLevel != 0) {
                QualitySettings.maximumLODLevel = 0;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.maximumLODLevel != 0) {
                QualitySettings.maximumLODLevel = 0;
            }
        }
    }

    /// <summary>
    /// masterTextureLimit drops that many top mip levels: 2 uses quarter resolution, 1 half and 0
    /// full.
    /// </summary>
    public void SetGFXTextureQuality(OptionItem item) {
		var val = GetOptionValue(item);

		if (val == "Low") {
            if (QualitySettings.masterTextureLimit != 2) {
                QualitySettings.masterTextureLimit = 2;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.masterTextureLimit != 1) {
                QualitySettings.masterTextureLimit = 1;
            }
        }

        if (val == "High") {
            if (QualitySettings.masterTextureLimit != 0) {
                QualitySettings.masterTextureLimit = 0;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.masterTextureLimit != 0) {
                QualitySettings.masterTextureLimit = 0;
            }
        }
    }

    /// <summary>
    /// Shadow distance in world units: Off 0, Low 20, Normal 50, High 100, Ultra 200; other text
    /// keeps the current distance.
    /// </summary>
    public void SetGFXShadowDistance(OptionItem item) {
		var val = GetOptionValue(item);

		if (val == "Off") {
            if (QualitySettings.shadowDistance != 0) {
                QualitySettings.shadowDistance = 0;
            }
        }

        if (val == "Low") {
            if (QualitySettings.shadowDistance != 20) {
                QualitySettings.shadowDistance = 20;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.shadowDistance != 50) {
                QualitySettings.shadowDistance = 50;
            }
        }

        if (val == "High") {
            if (QualitySettings.shadowDistance != 100) {
                QualitySettings.shadowDistance = 100;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.shadowDistance != 200) {
                QualitySettings.shadowDistance = 200;
            }
        }
    }

    /// <summary>
    /// Maps Low, Normal, High and Ultra to the Low, Medium, High and VeryHigh shadow map
    /// resolutions.
    /// </summary>
    public void SetGFXShadowResolution(OptionItem item) {
		var val = GetOptionValue(item);

		if (val == "Low") {
            if (QualitySettings.shadowResolution != ShadowResolution.Low) {
                QualitySettings.shadowResolution = ShadowResolution.Low;

            }
        }

        if (val == "Normal") {
            if (QualitySettings.shadowResolution != ShadowResolution.Medium) {
                QualitySettings.shadowResolution = ShadowResolution.Medium;
            }
        }

        if (val == "High") {
            if (QualitySettings.shadowResolution != ShadowResolution.High) {
                QualitySettings.shadowResolution = ShadowResolution.High;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.shadowResolution != ShadowResolution.VeryHigh) {
                QualitySettings.shadowResolution = ShadowResolution.VeryHigh;
            }
        }
    }

    /// <summary>
    /// lodBias scales the distance at which LOD switches happen: 0.4 for Low up to 3 for Ultra,
    /// with 1 as the unscaled Normal.
    /// </summary>
    public void SetGFXLodBiasScaling(OptionItem item) {
		var val = GetOptionValue(item);

		if (val == "Low") {
            if (QualitySettings.lodBias != 0.4f) {
                QualitySettings.lodBias = 0.4f;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.lodBias != 1f) {
                QualitySettings.lodBias = 1f;
            }
        }

        if (val == "High") {
            if (QualitySettings.lodBias != 2f) {
                QualitySettings.lodBias = 2f;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.lodBias != 3f) {
                QualitySettings.lodBias = 3f;
            }
        }
    }

    /// <summary>
    /// Low, Off or the localized low label set vSyncCount to 0, which disables vertical sync; every
    /// other accepted value sets 1.
    /// </summary>
    public void SetGFXVSync(OptionItem item) {
		var val = GetOptionValue(item);

		if (val == "Low" || val == "Off" || val == Localization.Get(200196)) {
            if (QualitySettings.vSyncCount != 0) {
                QualitySettings.vSyncCount = 0;
            }
        }

        if (val == "Normal" || val == "x1" || val == Localization.Get(200197)) {
            if (QualitySettings.vSyncCount != 1) {
                QualitySettings.vSyncCount = 1;
            }
        }

        if (val == "High" || val == "x2" || val == Localization.Get(200198)) {
            if (QualitySettings.vSyncCount != 1) {//x2 on1 is not supported
                QualitySettings.vSyncCount = 1;
            }
        }

        if (val == "Ultra" || val == "x3" || val == Localization.Get(200199)) {
            if (QualitySettings.vSyncCount != 1) {//x3 on1 is not supported
                QualitySettings.vSyncCount = 1;
            }
        }
    }

    /// <summary>
    /// Maps Low, Normal, High and Ultra to one, two, four and unlimited bone weights per skinned
    /// vertex.
    /// </summary>
    public void SetGFXSkinAnimQuality(OptionItem item) {
		var val = GetOptionValue(item);

		if (val == "Low") {
            if (QualitySettings.skinWeights != SkinWeights.OneBone) {
                QualitySettings.skinWeights = SkinWeights.OneBone;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.skinWeights != SkinWeights.TwoBones) {
                QualitySettings.skinWeights = SkinWeights.TwoBones;
            }
        }

        if (val == "High") {
            if (QualitySettings.skinWeights != SkinWeights.FourBones) {
                QualitySettings.skinWeights = SkinWeights.FourBones;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.skinWeights != SkinWeights.Unlimited) {
                QualitySettings.skinWeights = SkinWeights.Unlimited;
            }
        }
    }

    /// <summary>
    /// Writes detail density and distance plus tree and billboard distances on every active
    /// Terrain, using four fixed presets. These are per-terrain values, so terrains loaded later
    /// keep their own until this runs again.
    /// </summary>
    public void SetGFXVegetationQuality(OptionItem item) {
		var val = GetOptionValue(item);

		if (val == "Low") {
            var terains = FindObjectsOfType<Terrain>();
            for (int i = 0; i < terains.Length; i++) {
                terains[i].detailObjectDensity = 0.5f;
                terains[i].detailObjectDistance = 70f;
                terains[i].treeDistance = 400;
                terains[i].treeBillboardDistance = 50f;
            }
        }

        if (val == "Normal") {
            var terains = FindObjectsOfType<Terrain>();
            for (int i = 0; i < terains.Length; i++) {
                terains[i].detailObjectDensity = 0.7f;
                terains[i].detailObjectDistance = 150f;
                terains[i].treeDistance = 700;
                terains[i].treeBillboardDistance = 100f;
            }
        }

        if (val == "High") {
            var terains = FindObjectsOfType<Terrain>();
            for (int i = 0; i < terains.Length; i++) {
                terains[i].detailObjectDensity = 0.8f;
                terains[i].detailObjectDistance = 200f;
                terains[i].treeDistance = 1000;
                terains[i].treeBillboardDistance = 150f;
            }
        }

        if (val == "Ultra") {
            var terains = FindObjectsOfType<Terrain>();
            for (int i = 0; i < terains.Length; i++) {
                terains[i].detailObjectDensity = 1f;
                terains[i].detailObjectDistance = 250f;
                terains[i].treeDistance = 1500;
                terains[i].treeBillboardDistance = 250f;
            }
        }
    }

    /// <summary>
    /// Sets the mipmap streaming budget in megabytes: 512, 1024 and 2048, with Ultra using the full
    /// graphics memory size reported by SystemInfo.
    /// </summary>
    public void SetGFXTextureMemoryAlloc(OptionItem item) {
        var val = GetOptionValue(item);

        if (val == "Low") {
            if (QualitySettings.streamingMipmapsMemoryBudget != 512) {
                QualitySettings.streamingMipmapsMemoryBudget = 512;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.streamingMipmapsMemoryBudget != 1024) {
                QualitySettings.streamingMipmapsMemoryBudget = 1024;
            }
        }

        if (val == "High") {
            if (QualitySettings.streamingMipmapsMemoryBudget != 2048) {
                QualitySettings.streamingMipmapsMemoryBudget = 2048;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.streamingMipmapsMemoryBudget != SystemInfo.graphicsMemorySize) {
                QualitySettings.streamingMipmapsMemoryBudget = SystemInfo.graphicsMemorySize;
            }
        }
    }

    /// <summary>
    /// Sets the far clip plane of every active camera, including UI cameras, to 800, 1500, 2500 or
    /// 5000; any other text uses 1000.
    /// </summary>
    public void SetGFXRenderDistance(OptionItem item) {
        var val = GetOptionValue(item);

        float dist = 1000;
        if (val == "Low") {
            dist = 800f;           
        }

        if (val == "Normal") {
            dist = 1500f;
        }

        if (val == "High") {
            dist = 2500f;
        }

        if (val == "Ultra") {
            dist = 5000f;
        }

        var cams = FindObjectsOfType<Camera>();
        for (int i = 0; i < cams.Length; i++) {
            cams[i].farClipPlane = dist;

        }
    }

    /// <summary>
    /// Low and Normal disable anisotropic filtering, High enables it per texture and Ultra forces
    /// it on for all textures.
    /// </summary>
    public void SetGFXAnisotropicFiltering(OptionItem item) {
        var val = GetOptionValue(item);

        if (val == "Low") {
            if (QualitySettings.anisotropicFiltering != AnisotropicFiltering.Disable) {
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.anisotropicFiltering != AnisotropicFiltering.Disable) {
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            }
        }

        if (val == "High") {
            if (QualitySettings.anisotropicFiltering != AnisotropicFiltering.Enable) {
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.anisotropicFiltering != AnisotropicFiltering.ForceEnable) {
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            }
        }
    }

    /// <summary>
    /// Maximum number of per-pixel lights: 0, 1, 2 or 4 for Low to Ultra.
    /// </summary>
    public void SetGFXPixelLightCount(OptionItem item) {
        var val = GetOptionValue(item);

        if (val == "Low") {
            if (QualitySettings.pixelLightCount != 0) {
                QualitySettings.pixelLightCount = 0;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.pixelLightCount != 1) {
                QualitySettings.pixelLightCount = 1;
            }
        }

        if (val == "High") {
            if (QualitySettings.pixelLightCount != 2) {
                QualitySettings.pixelLightCount = 2;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.pixelLightCount != 4) {
                QualitySettings.pixelLightCount = 4;
            }
        }
    }

    /// <summary>
    /// Realtime reflection probes are off for Low and Normal and on for High and Ultra.
    /// </summary>
    public void SetGFXReflectionProbes(OptionItem item) {
        var val = GetOptionValue(item);

        if (val == "Low") {
            if (QualitySettings.realtimeReflectionProbes != false) {
                QualitySettings.realtimeReflectionProbes = false;
            }
        }

        if (val == "Normal") {
            if (QualitySettings.realtimeReflectionProbes != false) {
                QualitySettings.realtimeReflectionProbes = false;
            }
        }

        if (val == "High") {
            if (QualitySettings.realtimeReflectionProbes != true) {
                QualitySettings.realtimeReflectionProbes = true;
            }
        }

        if (val == "Ultra") {
            if (QualitySettings.realtimeReflectionProbes != true) {
                QualitySettings.realtimeReflectionProbes = true;
            }
        }
    }

    /// <summary>
    /// Writes the parsed slider value to Screen.brightness; text that does not parse leaves it
    /// unchanged.
    /// </summary>
    public void SetGFXBrightness(OptionItem item) {
        float newVolumeVal = 0;
        if (float.TryParse(GetOptionValue(item), out newVolumeVal)) {
            Screen.brightness = newVolumeVal;
        }
    }
    #endregion
}
