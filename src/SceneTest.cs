/*
 * Loads the scene named in sceneName when LoadScene is called; the pointer-click handler does
 * nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTest : MonoBehaviour,UnityEngine.EventSystems.IPointerClickHandler
{
	public string sceneName;

    public void LoadScene()
    {
        SceneManager.LoadScene(sceneName);
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
    }
}
