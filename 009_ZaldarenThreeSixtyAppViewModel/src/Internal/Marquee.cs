/*
 * Base for the page's banner strips. It adds optional buttons, a snooze menu and a background
 * brush that subclasses may override to the label from its base class.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using System.Windows.Media;
    using Zaldaren.Wpf;
    using Design.ViewModel;

    internal abstract class Marquee : LabelBase, IMarquee
    {
        public IButton Button { get; protected set; }
        public IButton LearnMoreButton { get; protected set; }

        private IMenuItems snoozeUpdatesMenuItems;

        public IMenuItems SnoozeUpdatesMenuItems
        {
            get => snoozeUpdatesMenuItems;
            protected set
            {
                // Assigning the same menu instance again raises no notification, so bindings
                // refresh only when the menu really changes.
                if (snoozeUpdatesMenuItems == value) return;
                snoozeUpdatesMenuItems = value;
                NotifyPropertyChanged();
            }
        }

        public virtual Brush Background => Zaldaren.Wpf.Colors.PictonBlue;
    }
}
