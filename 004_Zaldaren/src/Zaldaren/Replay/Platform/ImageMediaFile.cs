/*
 * Presents a still image as a media file that is also its own demuxer, so playback and encoding
 * can treat it like a one-stream video. It reports one video stream at index 0, no audio and an
 * infinite duration. Every frame request returns a view of the same frame, whatever position is
 * asked for. Seeking, stream selection and packet pumping do nothing because there is nothing to
 * read. Creation returns null when the file cannot be loaded as a Bitmap, which lets callers fall
 * back to another reader.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren.Model;
using Zaldaren.Replay.Model.Assets;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
    internal partial class ImageMediaFile : ReferenceCounted, IMediaFile, IDemux
    {
        private readonly IFileAsset _source;
        private readonly VideoStreamInfo _videoStreamInfo;
        private readonly FrameView _videoFrame;
        private readonly Interop.VideoFramePoolPtr _videoFramePool;

        public static IMediaFile Create(IFileAsset source)
        {
            // The using block disposes the loaded Bitmap when Create returns, so the constructor
            // must copy whatever it needs from the image rather than keep the Bitmap.
            using (var image = TryLoadImage(source.FileName))
            {
                if (image != null)
                {
                    var instance = new ImageMediaFile(source, image);
                    return instance;
                }
            }
            return null;
        }

        #region IMediaFile Members

        public virtual Guid SourceId
        {
            get 
            { 
                return Source.Guid;
            }
        }

        public virtual IFileAsset Source
        {
            get
            {
                return _source;
            }
        }

        public virtual void GetDemux(DemuxRef demux)
        {
            // The demuxer handed out is this object itself, and Reset adds a reference to it, so
            // the media file stays alive while that demuxer reference is held.
            demux.Reset(this);
        }

        #endregion ;

        #region IDemux Members

        public virtual bool IsStillFrame
        {
            get
            { 
                return true; 
            }
        }

        /// <summary>
        /// An infinite duration lets the single image cover any playback length.
        /// </summary>
        public virtual RationalTime Duration
        {
            get
            { 
                return RationalTime.PositiveInfinity;
            }
        }

        public virtual int VideoCount
        {
            get 
            { 
                return 1; 
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public virtual VideoStreamInfo GetVideoInfo(int i)
        {
            // Only index 0 exists; any other index throws.
            if (i != 0)
            {
                throw new IndexOutOfRangeException();
            }

            return _videoStreamInfo;
        }

        public virtual int AudioCount
        {
            get 
            { 
                return 0;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public virtual AudioStreamInfo GetAudioInfo(Int32 i)
        {
            // There are no audio streams, so every index is out of range.
            throw new IndexOutOfRangeException();
        }

        public virtual void SetActiveStreams(ICollection<int> activeVideoStreams, ICollection<int> activeAudioStreams)
        {
        }

        /// <summary>
        /// A still image has one frame, so there is no position to move to.
        /// </summary>
        public virtual unsafe void Seek(RationalTime position, void* abortHandle)
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public virtual unsafe void GetVideoFrame(ref FrameView reference, Int32 videoStreamIndex, RationalTime position,
                    void* abortHandle)
        {
            if (videoStreamIndex != 0)
            {
                throw new IndexOutOfRangeException();
            }

            // The position is ignored, and each call wraps the same frame in a new view.
            reference = new FrameView(_videoFrame);
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public virtual unsafe void GetAudioFrame(ref AudioFrameReference2 reference, Int32 audioStreamIndex, RationalTime position,
                    void* abortHandle)
        {
            throw new IndexOutOfRangeException();
        }

        public virtual bool PumpPacket()
        {
            // Returning false signals that no further packets are available.
            return false;
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public virtual void PopCurrentVideoFrame(ref FrameView reference, Int32 videoStreamIndex)
        {
            if (videoStreamIndex != 0)
            {
                throw new IndexOutOfRangeException();
            }

            reference = new FrameView(_videoFrame);
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public virtual void PopCurrentAudioFrame(ref AudioFrameReference2 reference, Int32 audioStreamIndex)
        {
            throw new IndexOutOfRangeException();
        }

        public virtual bool TestSeekWorksCorrectly()
        {
            return true;
        }

        #endregion

        #region IDisposable Members

        [DebuggerHidden]
        [DebuggerNonUserCode]
        private static Bitmap TryLoadImage(string fileName)
        {
            // Only ArgumentException, which Bitmap throws for a file it cannot read as an image,
            // becomes null; any other exception reaches the caller.
            try
            {
                return new Bitmap(fileName);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The base cleanup runs first, then the frame and then the pool, each in a finally
                // so a failure does not skip the rest.
                try
                {
                    base.Dispose(true);
                }
                finally
                {
                    try
                    {
                        this._videoFrame.Dispose();
                    }
                    finally
                    {
                        this._videoFramePool.Dispose();
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #endregion
    }
}
