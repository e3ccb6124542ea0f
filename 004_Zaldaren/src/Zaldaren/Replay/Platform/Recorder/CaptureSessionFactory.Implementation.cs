/*
 * Exposes one shared ICaptureSessionFactory through Instance; the private Implementation, created
 * once with the static class, returns a new CaptureSession on each CreateCaptureSession call, so
 * callers never share a session.
 */
using Zaldaren.Replay.Model.Media.Capture;

namespace Zaldaren.Replay.Platform.Recorder
{
    public static class CaptureSessionFactory
    {
        public static ICaptureSessionFactory Instance
        {
            get { return implementation; }
        }

        private static readonly Implementation implementation = new Implementation();

        private class Implementation : ICaptureSessionFactory
        {
            public ICaptureSession CreateCaptureSession()
            {
                return new CaptureSession();
            }
        }
    }
}
