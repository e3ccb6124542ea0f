/*
 * Creates and opens the named system events through which the installer service and its clients
 * coordinate. One event marks that a first service instance exists; the other is signaled once the
 * service has initialized. Their names depend on whether the service is bundled with the 360 app
 * or, for Storyline, on the subscription channel. Create makes an event that every account can
 * wait on, CheckFirstInstanceExists probes once without waiting, and Open retries for about ten
 * seconds before throwing.
 */
namespace Zaldaren.ThreeSixty.Model.InstallerService
{
    using System;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading;
    using Zaldaren.Configuration.Subscriptions;
    using Zaldaren.Doubles.Threading;

    public sealed class InstallerServiceWaitHandleFactory : IInstallerServiceWaitHandleFactory
    {
        /// <summary>
        /// Open tries once and then up to 40 more times, 250 ms apart, so a missing event gets
        /// about ten seconds to appear.
        /// </summary>
        private static readonly TimeSpan RetryInterval = TimeSpan.FromMilliseconds(250);
        private const int MaxRetryCount = 40;

        private readonly string singleInstanceName;
        private readonly string initializeName;

        public InstallerServiceWaitHandleFactory(
            IInstallerServiceConfiguration installerServiceConfiguration,
            ISubscriptionChannelInformation subscriptionChannelInformation)
        {
            // The Global prefix lets processes in other sessions see the same events. Matching on
            // the channel id ignores case, and an unlisted Storyline channel id makes the
            // constructor throw NotSupportedException.
            this.singleInstanceName = installerServiceConfiguration.IsBundledWithThreeSixtyApp
                // 360 Installer
                ? "Global\\A77920935B9D47F2B2325FF899B6CE37"
                // Storyline Installer
                : subscriptionChannelInformation.RawChannelId.ToLowerInvariant() switch
                {
                    "local" => "Global\\47D695CDB4F549CD845E28322382B1DF",
                    "canary" => "Global\\1A1F294C4EC946D9AB0579F5E3D94BDE",
                    "dev" => "Global\\3A1ED81C83B1465798314E063493993F",
                    "beta" => "Global\\8A631901C3644EE08F2BC09561A4935B",
                    "stable" => "Global\\34F51474C8534433BD6B5C2F0E1B1624",
                    _ => throw new NotSupportedException()
                };

            this.initializeName = installerServiceConfiguration.IsBundledWithThreeSixtyApp
                ? "Global\\4645339EDBE0474D82154C61EDEFBB12"
                : subscriptionChannelInformation.RawChannelId.ToLowerInvariant() switch
                {
                    "local" => "Global\\8853DA5E9D5A4BF78EDCB1B64884AA13",
                    "canary" => "Global\\B7EFBA7CFD154EACA63B3073230FB561",
                    "dev" => "Global\\EEB7E06E7CCD4EFF87FA57EA63E41B69",
                    "beta" => "Global\\8BC5294819A841B98CED036994B39F06",
                    "stable" => "Global\\70B9F68B543943CC955492CF97F971D4",
                    _ => throw new NotSupportedException()
                };
        }

        public IWaitHandle CreateFirstInstance(out bool created)
        {
            return Create(singleInstanceName, out created);
        }

        public bool CheckFirstInstanceExists()
        {
            // Zero retries means exactly one attempt. The handle is released at once because only
            // its existence matters, and a null result is fine with using.
            using var singleInstanceEvent = Open(singleInstanceName, 0);
            return singleInstanceEvent != null;
        }

        public IWaitHandle Create(out bool created)
        {
            return Create(initializeName, out created);
        }

        private static EventWaitHandleWrapper Create(string eventName, out bool created)
        {
            var security = new EventWaitHandleSecurity();
            // Grants every account only Synchronize, which is enough to open and wait on the event
            // but not to signal it.
            security.AddAccessRule(new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), EventWaitHandleRights.Synchronize, AccessControlType.Allow));

            try
            {
                // Starts unsignaled and manual-reset, so once the service sets it every waiter
                // sees it. created is false when the event already existed. An access failure
                // returns null with created false.
                var handle = new EventWaitHandle(false, EventResetMode.ManualReset, eventName, out created, security);
                return new EventWaitHandleWrapper(handle);
            }
            catch (UnauthorizedAccessException)
            {
                created = false;
                return null;
            }
        }

        public IWaitHandle Open()
        {
            return Open(initializeName, MaxRetryCount) is { } eventWaitHandle
                ? new EventWaitHandleWrapper(eventWaitHandle)
                : throw new WaitHandleCannotBeOpenedException();
        }

        private static EventWaitHandle Open(string eventName, int maxRetryCount)
        {
            EventWaitHandle result = null;

            var retry = 0;
            while (result == null)
            {
                // Asks only for Synchronize, matching the right granted at creation, which is all
                // that waiting needs.
                if (EventWaitHandle.TryOpenExisting(eventName, EventWaitHandleRights.Synchronize, out var instance))
                {
                    result = instance;
                    break;
                }

                if (++retry > maxRetryCount)
                {
                    break;
                }

                Thread.Sleep(RetryInterval);
            }

            return result;
        }
    }
}
