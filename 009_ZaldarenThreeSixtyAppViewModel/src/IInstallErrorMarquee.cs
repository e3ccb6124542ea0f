/*
 * Describes an install-error marquee that is also a label and carries dismiss and retry commands.
 */
using System.Windows.Input;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IInstallErrorMarquee : IMarquee, ILabel
{
    ICommand Dismiss { get; }

    ICommand Retry { get; }
}
