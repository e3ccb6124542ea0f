/*
 * Holds an optional Screen, starts empty, and owns whatever it holds. reset swaps in a new Screen
 * after disposing the old one, and Dispose disposes the current one. op_MemberSelection returns
 * the held reference for use while the handle keeps ownership.
 */
using System;
using msclr;
using System.Runtime.InteropServices;

using Zaldaren.Replay.Platform;

namespace Interop
{
    internal class ScreenHandle : IDisposable
    {
        private Zaldaren.Replay.Platform.Screen _p;

        // Constructors
        public ScreenHandle()
        {
            _p = null;
        }

        // Destructor
        private void DisposePointer()
        {
            Zaldaren.Replay.Platform.Screen tmp = _p;
            if (tmp != null)
            {
                IDisposable dtor = tmp;
                dtor.Dispose();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool HasPointer()
        {
            return (_p == null) ? false : true;
        }

        /// <summary>
        /// Dispose(false) releases nothing; the Screen is disposed only on the disposing path, and
        /// _p keeps its reference afterwards.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Zaldaren.Replay.Platform.Screen tmp = _p;
                if (tmp != null)
                {
                    IDisposable dtor = tmp;
                    dtor.Dispose();
                }
            }
        }


        // IDisposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // ACCESSORS

        public Zaldaren.Replay.Platform.Screen op_MemberSelection()
        {
            return _p;
        }

        public string op_Implicit()
        {
            return (_p == null) ? _detail_class._safe_false : _detail_class._safe_true;
        }

        // MODIFIERS

        public void reset()
        {
            // Disposes the held Screen and leaves the handle empty.
            reset(null);
        }

        public void reset(Zaldaren.Replay.Platform.Screen _new_ptr)
        {
            Zaldaren.Replay.Platform.Screen _restore_duplicate = _p;

            // Passing the Screen already held does nothing; without this check that object would
            // be disposed and then stored again.
            if (_restore_duplicate != _new_ptr)
            {
                Zaldaren.Replay.Platform.Screen tmp = _p;
                if (tmp != null)
                {
                    IDisposable dtor = tmp;
                    dtor.Dispose();
                }

                // The new Screen is stored only after the old one is disposed, and the handle owns
                // it from here on.
                _p = _new_ptr;
            }
        }
    };
}
