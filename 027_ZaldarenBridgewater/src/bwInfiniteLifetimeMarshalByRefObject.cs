using System;

namespace Zaldaren.Bridgewater
{
    /// <summary>
    /// Base of the player model objects: a remoting object whose lease never runs out, so the
    /// authoring side can hold on to it across application domains for as long as it needs.
    /// </summary>
    [Serializable]
    public class bwInfiniteLifetimeMarshalByRefObject : MarshalByRefObject
    {
        /// <summary>
        /// A null lease means the object lives until its domain unloads.
        /// </summary>
        public override object InitializeLifetimeService() => null;
    }
}
