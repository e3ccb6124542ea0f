/*
 * Recording session that holds the capture graph, its builder, the selected preview and record
 * devices, the video and audio renderers and a clip, and reports state changes through
 * StateChanged. Subscribers are added and removed under a lock on the instance, and
 * raise_StateChanged calls them from a local copy of the delegate. The utility methods round frame
 * sizes up to multiples of four and estimate a bitrate from frame size and duration. Dispose(true)
 * tears the members down one after another, each in its own finally, so a throw does not stop the
 * rest. CODE_ANALYSIS is defined so the SuppressMessage attribute on the audio preview field is
 * kept.
 */
#define CODE_ANALYSIS

namespace Zaldaren.Replay.Platform.Recorder
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Zaldaren.Drawing;
    using Zaldaren.Replay.Model.Media.Capture;
    using Zaldaren.Replay.Model;
    using Zaldaren.Replay.Model.Media;
    using System.Runtime.CompilerServices;
    using System.Drawing;
    using System.Runtime.InteropServices;

    internal partial class CaptureSession : ICaptureSession
    {
        private enum StreamNumber
        {
            /// <summary>
            /// Values are set explicitly, so each stream keeps its number regardless of where it is
            /// declared.
            /// </summary>
            Microphone = 4,
            Webcam = 3,
            Speaker = 2,
            Screen = 1,
        }

        private EventHandler<RecordingSessionStateEventArgs> __stateChanged;

        /// <summary>
        /// Preview frames are 500 ms apart, which is 2 per second. Recording frames are 50 ms
        /// apart, which is 20 per second.
        /// </summary>
        private static readonly RationalTime frameDurationPreview = RationalTime.FromMilliseconds(500);
        private static readonly RationalTime frameDurationRecord = RationalTime.FromMilliseconds(50);

        private readonly CaptureDeviceEnumerator deviceEnumerator;
        private readonly AutoCritSec com;
        private RecordingSessionState state;

        private readonly Graph graph;
        private readonly NativePointerHandle graphBuilder;
        private VideoCaptureDevice captureDeviceVideoPreview;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "TODO")]
        private AudioCaptureDevice captureDeviceAudioPreview;
        private VideoCaptureDevice captureDeviceVideoRecord;
        private AudioCaptureDevice captureDeviceAudioRecord;
        private readonly TextureBase videoRenderer;
        private readonly AudioRendererHandle audioRenderer;
        private readonly ClipBase clip;

        public virtual ICaptureDeviceEnumerator DeviceEnumerator
        {
            get
            {
                return deviceEnumerator;
            }
        }

        public virtual string RecommendedFileExtension
        {
            get
            {
                // Fixed: the extension does not depend on the devices or the configuration.
                return ".mkv";
            }
        }

        public virtual RecordingSessionState State
        {
            get
            {
                return state;
            }
        }

        #region event RecordingSessionStateEventArgs StateChanged;
        public virtual event EventHandler<RecordingSessionStateEventArgs> StateChanged
        {
            // Synchronized on an instance accessor locks the session object itself. Concurrent add
            // and remove calls therefore cannot lose a handler while the delegate is being
            // rebuilt.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                __stateChanged = (EventHandler<RecordingSessionStateEventArgs>)Delegate.Combine(__stateChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                __stateChanged = (EventHandler<RecordingSessionStateEventArgs>)Delegate.Remove(__stateChanged, value);
            }
        }

        protected virtual void raise_StateChanged(object sender, RecordingSessionStateEventArgs e)
        {
            // Copied to a local so that a handler removed on another thread between the null check
            // and the call cannot turn the call into a null invocation.
            var prev__stateChanged = __stateChanged;
            if (prev__stateChanged != null)
            {
                prev__stateChanged(sender, e);
            }
        }
        #endregion

        #region ---- Utility methods ----
        private static IVideoCaptureConfiguration RoundCaptureConfiguration(IVideoCaptureConfiguration value)
        {
            // Null passes through, and a size already divisible by 4 in both dimensions returns
            // the same instance. Anything else gets a new configuration with device, frame
            // duration and aspect ratio copied and each side rounded up. For example, 1366x768
            // becomes 1368x768, since (1366+3)&~3 is 1368 and 768 is already a multiple of 4.
            if (value == null)
            {
                return (null);
            }

            else if (value.FrameSize.Resolution.Width % 4 == 0 && value.FrameSize.Resolution.Height % 4 == 0)
            {
                return (value);
            }

            else
            {
                // round our values to a greater multiple of 4
                return new VideoCaptureConfiguration()
                {
                    Device = value.Device,
                    FrameDuration = value.FrameDuration,
                    FrameSize = new FrameSize(new Size((value.FrameSize.Resolution.Width + 3) & ~3, (value.FrameSize.Resolution.Height + 3) & ~3), value.FrameSize.AspectRatio),
                };
            }
        }

        private void ValidateCaptureConfigurationAudio(IAudioCaptureConfiguration value)
        {
            // Ignores its argument and only sets captureDeviceAudioPreview to null.
            captureDeviceAudioPreview = null;
        }

        // helper to estimate good bitrate
        private static int ApproximateBitrate(VideoStreamInfo info)
        {
            Rational seconds = Rational.Null;
            Rational bpp = 8;

            // Divides pixels per frame by the frame duration in seconds and then by 8, all in
            // Rational, and the int cast truncates the result. For example, 1280x720 at 50 ms
            // gives 921600 / 0.05 / 8 = 2,304,000.
            return (int)(
                (info.FrameSize.Resolution.Width * (Rational)info.FrameSize.Resolution.Height) // Pixels / Frame
                    / (seconds = info.FrameDuration.TotalSeconds) // Frames / Seconds(1s)
                        / bpp // Bits / Pixel
            );
        }
        #endregion

        /// <summary>
        /// Teardown order is ReleaseInternals, clip, audio renderer, video renderer, graph builder,
        /// graph, com and finally the device enumerator. Dispose(false) does nothing here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseInternals();
                }
                finally
                {
                    try
                    {
                        this.clip.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            this.audioRenderer.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                this.videoRenderer.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    this.graphBuilder.Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        this.graph.Dispose();
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            this.com.Dispose();
                                        }
                                        finally
                                        {
                                            this.deviceEnumerator.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object after it has been explicitly disposed.
            GC.SuppressFinalize(this);
        }
    }
}
