/*
 * Plays a sound named Text1, Text2 or Text3 when the sibling Text's content changes, at most once
 * per minTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPrinter : MonoBehaviour
{
    public float minTime = 0.1f;
    private Text textComponent;
    private string previousText;
    private  float acc = 0;
 

    void Start()
    {
        textComponent = GetComponent<Text>();
        previousText = textComponent.text;
    }

    void Update()
    {
        // A change arriving within minTime is not lost: once the timer allows it, the current text
        // is compared with the last text that played a sound.
        if (previousText != null && textComponent.text != previousText && acc >= minTime)
        {
            SoundManager.Create2DAudio("Text" + Random.Range(1, 4));
            previousText = textComponent.text;
            acc = 0;
        }
        acc += Time.deltaTime;
    }
}
