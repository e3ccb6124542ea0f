using Microsoft.VisualStudio.Threading;
using Zaldaren.Capture.Model;

namespace Zaldaren.Capture.Adapter
{
    /// <summary>
    /// Provides methods to load and work with screen recordings.
    /// </summary>
    public static class ScreenRecordingPlaybackAdapter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="IScreenRecordingPlayback"/>.
        /// </summary>
        public static IScreenRecordingPlayback New(string instanceName, JoinableTaskFactory jtf)
        {
            // Each call creates a new, independent playback instance.
            return new ScreenRecordingPlayback(instanceName, jtf);
        }
    }
}
