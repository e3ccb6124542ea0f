using System;

namespace Zaldaren.Replay.Platform {
    /// <summary>
    /// Holds a reference to a video frame and keeps its reference count up to date.
    /// </summary>
    internal class FrameView : IDisposable {
        /// <summary>
        /// Holds one reference on the frame while set. Every replacement or release gives that
        /// reference back.
        /// </summary>
        private IVideoFrame frame;

        public FrameView() {
        }

        private void ReleaseFrame() {
            if (frame != null) {
                frame.AdjustReferenceCount(-1);
                frame = null;
            }
        }

        /// <summary> Releases the held frame. </summary>
        public void Reset() {
            if (frame != null) {
                frame.AdjustReferenceCount(-1);
                frame = null;
            }
        }

        /// <summary> Holds <paramref name="newValue" /> instead of the current frame. </summary>
        /// <param name="newValue"> The new frame. </param>
        public void Reset(IVideoFrame newValue) {
            // Assigning the frame already held does nothing, so its count is unchanged. The new
            // frame is referenced before the old one is released, so a frame kept alive only by
            // the old one is not freed first.
            if (!ReferenceEquals(frame, newValue)) {
                if (newValue != null) {
                    newValue.AdjustReferenceCount(1);
                }
                IVideoFrame old = frame;
                if (old != null) {
                    old.AdjustReferenceCount(-1);
                }
                frame = newValue;
            }
        }

        /// <summary> Gets the held frame. </summary>
        public IVideoFrame Get() {
            return frame;
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                ReleaseFrame();
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The copy takes its own reference, so both views must be disposed or reset.
        /// </summary>
        public FrameView(FrameView other) {
            Reset(other.frame);
        }

        public FrameView(IVideoFrame value) {
            Reset(value);
        }

        public static IVideoFrame op_MemberSelection(FrameView reference) {
            return reference.frame;
        }

        public FrameView op_Assign(IVideoFrame newValue) {
            Reset(newValue);
            return this;
        }
    }
}
