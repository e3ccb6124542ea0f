/*
 * Menu button that applies one snooze choice: a set duration snoozes for that long, and a null
 * duration hides updates until the next update.
 */
using System;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class SnoozeUpdatesButton : ButtonBase, ISnoozeUpdatesButton
    {
        private readonly TimeSpan? snoozeDuration;
        private readonly global::Zaldaren.ThreeSixty.Common.Deployment.ISnoozeProductUpdates snoozeProductUpdates;

        public SnoozeUpdatesButton(
            TimeSpan? snoozeDuration,
            IDispatcher dispatcher,
            global::Zaldaren.ThreeSixty.Common.Deployment.ISnoozeProductUpdates snoozeProductUpdates) : base(dispatcher)
        {
            this.snoozeDuration = snoozeDuration;
            this.snoozeProductUpdates = snoozeProductUpdates;
        }

        public override void Execute(object parameter)
        {
            // Null is the signal for the until-next-update choice, which the snooze menu items
            // create by passing null to the factory.
            if (snoozeDuration != null)
            {
                snoozeProductUpdates.Snooze(snoozeDuration.Value);
            }
            else
            {
                snoozeProductUpdates.SnoozeUntilNextUpdate();
            }
        }
    }
}
