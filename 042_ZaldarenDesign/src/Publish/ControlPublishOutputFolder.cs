using Zaldaren.Windows.Forms.Publishing;
using System;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Reads/writes the current <see cref="IPublishTargetBase.Folder"/> property through a
/// delegate that resolves the target instance at access time.
/// </summary>
internal sealed class ControlPublishOutputFolder : IPublishOutputFolder
{
    private readonly Func<IPublishTargetBase?> ui;

    public ControlPublishOutputFolder(Func<IPublishTargetBase?> ui) => this.ui = ui;

    public string Folder
    {
        // A null target here throws. Unlike the progress sink, nothing here checks for a missing
        // target.
        get => this.ui().Folder;
        set => this.ui().Folder = value;
    }
}
