/*
 * Describes a banner label whose action button, learn-more button, snooze menu and background
 * brush may each be null.
 */
using System.Windows.Media;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IMarquee : Design.ViewModel.ILabel
{
    IButton? Button { get; }

    IButton? LearnMoreButton { get; }

    Design.ViewModel.IMenuItems? SnoozeUpdatesMenuItems { get; }

    Brush? Background { get; }
}
