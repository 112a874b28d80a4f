// Stand-in for UnityEngine.Windows.Speech (KeywordRecognizer, PhraseRecognizer, PhraseRecognizedEventArgs,
// ConfidenceLevel). Holds only what src calls. There is no speech device: a recognizer keeps its keywords and
// running state, and the host says what was heard with PhraseRecognizer.Hear (the stand-in's own host API),
// which raises OnPhraseRecognized on every running keyword recognizer that listens for that phrase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Windows.Speech
{
    public enum ConfidenceLevel { High = 0, Medium = 1, Low = 2, Rejected = 3 }

    public struct PhraseRecognizedEventArgs
    {
        public readonly string text;

        internal PhraseRecognizedEventArgs(string text) { this.text = text; }
    }

    public abstract class PhraseRecognizer : IDisposable
    {
        public delegate void PhraseRecognizedDelegate(PhraseRecognizedEventArgs args);
        public event PhraseRecognizedDelegate OnPhraseRecognized;
        internal bool m_Running;
        static readonly List<PhraseRecognizer> running = new List<PhraseRecognizer>();

        public void Start()
        {
            m_Running = true;
            if (!running.Contains(this)) running.Add(this);
        }

        public void Dispose()
        {
            m_Running = false;
            OnPhraseRecognized = null;
            running.Remove(this);
        }

        public static void Hear(string phrase)
        {
            foreach (var recognizer in running.ToArray())
            {
                if (recognizer is KeywordRecognizer keywords && Array.IndexOf(keywords.m_Keywords, phrase) >= 0)
                {
                    recognizer.OnPhraseRecognized?.Invoke(new PhraseRecognizedEventArgs(phrase));
                }
            }
        }
    }

    public sealed class KeywordRecognizer : PhraseRecognizer
    {
        internal readonly string[] m_Keywords;
        public KeywordRecognizer(string[] keywords, ConfidenceLevel minimumConfidence) { m_Keywords = keywords; }
    }
}
