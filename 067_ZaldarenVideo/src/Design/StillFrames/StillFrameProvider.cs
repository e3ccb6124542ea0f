using System;
using System.Drawing;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoder.MediaInfo;

namespace Zaldaren.Video.Design.StillFrames
{
    /// <summary>
    /// Manages loading of still frames (images) from video files. This has object-scope
    /// so the constructor must be called to get still frames.
    /// </summary>
    public sealed class StillFrameProvider : IStillFrameProvider, IDisposable
    {
        public StillFrameProvider()
        {
        }

        private readonly object lockObject = new object();
        private IStillFrameSource activeStillFrame;
        private string activeStillFrameVideoPath;

        public void Dispose()
        {
            activeStillFrame?.Dispose();
        }

        public Image GetStillFrame(string fileName, int milliseconds)
        {
            // Seek and Current run under one lock because every caller shares the single cached
            // source, so one request cannot move another's position between its seek and its read.
            lock (lockObject)
            {
                IStillFrameSource stillFrame = GetCachedStillFrameSource(fileName);
                stillFrame.Seek(TimeSpan.FromMilliseconds(milliseconds));
                return stillFrame.Current;
            }
        }

        /// <summary>
        /// Returns the existing cached IStillFrameSource for the given file. If
        /// the IStillFrameSource referenced by fileName doesn't match the most
        /// recent fileName, its a new file so the old source gets disposed and
        /// a new one is loaded (and cached) for fileName.
        /// </summary>
        private IStillFrameSource GetCachedStillFrameSource(string fileName)
        {
            // This is an exact, case-sensitive string comparison, so two spellings of the same
            // path count as different files and cause a reload.
            if (activeStillFrameVideoPath == fileName)
            {
                return activeStillFrame;
            }

            activeStillFrameVideoPath = null;
            // The old video is released before the new one is opened, so only one video is open at
            // a time.
            activeStillFrame?.Dispose();
            activeStillFrame = null;
            activeStillFrame = GetStillFrameSource(fileName);
            activeStillFrameVideoPath = fileName;
            return activeStillFrame;
        }

        /// <summary>
        /// This is not cached, so the caller owns and must dispose the returned source.
        /// </summary>
        public static IStillFrameSource GetStillFrameSource(string fileName)
        {
            MediaContainer media = MediaInfoReader.ReadMediaInfo(fileName);
            return new VideoCaptureStillFrameSource(fileName, media);
        }
    }
}
