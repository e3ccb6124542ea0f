/*
 * Holds retry counts and TimeSpan timeouts for connecting to the service, for starting it, and for
 * waiting until it is ready.
 */
using System;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IRemotingSettings
    {
        int ConnectionMaxRetryCount { get; }

        TimeSpan ServiceExclusiveLockTimeout { get; }

        int ServiceStartMaxRetryCount { get; }

        TimeSpan ServiceStartRetryInterval { get; }

        TimeSpan ServiceReadyTimeout { get; }
    }
}
