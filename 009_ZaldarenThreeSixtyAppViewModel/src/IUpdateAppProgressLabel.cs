/*
 * Describes an app-update progress label that carries its own progress bar, a DPI-selected marquee
 * image and a header.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.Wpf.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IUpdateAppProgressLabel : ILabel
{
    Wpf.ViewModel.IProgressBar ProgressBar { get; }

    IMultiDpiImageSelector MarqueeImage { get; }

    IHeader Header { get; }
}
