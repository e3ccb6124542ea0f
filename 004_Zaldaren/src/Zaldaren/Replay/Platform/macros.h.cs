/*
 * Three reference-counting holders for IRemux, MediaSampleVideoFrame and MediaSampleAudioFrame,
 * each keeping at most one target and changing its count through AdjustReferenceCount. Storing a
 * target adds one count and dropping or replacing it removes one, so a holder owns exactly one
 * count on what it holds. Get, op_MemberSelection and the implicit conversions return the raw
 * object without adding a count.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Holds one counted reference to an IRemux; null means empty.
    /// </summary>
    internal class RemuxReference : IDisposable
    {
        private IRemux f_native;

        /// <summary>
        /// The field starts null, so Reset(value) raises value's count once; a null value leaves
        /// the holder empty.
        /// </summary>
        public RemuxReference(IRemux value)
        {
            Reset(value);
        }

        /// <summary>
        /// Clears the field after the decrement, so a second Dispose finds null and does not
        /// decrement again.
        /// </summary>
        private void Release()
        {
            if (!ReferenceEquals(f_native, null))
            {
                IRemux current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = null;
            }
        }

        /// <summary>
        /// Same effect as Dispose, but the holder stays usable and can take a new target through
        /// Reset(value).
        /// </summary>
        public void Reset()
        {
            if (!ReferenceEquals(f_native, null))
            {
                IRemux current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = null;
            }
        }

        /// <summary>
        /// Passing the object already held changes nothing; otherwise the new target gains one
        /// count before the old loses one, and null skips its side. Example: holding A, Reset(B)
        /// gives B one more and A one less.
        /// </summary>
        public void Reset(IRemux newValue)
        {
            if (!ReferenceEquals(f_native, newValue))
            {
                if (newValue != null)
                {
                    newValue.AdjustReferenceCount(1);
                }

                IRemux current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = newValue;
            }
        }

        public IRemux Get()
        {
            return f_native;
        }

        [SpecialName]
        public static IRemux op_MemberSelection(RemuxReference reference)
        {
            return reference.f_native;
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Same counting scheme as RemuxReference for a MediaSampleVideoFrame, plus an implicit
    /// conversion to the frame.
    /// </summary>
    internal class VideoFrameReference : IDisposable
    {
        private MediaSampleVideoFrame f_native;

        public VideoFrameReference(MediaSampleVideoFrame value)
        {
            Reset(value);
        }

        private void Release()
        {
            if (!ReferenceEquals(f_native, null))
            {
                MediaSampleVideoFrame current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = null;
            }
        }

        public void Reset()
        {
            if (!ReferenceEquals(f_native, null))
            {
                MediaSampleVideoFrame current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = null;
            }
        }

        /// <summary>
        /// Same rules as RemuxReference.Reset(newValue): the held object is a no-op, and a new one
        /// gains a count before the old loses one.
        /// </summary>
        public void Reset(MediaSampleVideoFrame newValue)
        {
            if (!ReferenceEquals(f_native, newValue))
            {
                if (newValue != null)
                {
                    newValue.AdjustReferenceCount(1);
                }

                MediaSampleVideoFrame current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = newValue;
            }
        }

        public MediaSampleVideoFrame Get()
        {
            return f_native;
        }

        [SpecialName]
        public static MediaSampleVideoFrame op_MemberSelection(VideoFrameReference reference)
        {
            return reference.f_native;
        }

        /// <summary>
        /// Lets a holder be passed where a MediaSampleVideoFrame is expected; the conversion does
        /// not raise the frame's count.
        /// </summary>
        public static implicit operator MediaSampleVideoFrame(VideoFrameReference reference)
        {
            return reference.f_native;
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Audio counterpart of VideoFrameReference with the same counting and conversion rules.
    /// </summary>
    internal class AudioFrameReference : IDisposable
    {
        private MediaSampleAudioFrame f_native;

        public AudioFrameReference(MediaSampleAudioFrame value)
        {
            Reset(value);
        }

        private void Release()
        {
            if (!ReferenceEquals(f_native, null))
            {
                MediaSampleAudioFrame current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = null;
            }
        }

        public void Reset()
        {
            if (!ReferenceEquals(f_native, null))
            {
                MediaSampleAudioFrame current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = null;
            }
        }

        /// <summary>
        /// Calling this with the held frame does nothing; null releases the current frame and
        /// empties the holder.
        /// </summary>
        public void Reset(MediaSampleAudioFrame newValue)
        {
            if (!ReferenceEquals(f_native, newValue))
            {
                if (newValue != null)
                {
                    newValue.AdjustReferenceCount(1);
                }

                MediaSampleAudioFrame current = f_native;
                if (current != null)
                {
                    current.AdjustReferenceCount(-1);
                }

                f_native = newValue;
            }
        }

        public MediaSampleAudioFrame Get()
        {
            return f_native;
        }

        [SpecialName]
        public static MediaSampleAudioFrame op_MemberSelection(AudioFrameReference reference)
        {
            return reference.f_native;
        }

        /// <summary>
        /// Gives out the held frame uncounted; a null holder throws NullReferenceException.
        /// </summary>
        public static implicit operator MediaSampleAudioFrame(AudioFrameReference reference)
        {
            return reference.f_native;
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
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
