/*
 * Base for an encoder job that reports progress, completion and cancellation to other threads and
 * owns the native and managed resources used while encoding. Progress is a double that is written
 * and read only through Interlocked calls, so a reader on another thread never sees a half-written
 * value. Cancellation is signalled through a ManualResetEvent that stays set once set. A second
 * event exposes completion, and both are handed out as WaitHandles for callers to wait on.
 * Disposal releases every owned resource in a fixed order, with each step guarded so one failure
 * does not stop the rest.
 */
using FFmpeg.AutoGen;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Assets;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Media.Encoder;
using Zaldaren.Replay.Model.Project;
using Zaldaren.Replay.Model.Threading;

namespace Zaldaren.Replay.Platform
{
    internal abstract class EncoderJobBase : IEncoderJob, IDisposable
    {
        /// <summary>
        /// Both formats describe 32-bit pixels stored as blue, green, red and a fourth byte, so
        /// frames can pass between the texture and FFmpeg without reordering channels.
        /// </summary>
        private static _D3DFORMAT TextureFormat = _D3DFORMAT.D3DFMT_A8R8G8B8;
        private static AVPixelFormat PixelFormat = AVPixelFormat.AV_PIX_FMT_BGR0;
        private static readonly RationalTime SkipDuration = RationalTime.Zero;
        private readonly IEncoderParameters _parameters;
        private readonly Scaler _scaler;
        private readonly Interop.RenderTextureHandle _sources;
        private readonly BufferBase _transform;
        private readonly Interop.MemoryTextureHandle _textures;
        private bool _paused;
        private readonly FFmpegMuxReference _userThumbnail;
        private System.Drawing.Size _textureSize;
        private RationalTime _decoderPosition;
        private RationalTime _encodePosition;
        private RationalTime _encodeDuration;
        private readonly VideoStreamInfo _videoInfo;
        private readonly AudioStreamInfo _audioInfo;
        private readonly Interop.VideoFramePoolPtr _videoFramePool;
        private readonly QueuedFrame _videoFrame;
        private readonly Interop.AudioFramePoolHandle _unprocessedVideoFrame;
        private readonly AudioFrameRef _audioFrame;
        private RationalTime _audioConversionOffset;
        private RationalTime _audioConversionPosition;
        private readonly Stopwatch _stopwatch;
        private readonly ManualResetEvent _complete;
        private readonly ManualResetEvent _canceled;
        /// <summary>
        /// Accessed only through Interlocked, so updates from the encoding thread stay atomic for
        /// readers on other threads.
        /// </summary>
        private double _progress;

        private void UpdateProgress(Rational progress)
        {
            // Converts the rational progress to a double and stores it atomically; a progress of
            // 1/4 is stored as 0.25.
            Interlocked.Exchange(ref _progress, (double) progress);
        }

        #region IEncoderJob Members

        public virtual double Progress
        {
            get
            {
                // Comparing with 0, and writing 0 only when the value is already 0, leaves the
                // field unchanged, so this is an atomic read of the current value.
                return Interlocked.CompareExchange(ref _progress, 0, 0);
            }
        }

        public virtual WaitHandle Complete
        {
            get
            {
                return _complete;
            }
        }

        public virtual WaitHandle Canceled
        {
            get
            {
                return _canceled;
            }
        }

        /// <summary>
        /// The event is manual-reset, so once set it stays signalled for every waiter.
        /// </summary>
        public virtual void Cancel()
        {
            _canceled.Set();
        }

        public virtual TimeSpan EncoderTime
        {
            get
            {
                return _stopwatch.Elapsed;
            }
        }

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            // Each disposal sits in the finally of the one before it, so every resource is
            // disposed even if an earlier Dispose throws. If several throw, the exception from the
            // later one replaces the earlier one.
            if (disposing)
            {
                try
                {
                    _canceled.Dispose();
                }
                finally
                {
                    try
                    {
                        _complete.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            _audioFrame.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                _unprocessedVideoFrame.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    _videoFrame.Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        _videoFramePool.Dispose();
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            _userThumbnail.Dispose();
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                _transform.Dispose();
                                            }
                                            finally
                                            {
                                                try
                                                {
                                                    _textures.Dispose();
                                                }
                                                finally
                                                {
                                                    try
                                                    {
                                                        _sources.Dispose();
                                                    }
                                                    finally
                                                    {
                                                        _scaler.Dispose();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
