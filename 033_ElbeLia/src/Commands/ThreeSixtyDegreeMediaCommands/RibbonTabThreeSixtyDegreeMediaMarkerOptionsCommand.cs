namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using global::Zaldaren.Design.Commands;
using global::Zaldaren.Design.Commands.Ribbon;
using global::Zaldaren.Design.ThreeSixtyDegreeMedia;
using global::Zaldaren.Windows.Forms.Commands;
using ElbeLia.Forms;

/// <summary>
/// The contextual marker options tab of the 360° editor, shown while a marker is selected; the
/// editor selects it when a marker gets selected.
/// </summary>
public sealed class RibbonTabThreeSixtyDegreeMediaMarkerOptionsCommand : RibbonTabBaseCommand, ISecondaryEditingContextCommand
{
    internal RibbonTabThreeSixtyDegreeMediaMarkerOptionsCommand()
    {
        Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.ViewChanged;
    }

    public override string Text => Properties.Resources.MarkerOptions;

    public bool TabIsContextual => true;

    public int Index => 1001;

    protected override void OnUpdate()
    {
        var shouldBeVisible = CommandConditions.IsInThreeSixtyDegreeEditor && CommandConditions.IsMarkerSelected;
        if (shouldBeVisible != Visible)
        {
            Visible = shouldBeVisible;

            if (MainForm is exMainForm mf)
                mf.NotifyTabVisibilityChanged(true);
        }
    }
}
