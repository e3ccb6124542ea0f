using System;
using System.Reactive.Linq;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.ThreeSixty.Design.Deployment;

namespace Zaldaren.ThreeSixty.Design.Deployment.Internal
{
    /// <summary>
    /// Filters the event log feed down to uninstall events from Zaldaren products. Each matching
    /// entry is forwarded as the shared ProductUninstalledEventArgs.Empty, so subscribers learn
    /// only that some suite product was removed, not which one.
    /// </summary>
    internal sealed class ProductUninstallNotifier : IObservable<ProductUninstalledEventArgs>
    {
        private readonly Lazy<IObservable<ProductUninstalledEventArgs>> lazyProductUninstalled;
        private const int UninstallEventInstanceId = 1034; // Add/Remove Program event id.
        private const string ZaldarenUninstallEventMessagePattern = "Manufacturer: Zaldaren";
        
        public ProductUninstallNotifier(IObservable<IEventLogEntry> eventLogEntryWritten)
        {
            // The Where/Select pipeline is built lazily on the first Subscribe call. Every later
            // subscriber gets the same composed observable, and the source feed is only touched
            // once someone subscribes.
            lazyProductUninstalled = new Lazy<IObservable<ProductUninstalledEventArgs>>(() =>
            {
                return eventLogEntryWritten
                    .Where(IsZaldarenProductUninstallEvent)
                    .Select(_ => ProductUninstalledEventArgs.Empty);
            });
        }

        public IDisposable Subscribe(IObserver<ProductUninstalledEventArgs> observer)
        {
            return lazyProductUninstalled.Value.Subscribe(observer);
        }

        private static bool IsZaldarenProductUninstallEvent(IEventLogEntry eventLogEntry)
        {
            // Null entries are skipped before any member is read. The message check is ordinal and
            // case-sensitive, so the manufacturer text must match exactly.
            return eventLogEntry != null
                && eventLogEntry.InstanceId == UninstallEventInstanceId 
                && eventLogEntry.Message.Contains(ZaldarenUninstallEventMessagePattern, StringComparison.Ordinal);
        }
    }
}
