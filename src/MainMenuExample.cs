/*
 * Shows and hides a main menu panel and an optional input blocker, toggled by a key or by UI
 * buttons, and keeps the GameOptions window and input lock in step with it. Awake keeps a single
 * instance, can carry it across scenes, and starts with the menu hidden. Showing the menu locks
 * input, then selects a first button after a short delay. The pause buttons swap visibility and
 * set Time.timeScale unless SteamScript.RealPause is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenuExample : MonoBehaviour
{

    [SerializeField]
    private bool passThroughScenes = true;

    [SerializeField]
    private bool useInputBlocker = true;

    [SerializeField]
    private GameObject mainMenu;

    [SerializeField]
    private Button PauseButton;
    [SerializeField]
    private Button ResumeButton;

    [SerializeField]
    private KeyCode mainMenuKey;


    [SerializeField]
    private bool isShown;
    [SerializeField]
    private GameObject inputBlocker;

    private void Awake()
    {

        // If more than one instance is found, for example a copy in a newly loaded scene next to
        // the persistent one, this object destroys itself and returns before touching any shared
        // state.
        MainMenuExample[] obj = GameObject.FindObjectsOfType<MainMenuExample>();
        if (obj != null && obj.Length > 1) {
            Object.Destroy(this.gameObject);
            return;
        }

        if (mainMenu == null)
        {
            Debug.Log("[MainMenu] Main Menu Window Object not set!");
        }

        if (ResumeButton != null) {
            ResumeButton.gameObject.SetActive(false);
        }


        if (passThroughScenes)
        {
            DontDestroyOnLoad(this.gameObject);
        }

        
        HideMainMenuInitial();


    }

    private void Update()
    {
        if (InputManager.GetKeyDown(mainMenuKey))
        {
            if (!isShown)
            {
                ShowMainMenu();
            }
            else
            {
                HideMainMenu();
            }

        }
    }

    public void ToggleMainMenu() {

        if (isShown)
        {
            HideMainMenu();
        }
        else {
            ShowMainMenu();
        }

    }

    public void ShowMainMenu()
    {
        if (mainMenu != null) {
            mainMenu.SetActive(true);
        }

        // The blocker is shown only when useInputBlocker is set, but HideMainMenu and
        // HideMainMenuInitial turn it off regardless.
        if (inputBlocker != null && useInputBlocker)
        {

            inputBlocker.SetActive(true);

        }

        isShown = true;

        if (GameOptions.Instance == null)
        {
            Debug.Log("[MainMenu] No GameOptions present!");
            return;
        }

        GameOptions.Instance.HideOptionsWindow();
        GameOptions.Instance.SetInputLocked(true);
        // Invoke looks up SelectFirstButton by name after 0.1 seconds, so renaming that method
        // makes the call silently do nothing.
        Invoke("SelectFirstButton", 0.1f);
    }

    void SelectFirstButton()
    {
        // Clearing first turns the next call into a real change even when firstButton was already
        // selected, because the event system ignores setting the same object again.
        EventSystem.current.SetSelectedGameObject(null);
        if (firstButton != null)
        {
            EventSystem.current.SetSelectedGameObject(firstButton);
            if (firstButton.GetComponent<Toggle>() != null)
            {
                firstButton.GetComponent<Toggle>().isOn = true;
            }
        }
    }


    [SerializeField]
    private GameObject firstButton;

    public void HideMainMenu()
    {
        if (mainMenu != null) {
            mainMenu.SetActive(false);
        }

        if (inputBlocker != null)
        {
            inputBlocker.SetActive(false);
        }

        isShown = false;

        // Unlike ShowMainMenu, there is no null check here, so GameOptions.Instance must exist.
        // The same holds for HideMainMenuInitial, which Awake calls.
        GameOptions.Instance.HideOptionsWindow();
        GameOptions.Instance.SetInputLocked(false);
    }
        
    public void HideMainMenuInitial()
    {
        if (mainMenu != null)
        {
            mainMenu.SetActive(false);
        }

        if (inputBlocker != null)
        {
            inputBlocker.SetActive(false);
        }

        isShown = false;

        GameOptions.Instance.SetInputLocked(false);
    }


    //Buttons

    public void ShowGameOptions()
    {
        // Hiding first closes the menu and unlocks input; the options window is then opened on its
        // own.
        HideMainMenu();

        if (GameOptions.Instance == null)
        {
            Debug.Log("[MainMenu] No GameOptions present!");
            return;
        }

        GameOptions.Instance.ShowOptionsWindow();

    }

    public void QuitGame() {
        Application.Quit();
    }

    public void ReturnToGame()
    {
        if (mainMenu != null)
        {
            mainMenu.SetActive(false);
        }

        isShown = false;

        GameOptions.Instance.HideOptionsWindow();
        GameOptions.Instance.SetInputLocked(false);
    }

    public void PauseGame() {
        ResumeButton.gameObject.SetActive(true);
        PauseButton.gameObject.SetActive(false);

        // With SteamScript.RealPause set, only the buttons swap and Time.timeScale is left
        // unchanged.
        if (SteamScript.RealPause) {
            return;
        }
            
        Time.timeScale = 0.0f;
    }

    public void ResumeGame()
    {
        ResumeButton.gameObject.SetActive(false);
        PauseButton.gameObject.SetActive(true);

        if (SteamScript.RealPause) {
            return;
        }

        Time.timeScale = 1.0f;
    }

    public void LeaveMatch()
    {


    }


}
