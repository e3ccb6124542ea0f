/*
 * Side panel entry for the slide film strip, always visible and enabled only while a project file
 * is open.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources.Properties;

namespace ElbeLia.Commands;

public sealed class SidePanelFilmStripCommand : BaseCommand
{
    private SidePanelFilmStripCommand()
    {
        // Events is assigned rather than combined, so any flags set by the base are replaced and
        // only these two events refresh the entry.
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.Slides; }
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = ProjectFile.Current != null;
    }
}
