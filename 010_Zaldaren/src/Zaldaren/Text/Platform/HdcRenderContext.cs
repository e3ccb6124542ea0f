/*
 * Disposable partial class that holds a MatrixScope plus unmanaged pointers to a GraphicsModeScope
 * and a tagLOGFONTW, and calls Release only on explicit disposal, while Dispose(false) frees
 * nothing.
 */
using System;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    internal partial class HdcRenderContext : IDisposable
    {
        #region constructors/destructors
        protected virtual void Dispose(bool manual)
        {
            if (manual)
            {
                Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion
        #region fields

        private MatrixScope scope;
        private unsafe GraphicsModeScope* gmscope;
        private unsafe tagLOGFONTW* logFont;

        #endregion
    }
}
