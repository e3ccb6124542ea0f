using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// A <see cref="ICommand"/> that opens the preview for the desktop target.
/// </summary>
[Command("71CE9565-0BA2-4D8C-8D80-2691A285B5CE")]
public class RibbonOpenPreviewDeviceDesktopCommand : QuickPreviewCommand
{
    /// <inheritdoc />
    protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.Desktop;
}

/// <summary>
/// A <see cref="ICommand"/> that opens the preview for the phone landscape target.
/// </summary>
[Command("EA4E51B2-33E1-49EE-9360-2EE1A5A54B1B")]
public class RibbonOpenPreviewDevicePhoneLandscapeCommand : QuickPreviewCommand
{
    /// <inheritdoc />
    protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.PhoneLandscape;
}

/// <summary>
/// A <see cref="ICommand"/> that opens the preview for the phone portrait target.
/// </summary>
[Command("1E96C8E0-1D7B-45E3-8973-2EE2EE39446D")]
public class RibbonOpenPreviewDevicePhonePortraitCommand : QuickPreviewCommand
{
    /// <inheritdoc />
    protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.PhonePortrait;
}

/// <summary>
/// A <see cref="ICommand"/> that opens the preview for the tablet landscape target.
/// </summary>
[CommandAttribute("8C1EE1CF-8377-4E49-93FF-D50D6EE88B05")]
public class RibbonOpenPreviewDeviceTabletLandscapeCommand : QuickPreviewCommand
{
    /// <inheritdoc />
    protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.TabletLandscape;
}

/// <summary>
/// A <see cref="ICommand"/> that opens the preview for the tablet portrait target.
/// </summary>
[Command("32529AB2-9FE6-4626-9723-52B2BEA36AD6")]
public class RibbonOpenPreviewDeviceTabletPortraitCommand : QuickPreviewCommand
{
    /// <inheritdoc />
    protected override ResponsivePreviewDevice Device => ResponsivePreviewDevice.TabletPortrait;
}
