/*
 * Owns a RegistryKey, disposes it along with the wrapper, and returns the key through
 * op_MemberSelection.
 */
using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;

namespace msclr
{
    using global::Microsoft.Win32;
    using global::System;

    internal class RegistryKeyHandle : IDisposable
    {
        private RegistryKey m_handle;

        public RegistryKeyHandle(RegistryKey handle)
        {
            this.m_handle = handle;
        }

        [SpecialName]
        public RegistryKey op_MemberSelection()
        {
            return this.m_handle;
        }

        [SpecialName]
        public string op_Implicit()
        {
            // Returns _detail_class._safe_true when a key is held and _detail_class._safe_false
            // when it is null.
            return m_handle is not null ? _detail_class._safe_true : _detail_class._safe_false;
        }

        private void InternalDispose()
        {
            RegistryKey m_handle = this.m_handle;
            // A null key is skipped; the field is not cleared, so op_MemberSelection still returns
            // the key after disposal.
            if (m_handle == null)
                return;
            m_handle.Dispose();
        }

        private bool valid()
        {
            return m_handle != null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                this.InternalDispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
