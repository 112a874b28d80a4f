/*
 * Counts up each frame and shows the remaining whole seconds of waitTime in leftText; KeepRestart
 * flips the toggle and restarts the count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
public class TimerAutoClick : MonoBehaviour
{
    public float waitTime = 3;
    public Button click;
    bool isClick = false;
    public Text leftText;
    public Toggle toggle;
    float acc = 0;
    public void KeepRestart() {
        toggle.isOn = !toggle.isOn;
        acc = 0;
    }
    void Update()
    {
        acc += Time.deltaTime;
         // The shown value is clamped to 0..waitTime and truncated: with waitTime 3 and 1.4 s elapsed it
         // shows 1.
         leftText.text =((int)Mathf.Clamp(waitTime - acc, 0, waitTime)).ToString();
        if (acc>=waitTime&&!isClick)
        {
            isClick = true;
        }
       
    }
}
