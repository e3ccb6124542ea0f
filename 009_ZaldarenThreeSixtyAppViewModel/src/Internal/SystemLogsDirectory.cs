using Zaldaren.Diagnostics;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The logs that the 360 programs running for the whole machine write (the installer service's):
/// the machine's log folder.
/// </summary>
internal sealed class SystemLogsDirectory
{
    public string Path => new LogsDirectory().MachinePath;
}
