// Stand-in for UnityEngine.Windows.Speech (KeywordRecognizer, PhraseRecognizer, PhraseRecognizedEventArgs,
// ConfidenceLevel). Holds only what src calls. Plain: there is no speech device, so a recognizer keeps its
// keywords and running state and never recognizes a phrase.
using System;

namespace UnityEngine.Windows.Speech
{
    public enum ConfidenceLevel { High = 0, Medium = 1, Low = 2, Rejected = 3 }

    public struct PhraseRecognizedEventArgs
    {
        public readonly string text;
    }

    public abstract class PhraseRecognizer : IDisposable
    {
        public delegate void PhraseRecognizedDelegate(PhraseRecognizedEventArgs args);
        public event PhraseRecognizedDelegate OnPhraseRecognized;
        internal bool m_Running;

        public void Start() => m_Running = true;
        public void Dispose() { m_Running = false; OnPhraseRecognized = null; }
    }

    public sealed class KeywordRecognizer : PhraseRecognizer
    {
        internal readonly string[] m_Keywords;
        public KeywordRecognizer(string[] keywords, ConfidenceLevel minimumConfidence) { m_Keywords = keywords; }
    }
}
