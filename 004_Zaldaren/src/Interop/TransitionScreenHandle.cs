/*
 * Owns at most one TransitionScreen and disposes it when the handle is disposed or when reset puts
 * a different screen in its place. reset(null) disposes the current screen and leaves the handle
 * empty. op_MemberSelection hands out the held screen but the handle keeps ownership.
 */
using System;
using System.Runtime.CompilerServices;
using Zaldaren.Replay.Platform;

namespace Interop
{
    internal class TransitionScreenHandle : IDisposable
    {
        private TransitionScreen f_screen;

        public TransitionScreenHandle()
        {
            f_screen = null;
        }

        private void Release()
        {
            TransitionScreen current = f_screen;
            if (current != null)
            {
                IDisposable disposable = current;
                disposable.Dispose();
            }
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

        [SpecialName]
        public TransitionScreen op_MemberSelection()
        {
            return f_screen;
        }

        public void reset()
        {
            reset(null);
        }

        /// <summary>
        /// The old screen is disposed only when the new object is a different one, so resetting to
        /// the screen already held leaves it alive and stored.
        /// </summary>
        public void reset(TransitionScreen _new_ptr)
        {
            TransitionScreen current = f_screen;
            if ((object)current != (object)_new_ptr)
            {
                if (f_screen != null)
                {
                    IDisposable disposable = current;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }

                f_screen = _new_ptr;
            }
        }
    }
}
