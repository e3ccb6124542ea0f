/*
 * Turns shape and trigger events into streams of Unit that TriggerList merges to decide when to
 * rebuild. Each shape gives name, text and removal streams, and each trigger gives one
 * owner-change stream. FromEventPattern attaches its handler on subscription and detaches it on
 * dispose, so disposing the merged subscription unhooks every event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal static class TriggerObservableFactory
    {
        public static IEnumerable<IObservable<Unit>> WhenReferencedObjectChanges(IEnumerable<Shape> shapes)
        {
            // Null shapes are skipped, and each remaining shape contributes three observables.
            return shapes.Where(shape => shape != null).SelectMany(CreateShapeChangeObservables);
        }

        public static IObservable<Unit> CreateWhenOwnerChangedObservable(ITrigger trigger)
        {
            // The stream follows the legacy trigger's OwnerChanged event and discards the event
            // arguments.
            return Observable.FromEventPattern<OwnerChangeEventHandler, OwnerChangeEventArgs>(
                    handler => trigger.LegacyTrigger.OwnerChanged += handler,
                    handler => trigger.LegacyTrigger.OwnerChanged -= handler)
                .Select(pattern => Unit.Default);
        }

        private static IEnumerable<IObservable<Unit>> CreateShapeChangeObservables(Shape shape)
        {
            return new[]
            {
                Observable.FromEventPattern(handler => shape.NameChanged += handler, handler => shape.NameChanged -=handler).Select(pattern => Unit.Default),
                Observable.FromEventPattern(handler => shape.TextChanged += handler, handler => shape.TextChanged -=handler).Select(pattern => Unit.Default),
                Observable.FromEventPattern(handler => shape.Removed += handler, handler => shape.Removed -=handler).Select(pattern => Unit.Default),
            };
        }
    }
}
