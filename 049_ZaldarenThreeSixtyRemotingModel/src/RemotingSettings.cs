/*
 * Reads five remoting limits from the application's appSettings once, at construction, and exposes
 * them as fixed values. Each value uses its configured integer when it parses and its default
 * otherwise. The three millisecond values become TimeSpans. RemotingWaitHandle.Open uses
 * ServiceStartMaxRetryCount and ServiceStartRetryInterval as its retry count and the sleep between
 * attempts.
 */
using System;
using System.Configuration;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <inheritdoc />
    public sealed class RemotingSettings : IRemotingSettings
    {
        /// <summary>
        /// Key names looked up in ConfigurationManager.AppSettings; each must match the appSettings
        /// entry exactly for its default to be overridden.
        /// </summary>
        private const string ConnectionMaxRetryCountKey = "ConnectionMaxRetryCount";
        private const string ServiceExclusiveLockTimeoutMillisecondsKey = "ServiceExclusiveLockTimeoutMilliseconds";
        private const string ServiceStartMaxRetryCountKey = "ServiceStartMaxRetryCount";
        private const string ServiceStartRetryIntervalMillisecondsKey = "ServiceStartRetryIntervalMilliseconds";
        private const string ServiceReadytTmeoutMillisecondsKey = "ServiceReadyTimeoutMilliseconds";
        /// <summary>
        /// With the defaults, Open(40) makes up to 41 attempts with 40 sleeps of 250 ms, about
        /// 10000 ms, the same span as the default ready timeout.
        /// </summary>
        private const int DefaultConnectionMaxRetryCount = 10;
        private const int DefaultServiceExclusiveLockTimeoutMilliseconds = 5000;
        private const int DefaultServiceStartMaxRetryCount = 40;
        private const int DefaultServiceStartRetryIntervalMilliseconds = 250;
        private const int DefaultServiceReadyTimeoutTimeoutMilliseconds = 10000;

        private readonly int connectionMaxRetryCount;
        private readonly int serviceStartMaxRetryCount;

        /// <inheritdoc />
        public int ConnectionMaxRetryCount => connectionMaxRetryCount;

        /// <inheritdoc />
        public TimeSpan ServiceExclusiveLockTimeout { get; }

        /// <inheritdoc />
        public int ServiceStartMaxRetryCount => serviceStartMaxRetryCount;

        /// <inheritdoc />
        public TimeSpan ServiceStartRetryInterval { get; }

        /// <inheritdoc />
        public TimeSpan ServiceReadyTimeout { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemotingSettings"/> class.
        /// </summary>
        public RemotingSettings()
        {
            // TryParse fails on a missing key (null) or non-integer text and leaves 0 in the out
            // value, so the default must be assigned. For example, "abc" gives 10. Any integer
            // that parses, including 0 or a negative number, is kept as written.
            if (!int.TryParse(ConfigurationManager.AppSettings[ConnectionMaxRetryCountKey], out connectionMaxRetryCount))
            {
                connectionMaxRetryCount = DefaultConnectionMaxRetryCount;
            }

            if (!int.TryParse(ConfigurationManager.AppSettings[ServiceExclusiveLockTimeoutMillisecondsKey], out int serviceExclusiveLockTimeoutMilliseconds))
            {
                serviceExclusiveLockTimeoutMilliseconds = DefaultServiceExclusiveLockTimeoutMilliseconds;
            }
            // Milliseconds become a TimeSpan, so 5000 gives a 5-second lock timeout.
            ServiceExclusiveLockTimeout = TimeSpan.FromMilliseconds(serviceExclusiveLockTimeoutMilliseconds);

            if (!int.TryParse(ConfigurationManager.AppSettings[ServiceStartMaxRetryCountKey], out serviceStartMaxRetryCount))
            {
                serviceStartMaxRetryCount = DefaultServiceStartMaxRetryCount;
            }

            if (!int.TryParse(ConfigurationManager.AppSettings[ServiceStartRetryIntervalMillisecondsKey], out int serviceStartRetryIntervalMilliseconds))
            {
                serviceStartRetryIntervalMilliseconds = DefaultServiceStartRetryIntervalMilliseconds;
            }
            ServiceStartRetryInterval = TimeSpan.FromMilliseconds(serviceStartRetryIntervalMilliseconds);

            if (!int.TryParse(ConfigurationManager.AppSettings[ServiceReadytTmeoutMillisecondsKey], out int serviceReadyTimeoutMilliseconds))
            {
                serviceReadyTimeoutMilliseconds = DefaultServiceReadyTimeoutTimeoutMilliseconds;
            }
            ServiceReadyTimeout = TimeSpan.FromMilliseconds(serviceReadyTimeoutMilliseconds);
        }
    }
}
