/*
 * Checks the product's version status right away and then every twelve hours, turns the reply into
 * an obsolescence status, and signs the user out once that status is obsolete. The pipeline is
 * wrapped in Replay(1) and connected in the constructor. Checks therefore run whether or not
 * anyone subscribes, and each new subscriber at once receives the latest status. A failed check is
 * logged and yields the last good status, or not-obsolete if none exists yet. Dispose ends the
 * connection and so stops the timer.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Common;
using Zaldaren.ThreeSixty.Model;
using Serilog;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class DesktopAppObsolescenceObservable : IObservable<IDesktopAppObsolescenceStatus>, IDisposable
    {
        private static readonly TimeSpan CheckInterval = TimeSpan.FromHours(12);

        private readonly IConnectableObservable<IDesktopAppObsolescenceStatus> timer;

        private readonly IDisposable connection;

        private IDesktopAppObsolescenceStatus lastStatus;

        public DesktopAppObsolescenceObservable(
            IProductLibrary productLibrary,
            ISerializer serializer,
            IApplicationState applicationState,
            IEnterpriseOverrides enterpriseOverrides,
            ILogger logger)
        {
            timer = Observable.Timer(TimeSpan.Zero, DesktopAppObsolescenceObservable.CheckInterval)
                .SelectMany(_ => Observable.FromAsync(async () =>
                {
                    try
                    {
                        // With the enterprise minimum-version override on, no request is made and
                        // the status is always not-obsolete.
                        var status = enterpriseOverrides.IsMinimumVersionDisabled
                            ? DesktopAppObsolescenceStatus.NotObsolete
                            : new DesktopAppObsolescenceStatus(
                                serializer.Deserialize<VersionStatusResult>(
                                        await productLibrary.GetVersionStatusAsync().ConfigureAwait(false))
                                    .ObsoleteDate);

                        if (status.IsObsolete)
                        {
                            await applicationState.SignOutAsync(false, true, false).ConfigureAwait(false);
                        }

                        // Only a successful check updates the cached status, so a later failure
                        // falls back to it.
                        lastStatus = status;
                        return status;
                    }
                    catch (Exception e)
                    {
                        logger.Warning(e, "Error occurred during obsolescence status check");
                        return lastStatus ?? DesktopAppObsolescenceStatus.NotObsolete;
                    }
                })).Replay(1);

            connection = timer.Connect();
        }

        internal sealed class VersionStatusResult
        {
            public DateTimeOffset? ObsoleteDate { get; set; }
        }

        public void Dispose()
        {
            connection?.Dispose();
        }

        public IDisposable Subscribe(IObserver<IDesktopAppObsolescenceStatus> observer)
        {
            return timer.Subscribe(observer);
        }
    }
}
