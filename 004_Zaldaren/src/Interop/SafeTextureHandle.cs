/*
 * Owns at most one ITexture at a time and disposes it when it is replaced through reset or when
 * the handle is disposed. reset swaps in a new texture, while release hands the held texture back
 * and clears the field, so later reset or Dispose calls do not dispose it. GetTexture and
 * op_MemberSelection return the held reference but do not give up ownership.
 */
using System;
using msclr;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Interop
{
    internal class SafeTextureHandle : IDisposable
    {
        private Zaldaren.Replay.Platform.ITexture _ptr;

        public SafeTextureHandle()
        {
            _ptr = null;
        }

        public Zaldaren.Replay.Platform.ITexture GetTexture()
        {
            return _ptr;
        }

        private void _dtor()
        {
            if (_ptr != null)
                _ptr.Dispose();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool valid()
        {
            return _ptr != null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                if (_ptr != null)
                    _ptr.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Zaldaren.Replay.Platform.ITexture op_MemberSelection()
        {
            return _ptr;
        }

        /// <summary>
        /// Returns one of two strings from _detail_class, chosen by whether a texture is currently
        /// held.
        /// </summary>
        public string op_Implicit()
        {
            return _ptr != null ? _detail_class._safe_true : _detail_class._safe_false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_LogicalNot()
        {
            return _ptr == null;
        }

        public void reset()
        {
            reset((Zaldaren.Replay.Platform.ITexture)null);
        }

        public void reset(Zaldaren.Replay.Platform.ITexture _new_ptr)
        {
            // Passing the texture already held does nothing, so that texture is not disposed while
            // it is still stored.
            if (_ptr != _new_ptr) {
                if (_ptr != null)
                    _ptr.Dispose();
                _ptr = _new_ptr;
            }
        }

        /// <summary>
        /// After this call the caller is responsible for disposing the returned texture.
        /// </summary>
        public Zaldaren.Replay.Platform.ITexture release()
        {
            Zaldaren.Replay.Platform.ITexture tmp = _ptr;
            _ptr = null;
            return tmp;
        }
    }
}
