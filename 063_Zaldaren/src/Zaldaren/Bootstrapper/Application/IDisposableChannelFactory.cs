using System;

namespace Zaldaren.Bootstrapper.Application
{
    /// <summary>
    /// A channel factory that a using block ends.
    /// </summary>
    internal interface IDisposableChannelFactory<out TChannel> : IChannelFactory<TChannel>, IDisposable
    {
    }
}
