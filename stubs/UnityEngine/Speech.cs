// Stand-in for Unity's Windows speech (UnityEngine.Windows.Speech): keyword recognizers fed with heard phrases by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine.Windows.Speech
{
    public enum ConfidenceLevel
    {
        High,
        Medium,
        Low,
        Rejected
    }

    public struct PhraseRecognizedEventArgs
    {
        public readonly ConfidenceLevel confidence;
        public readonly string text;

        internal PhraseRecognizedEventArgs(string text, ConfidenceLevel confidence)
        {
            this.text = text;
            this.confidence = confidence;
        }
    }

    public abstract class PhraseRecognizer : IDisposable
    {
        public delegate void PhraseRecognizedDelegate(PhraseRecognizedEventArgs args);

        public event PhraseRecognizedDelegate OnPhraseRecognized;

        public bool IsRunning { get; private set; }

        public void Start() => IsRunning = true;

        public virtual void Dispose() => IsRunning = false;

        /// <summary>
        /// Every phrase is reported with High confidence, and only text and confidence are set;
        /// Unity also fills in timing and semantic data from the speech engine.
        /// </summary>
        internal void Raise(string text) => OnPhraseRecognized?.Invoke(new PhraseRecognizedEventArgs(text, ConfidenceLevel.High));
    }

    public sealed class KeywordRecognizer : PhraseRecognizer
    {
        static List<KeywordRecognizer> s_All = new List<KeywordRecognizer>();
        string[] m_Keywords;

        public KeywordRecognizer(string[] keywords)
        {
            m_Keywords = (string[])keywords.Clone();
            s_All.Add(this);
        }

        public override void Dispose()
        {
            base.Dispose();
            s_All.Remove(this);
        }

        public static bool Hear(string phrase)
        {
            bool heard = false;
            foreach (KeywordRecognizer r in s_All.ToArray())
            {
                if (r.IsRunning && Array.IndexOf(r.m_Keywords, phrase) >= 0)
                {
                    heard = true;
                    try
                    {
                        r.Raise(phrase);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            return heard;
        }

        internal static void ResetAll() => s_All.Clear();
    }
}
