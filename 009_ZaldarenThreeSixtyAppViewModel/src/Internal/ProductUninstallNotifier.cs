/*
 * Turns a stream of event log entries into uninstall notifications. The filtered Rx query is built
 * once in the constructor, and each Subscribe call attaches its observer to that query. Every
 * matching entry maps to the shared Empty argument, so no product detail is passed on.
 */
using Zaldaren.Doubles.Diagnostics;
using System;
using System.Reactive.Linq;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Raises an event when a product uninstall event is detected in the event log
    /// </summary>
    internal sealed class ProductUninstallNotifier : IObservable<ProductUninstalledEventArgs>
    {
        private const int UninstallEventInstanceId = 1034;
        private const string ZaldarenUninstallEventMessagePattern = @"Manufacturer: Zaldaren";

        private readonly IObservable<ProductUninstalledEventArgs> productUninstalled;

        public ProductUninstallNotifier(IObservable<IEventLogEntry> eventLogEntryWritten)
        {
            productUninstalled = eventLogEntryWritten
                .Where(IsZaldarenProductUninstallEvent)
                .Select(eventLogEntry => ProductUninstalledEventArgs.Empty);
        }

        public IDisposable Subscribe(IObserver<ProductUninstalledEventArgs> observer)
        {
            return productUninstalled.Subscribe(observer);
        }

        private static bool IsZaldarenProductUninstallEvent(IEventLogEntry eventLogEntry)
        {
            // Null entries are skipped before any field is read, and the ordinal match is
            // case-sensitive.
            return eventLogEntry != null && eventLogEntry.InstanceId == UninstallEventInstanceId && 
                eventLogEntry.Message.Contains(ZaldarenUninstallEventMessagePattern, StringComparison.Ordinal);
        }
    }
}
