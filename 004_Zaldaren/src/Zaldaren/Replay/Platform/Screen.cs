/*
 * Extends ScreenBase with a WipeResource that is disposed after the base class during explicit
 * disposal.
 */
using System;

using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform
{
    internal class Screen : ScreenBase
    {
        #region Fields

        private readonly global::WipeResource wipeResource;

        #endregion Fields

        #region Methods
        #region Protected Methods

        protected override void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Running the base disposal inside try means the finally block still disposes
                    // wipeResource if base.Dispose throws.
                    base.Dispose(true);
                }
                finally
                {
                    ((IDisposable)wipeResource).Dispose();
                }
            }
            else
            {
                // The finalizer path leaves wipeResource alone and only forwards to the base.
                base.Dispose(false);
            }
        }
        #endregion Protected Methods

        public void Initialize() { }
        #endregion Methods
    }
}
