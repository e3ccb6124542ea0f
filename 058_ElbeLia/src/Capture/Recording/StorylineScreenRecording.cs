/*
 * Supplies one ScreenRecording instance, created on first access through Instance. The private
 * constructor prevents other instances from being made.
 */
using Zaldaren.Capture.Forms.ScreenRegion;
using ElbeLia.Capture.Actions;

namespace ElbeLia.Capture.Recording
{
    public sealed class StorylineScreenRecording : ScreenRecording
    {
        private static StorylineScreenRecording instance;

        private StorylineScreenRecording()
        {
        }

        public static StorylineScreenRecording Instance
        {
            get
            { return instance ?? (instance = new StorylineScreenRecording()); }
        }
    }
}
