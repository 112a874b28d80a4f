/*
 * Voice-activated trap. When a collider on hitLayer enters, a keyword recognizer starts listening
 * for triggerString, and hearing that phrase triggers every trap in traps. When such a collider
 * leaves, the recognizer is disposed. With useOneTrigger set, isTrigger blocks every trigger after
 * the first.
 */
using UnityEngine;
using UnityEngine.Windows.Speech;

public class TrapSoundLinstenerTrigger : MonoBehaviour
{
    public LayerMask hitLayer;
    public TrapCtrlBase[] traps;
    public string triggerString;
    private PhraseRecognizer m_PhraseRecognizer;
    public ConfidenceLevel m_confidenceLevel = ConfidenceLevel.Medium;
    public bool useOneTrigger;
    public bool isTrigger;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer.IsLayerInLayerMask(hitLayer))
        {
            // A new recognizer is created on each qualifying entry, and the field keeps only the
            // latest one.
            m_PhraseRecognizer = new KeywordRecognizer(new string[] { triggerString }, m_confidenceLevel);
            m_PhraseRecognizer.OnPhraseRecognized += M_PhraseRecognizer_OnPhraseRecognized;
            m_PhraseRecognizer.Start();
            Debug.LogError("语音识别器开启");
        }
    }

    private void M_PhraseRecognizer_OnPhraseRecognized(PhraseRecognizedEventArgs args)
    {
        
        if (useOneTrigger && isTrigger)
        {
            return;
        }
        Debug.LogError(args.text);
        if (args.text == triggerString)
        {
            isTrigger = true;
            foreach (var item in traps)
            {
                item.Trigger();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer.IsLayerInLayerMask(hitLayer))
        {
            if (m_PhraseRecognizer != null)
            {
                m_PhraseRecognizer.Dispose();
            }
            Debug.LogError("语音识别器释放");
        }
    }
}
