/*
 * Keeps one counted reference to a GateMux: taking an object raises its count through
 * AdjustReferenceCount(+1), and letting it go lowers the count by one. The field starts out null,
 * so the constructor's Reset(value) counts the first object up exactly once. Reset(),
 * ReleaseInternals and therefore Dispose(true) each count down and clear the field. Dispose(false)
 * leaves the count untouched.
 */
namespace Zaldaren.Replay.Platform
{
    using System;
    using Zaldaren.Replay.Model;
    using System.Runtime.InteropServices;

    internal unsafe class GateMuxHolder : IDisposable
    {
        private GateMux gatemux;

        private void ReleaseInternals()
        {
            if (!object.ReferenceEquals(this.gatemux, null))
            {
                var gw = gatemux;
                if (gw != null)
                {
                    gw.AdjustReferenceCount(-1);
                }
                this.gatemux = null;
            }
        }

        public void Reset()
        {
            if (!object.ReferenceEquals(this.gatemux, null))
            {
                var gw = gatemux;
                if (gw != null)
                {
                    gw.AdjustReferenceCount(-1);
                }
                this.gatemux = null;
            }
        }

        public void Reset(GateMux newValue)
        {
            // Passing the held object again changes nothing. When switching from A to B, B is
            // counted up before A is counted down, and a null on either side skips its call.
            if (!object.ReferenceEquals(this.gatemux, newValue))
            {
                if (newValue != null)
                {
                    newValue.AdjustReferenceCount(+1);
                }
                var gw = gatemux;
                if (gw != null)
                {
                    gw.AdjustReferenceCount(-1);
                }
                this.gatemux = newValue;
            }
        }

        public GateMux Get()
        {
            return this.gatemux;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseInternals();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public GateMuxHolder(GateMux value)
        {
            this.Reset(value);
        }
    }
}
