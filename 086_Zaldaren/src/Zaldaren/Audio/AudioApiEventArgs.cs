using System;

namespace Zaldaren.Audio
{
    /// <summary>
    /// An event of the audio API: its kind, the duration of the audio in seconds and whether the
    /// wave path has to be drawn again.
    /// </summary>
    public class AudioApiEventArgs : EventArgs
    {
        public AudioApiEventArgs(AudioApiEventType messageType, float duration, bool pathDirty)
        {
            MessageType = messageType;
            Duration = duration;
            PathDirty = pathDirty;
        }

        public AudioApiEventType MessageType { get; }

        public float Duration { get; }

        public bool PathDirty { get; }
    }
}
