/*
 * Keeps one counted reference to a pooled Request. Taking a request adds to its reference count,
 * and replacing or releasing it subtracts from the count once.
 */
using System;

namespace Zaldaren.Replay.Platform
{
    internal partial class RequestHandle : IDisposable
    {
        /// <summary>
        /// Gives up the held reference at most once and then clears the field, so a second Reset or
        /// Dispose has no further effect.
        /// </summary>
        void _release()
        {
            if (!ReferenceEquals(request, null))
            {
                var s = request;
                if (s != null)
                {
                    s.AdjustReferenceCount(-1);
                }
                request = null;
            }
        }
        public void Reset() { _release(); }
        /// <summary>
        /// The same reference is ignored, so the count is not changed. The new request is counted
        /// before the old one is released, and a null newValue simply releases the current one.
        /// </summary>
        public void Reset(ComposerVideoRenderer.Request newValue) { if (!ReferenceEquals(request, newValue)) { if (newValue != null) { newValue.AdjustReferenceCount(1); } var s = request; if (s != null) { s.AdjustReferenceCount(-1); } request = newValue; } }

        protected virtual void Dispose(bool disposing) { if (disposing) { _release(); } }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

        /// <summary>
        /// Adds a reference right away when value is not null.
        /// </summary>
        public RequestHandle(ComposerVideoRenderer.Request value) { Reset(value); }
        public RequestHandle() { }

        public ComposerVideoRenderer.Request Get() { return request; }
        public static ComposerVideoRenderer.Request op_MemberSelection(RequestHandle reference) { return reference.request; }
        public static implicit operator ComposerVideoRenderer.Request(RequestHandle reference) { return reference.request; }
    }
}
