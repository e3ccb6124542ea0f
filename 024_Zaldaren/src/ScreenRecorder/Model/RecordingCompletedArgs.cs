namespace Zaldaren.ScreenRecorder.Model
{
    using System;

    /// <summary>
    /// What the recording window reports about a finished recording.
    /// </summary>
    public sealed class RecordingCompletedArgs
    {
        public string VideoPath { get; set; }

        public string RecordingName { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public double DurationSeconds { get; set; }

        /// <summary>Default when the recording time is not known.</summary>
        public DateTime RecordedAt { get; set; }

        public string SessionFolderPath { get; set; }

        public string InteractionLogPath { get; set; }
    }
}
