/*
 * Holds a heading with its read-only list of recent file paths, and exposes
 * MainFormBase.CurrentView through the IMainForm interface.
 */
using System.Collections.Generic;

namespace Zaldaren.Windows.Forms.Forms;

public sealed class RecentFileGroup
{
    public RecentFileGroup(string heading, IReadOnlyList<string> files)
    {
        Heading = heading;
        Files = files;
    }

    public string Heading { get; }
    public IReadOnlyList<string> Files { get; }
}

internal sealed class MainFormWrapper : IMainForm
{
    public int CurrentView => MainFormBase.CurrentView;
}
