/*
 * Builds the snooze menu with three entries in this order: remind tomorrow (one day), remind in a
 * week (seven days), and hide until the next update. Each entry is backed by a button made by the
 * injected factory.
 */
using System;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.ViewModel;
using static Zaldaren.ThreeSixty.Design.ViewModel.DelegateFactories;
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class SnoozeUpdatesMenuItems : MenuItems, ISnoozeUpdatesMenuItems
    {
        public SnoozeUpdatesMenuItems(
            Design.ViewModel.DelegateFactories.SnoozeUpdatesButton snoozeUpdatesButtonFactory,
            IDispatcher dispatcher) : base(dispatcher)
        {
            ItemsCollection.Add(new MenuCommand(
                Properties.Resources.RemindMeTomorrow,
                snoozeUpdatesButtonFactory(TimeSpan.FromDays(1))));

            ItemsCollection.Add(new MenuCommand(
                Properties.Resources.RemindMeInAWeek,
                snoozeUpdatesButtonFactory(TimeSpan.FromDays(7))));

            // Passing null selects the button's until-next-update behaviour.
            ItemsCollection.Add(new MenuCommand(
                Properties.Resources.HideUntilNextUpdate,
                snoozeUpdatesButtonFactory(null)));
        }
    }
}
