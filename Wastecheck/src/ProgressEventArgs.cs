using System;

namespace Wastecheck
{
    /// <summary>
    /// Fortschrittsmeldung; ein Empfänger kann über Cancel den Abbruch verlangen.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(string message, float progress)
        {
            Message = message;
            Progress = progress;
        }

        public string Message { get; private set; }

        public float Progress { get; private set; }

        public bool Cancel { get; set; }
    }
}
