/*
 * Small holder types for platform objects. QueuedFrame and AudioFrameRef follow one pattern: each
 * holds a counted reference to a frame. It adds a reference when a frame is assigned or copied in,
 * and removes it when the frame is replaced, cleared or the holder is disposed. VideoFramePoolPtr,
 * BitmapPtr and ThumbnailPtr instead dispose the object they hold, both when the holder is
 * disposed and, for the pool and thumbnail holders, when reset replaces it with a different
 * object. The accessors and conversions return the held object without adding a reference, so what
 * they return stays valid only while the holder keeps it.
 */
using System;
using System.Drawing;
using Zaldaren.Replay.Platform;

namespace Zaldaren.Replay.Platform
{
    internal class QueuedFrame : IDisposable
    {
        private VideoFrame _frame;

        public QueuedFrame()
        {
        }

        public QueuedFrame(QueuedFrame other)
        {
            // Takes its own reference to the other holder's frame, so each holder must be released
            // separately; other must not be null.
            Reset(other._frame);
        }

        public QueuedFrame(VideoFrame value)
        {
            Reset(value);
        }

        private void Release()
        {
            if (_frame != null)
            {
                _frame.AdjustReferenceCount(-1);

                _frame = null;
            }
        }

        public void Reset()
        {
            if (_frame != null)
            {
                _frame.AdjustReferenceCount(-1);

                _frame = null;
            }
        }

        /// <summary>
        /// Assigning the frame already held is skipped, so the count is not raised and then lowered
        /// for the same frame. Otherwise the new frame is counted before the old one is released,
        /// and null just clears the holder.
        /// </summary>
        public void Reset(VideoFrame newValue)
        {
            if (!ReferenceEquals(_frame, newValue))
            {
                if (newValue != null)
                {
                    newValue.AdjustReferenceCount(1);
                }
                if (_frame != null)
                {
                    _frame.AdjustReferenceCount(-1);
                }

                _frame = newValue;
            }
        }

        public VideoFrame Get()
        {
            return _frame;
        }

        public static VideoFrame op_MemberSelection(QueuedFrame reference)
        {
            return reference._frame;
        }

        /// <summary>
        /// The conversion returns the frame without counting a reference.
        /// </summary>
        public static implicit operator VideoFrame(QueuedFrame reference)
        {
            return reference._frame;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Audio counterpart of QueuedFrame, with the same counting rules.
    /// </summary>
    internal class AudioFrameRef : IDisposable
    {
        private AudioFrame _frame;

        public AudioFrameRef()
        {
        }

        public AudioFrameRef(AudioFrame value)
        {
            Reset(value);
        }

        public AudioFrameRef(AudioFrameRef other)
        {
            // The copy takes its own reference to the frame; other must not be null.
            Reset(other._frame);
        }

        private void Release()
        {
            if (_frame != null)
            {
                _frame.AdjustReferenceCount(-1);

                _frame = null;
            }
        }

        public void Reset()
        {
            if (_frame != null)
            {
                _frame.AdjustReferenceCount(-1);

                _frame = null;
            }
        }

        public void Reset(AudioFrame newValue)
        {
            if (!ReferenceEquals(_frame, newValue))
            {
                if (newValue != null)
                {
                    newValue.AdjustReferenceCount(1);
                }
                if (_frame != null)
                {
                    _frame.AdjustReferenceCount(-1);
                }

                _frame = newValue;
            }
        }

        public AudioFrame Get()
        {
            return _frame;
        }

        public static AudioFrame op_MemberSelection(AudioFrameRef reference)
        {
            return reference._frame;
        }

        public static implicit operator AudioFrame(AudioFrameRef reference)
        {
            return reference._frame;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace Interop
{
    /// <summary>
    /// Holds a frame pool and disposes it when it is replaced or when the holder is disposed,
    /// without any reference counting.
    /// </summary>
    internal class VideoFramePoolPtr : IDisposable
    {
        private VideoFramePool _pool;

        public VideoFramePoolPtr()
        {
            _pool = null;
        }

        public VideoFramePool op_MemberSelection()
        {
            return _pool;
        }

        /// <summary>
        /// Passing the pool already held does nothing. Otherwise the old pool is disposed before
        /// the new one is stored, and null leaves the holder empty.
        /// </summary>
        public void reset(VideoFramePool newPtr)
        {
            VideoFramePool oldPtr = _pool;
            if (!ReferenceEquals(oldPtr, newPtr))
            {
                if (oldPtr != null)
                {
                    oldPtr.Dispose();
                }

                _pool = newPtr;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_pool != null)
                {
                    _pool.Dispose();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// True when no pool is held.
        /// </summary>
        public bool op_LogicalNot()
        {
            return _pool == null;
        }
    }

    /// <summary>
    /// Keeps the Bitmap passed in and disposes it with the holder; a null bitmap is allowed.
    /// </summary>
    internal class BitmapPtr : IDisposable
    {
        private Bitmap _bitmap;

        public BitmapPtr(Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public Bitmap GetBitmap()
        {
            return _bitmap;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Holds a thumbnail under the same replace-and-dispose rule as VideoFramePoolPtr.
    /// </summary>
    internal class ThumbnailPtr : IDisposable
    {
        private Thumbnail _thumbnail;

        public ThumbnailPtr()
        {
            _thumbnail = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_thumbnail != null)
                {
                    _thumbnail.Dispose();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Thumbnail GetThumbnail()
        {
            return _thumbnail;
        }

        /// <summary>
        /// The old thumbnail is disposed before the new one is stored, so any reference to it
        /// obtained earlier through GetThumbnail points to a disposed object.
        /// </summary>
        public void reset(Thumbnail newPtr)
        {
            Thumbnail oldPtr = _thumbnail;
            if (!ReferenceEquals(oldPtr, newPtr))
            {
                if (oldPtr != null)
                {
                    oldPtr.Dispose();
                }

                _thumbnail = newPtr;
            }
        }
    }
}
