using System;

namespace VidGrabNoForm
{
    /// <summary>
    /// The windowless variant's third-party filter notification (its own filter list location);
    /// intf is the filter's interface pointer as the engine gives it.
    /// </summary>
    public class TOnThirdPartyFilterConnectedEventArgs : EventArgs
    {
        public int sender;
        public TThirdPartyFilterList location;
        public int index;
        public object intf;
    }
}
