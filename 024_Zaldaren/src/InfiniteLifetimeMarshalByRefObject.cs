using System;

namespace Zaldaren;

/// <summary>
/// A MarshalByRefObject whose remoting lease never expires, so a proxy to it stays valid for as
/// long as the other side holds it.
/// </summary>
public abstract class InfiniteLifetimeMarshalByRefObject : MarshalByRefObject
{
    public override object InitializeLifetimeService()
    {
        // A null lease means the object lives until its application domain ends.
        return null;
    }
}
