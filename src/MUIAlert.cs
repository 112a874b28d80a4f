/*
 * The alert box on the "Alerts/Alert" view. OpenLong shows the first button alone, OpenTwoButton
 * both; a button label is replaced only when a text is given. Pressing a button destroys the alert
 * and then runs that button's action, if any.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MUIAlert : MonoBehaviour
{
    public Text title;
    public Text content;
    public Button oneButton;
    public Button twoButton;

    public void OpenLong(Action one, string content, string title, string oneText)
    {
        Show(content, title);
        SetButton(oneButton, one, oneText);
        SetButton(twoButton, null, null, false);
    }

    public void OpenTwoButton(Action one, Action two, string content, string title, string oneText, string twoText)
    {
        Show(content, title);
        SetButton(oneButton, one, oneText);
        SetButton(twoButton, two, twoText);
    }

    void Show(string content, string title)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        if (this.title != null) this.title.text = title;
        if (this.content != null) this.content.text = content;
    }

    void SetButton(Button button, Action action, string text, bool show = true)
    {
        if (button == null) return;
        button.gameObject.SetActive(show);
        button.onClick.RemoveAllListeners();
        if (!show) return;
        var label = button.GetComponentInChildren<Text>();
        if (label != null && !string.IsNullOrEmpty(text)) label.text = text;
        button.onClick.AddListener(() =>
        {
            Destroy(gameObject);
            action?.Invoke();
        });
    }
}
