using System.Threading;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Acts as a factory for retrieving a remote event wait handle.
    /// </summary>
    public sealed class RemotingWaitHandle
    {
        private readonly IRemotingSettings remotingSettings;
        private readonly IRemotingServerConfiguration remotingServerConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemotingWaitHandle"/> class.
        /// </summary>
        /// <param name="remotingSettings">Remoting settings.</param>
        /// <param name="remotingServerConfiguration">Remoting server configuration.</param>
        public RemotingWaitHandle(IRemotingSettings remotingSettings, IRemotingServerConfiguration remotingServerConfiguration)
        {
            // Both arguments are stored as given; a null one only fails when a handle is created
            // or opened.
            this.remotingSettings = remotingSettings;
            this.remotingServerConfiguration = remotingServerConfiguration;
        }

        /// <summary>
        /// Attempts to create a <see cref="EventWaitHandle"/> that is a hard reference to the one created by the service.
        /// </summary>
        /// <param name="created">Whether or not the wait handle was newly created.</param>
        public EventWaitHandle Create(out bool created)
        {
            // Manual reset keeps the handle signalled for every waiter until it is reset
            // explicitly; created is false when the named handle already existed.
            return new EventWaitHandle(false, EventResetMode.ManualReset, remotingServerConfiguration.WaitHandleName, out created);
        }

        /// <summary>
        /// Attempts to open a <see cref="EventWaitHandle"/> that is a hard reference to the one created by the service.
        /// </summary>
        public EventWaitHandle Open()
        {
            // This overload turns a failed open into an exception, unlike the internal overload
            // which returns null.
            EventWaitHandle eventWaitHandle = Open(remotingSettings.ServiceStartMaxRetryCount);
            if (eventWaitHandle == null)
            {
                throw new ZaldarenRemotingException("Unable to connect to service");
            }

            return eventWaitHandle;
        }

        /// <summary>
        /// Attempts to open a <see cref="EventWaitHandle"/> that is a hard reference to the one created by the service.
        /// </summary>
        /// <param name="maxRetryCount">Maximum number of retry attempts.</param>
        internal EventWaitHandle Open(int maxRetryCount)
        {
            // maxRetryCount 0 means one attempt with no sleep; a count of N means up to N+1
            // attempts and N sleeps.
            EventWaitHandle eventWaitHandle = null;
            var retry = 0;
            while (eventWaitHandle == null)
            {
                if (EventWaitHandle.TryOpenExisting(remotingServerConfiguration.WaitHandleName, out eventWaitHandle))
                {
                    break;
                }

                // The sleep is skipped after the last failed attempt, so giving up does not cost
                // an extra interval.
                if (++retry > maxRetryCount)
                {
                    break;
                }

                // This blocks the calling thread for the full interval on each failed attempt.
                Thread.Sleep(remotingSettings.ServiceStartRetryInterval);
            }

            return eventWaitHandle;
        }
    }
}
