/*
 * Bridges video events into .NET delegates. Each public method forwards its arguments unchanged to
 * the delegate given in the same position to the constructor. The exception is DataLoadedCallback,
 * which first packs width and height into a Size. The delegates are held in readonly fields, so
 * the set of handlers is fixed for the object's lifetime.
 */
using System;
using System.Drawing;

namespace Zaldaren.Video.Chromium
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets the object be used by reference across an application
    /// domain boundary, through a proxy, instead of being copied.
    /// </summary>
    internal sealed class Callback : MarshalByRefObject
    {
        /// <summary>
        /// Every delegate must be non-null. No method checks its field, so a null handler throws
        /// NullReferenceException only when its event is raised, not here.
        /// </summary>
        public Callback(
            Action<double> metadataLoadedCallback,
            Action<Size> dataLoadedCallback,
            Action playedCallback,
            Action<double> playingCallback,
            Action<double> pausedCallback,
            Action<double> seekedCallback,
            Action endedCallback,
            Action<string> unsupportedVideoCommand)
        {
            this.metadataLoadedCallback = metadataLoadedCallback;
            this.dataLoadedCallback = dataLoadedCallback;
            this.playedCallback = playedCallback;
            this.playingCallback = playingCallback;
            this.pausedCallback = pausedCallback;
            this.seekedCallback = seekedCallback;
            this.endedCallback = endedCallback;
            this.unsupportedVideoCommand = unsupportedVideoCommand;
        }

        public void MetadataLoadedCallback(double value)
        {
            this.metadataLoadedCallback.Invoke(value);
        }

        /// <summary>
        /// Example: width 1280 and height 720 reach the handler as Size(1280, 720). The values are
        /// passed through without any range check.
        /// </summary>
        public void DataLoadedCallback(int width, int height)
        {
            this.dataLoadedCallback.Invoke(new Size(width, height));
        }

        public void PlayedCallback()
        {
            this.playedCallback.Invoke();
        }

        public void PlayingCallback(double value)
        {
            this.playingCallback.Invoke(value);
        }

        public void PausedCallback(double value)
        {
            this.pausedCallback.Invoke(value);
        }

        public void SeekedCallback(double value)
        {
            this.seekedCallback.Invoke(value);
        }

        public void EndedCallback()
        {
            this.endedCallback.Invoke();
        }

        public void UnsupportedVideoCommand(string commandName)
        {
            this.unsupportedVideoCommand.Invoke(commandName);
        }

        private readonly Action<double> metadataLoadedCallback;
        private readonly Action<Size> dataLoadedCallback;
        private readonly Action playedCallback;
        private readonly Action<double> playingCallback;
        private readonly Action<double> pausedCallback;
        private readonly Action<double> seekedCallback;
        private readonly Action endedCallback;
        private readonly Action<string> unsupportedVideoCommand;
    }
}
