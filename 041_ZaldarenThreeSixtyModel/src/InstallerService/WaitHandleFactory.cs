/*
 * Makes or opens one named manual-reset event, under a fixed Global name, and hands it out wrapped
 * as IWaitHandle. One process calls Create to make the event; another calls Open, which polls
 * until the event exists and throws if it never appears. Create must therefore run before Open's
 * retries run out.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Zaldaren.Doubles.Threading;

namespace Zaldaren.ThreeSixty.Model.InstallerService;

internal sealed class WaitHandleFactory : IWaitHandleFactory
{
    private const string Name = @"Global\4645339EDBE0474D82154C61EDEFBB12";
    private const int MaxRetryCount = 40;
    private static readonly TimeSpan RetryInterval = TimeSpan.FromMilliseconds(250);

    public IWaitHandle Create(out bool created)
    {
        var security = new EventWaitHandleSecurity();
        // Everyone gets only the Synchronize right. That is enough for Open, which asks for just
        // that right, to wait on the event.
        security.AddAccessRule(new EventWaitHandleAccessRule(
            new SecurityIdentifier(WellKnownSidType.WorldSid, null),
            EventWaitHandleRights.Synchronize,
            AccessControlType.Allow));
        var waitHandle = EventWaitHandleAcl.Create(false, EventResetMode.ManualReset, Name, out created, security);
        return new EventWaitHandleWrapper(waitHandle);
    }

    public IWaitHandle Open()
    {
        var waitHandle = Open(MaxRetryCount);
        if (waitHandle == null)
        {
            throw new WaitHandleCannotBeOpenedException();
        }

        return new EventWaitHandleWrapper(waitHandle);
    }

    private static EventWaitHandle? Open(int maxRetryCount)
    {
        EventWaitHandle? waitHandle = null;
        var retryCount = 0;

        // Tries at most maxRetryCount + 1 times. With 40, the 41st failure breaks before sleeping,
        // so 40 sleeps of 250 ms cap the wait near 10 seconds.
        while (waitHandle is null)
        {
            if (EventWaitHandleAcl.TryOpenExisting(Name, EventWaitHandleRights.Synchronize, out waitHandle))
            {
                break;
            }

            retryCount++;
            if (retryCount > maxRetryCount)
            {
                break;
            }

            Thread.Sleep(RetryInterval);
        }

        return waitHandle;
    }
}
