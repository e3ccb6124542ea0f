using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Opens the page about the desktop app's end of support; shown only while the app is obsolete.
/// </summary>
internal interface IDesktopAppObsoleteLearnMoreButton : ISettableVisibilityButton, IDisposable
{
}
