namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using global::Zaldaren.Design.Commands;
using global::Zaldaren.Player;

/// <summary>
/// Previews the 360° interaction being edited on its own (Shift+F12 in the 360° editor): the
/// image shape is the preview's content and its first slide.
/// </summary>
public sealed class RibbonPreviewThreeSixtyDegreeMediaInteractionCommand : QuickPreviewCommand
{
    private static global::Zaldaren.Design.Shapes.IThreeSixtyDegreeImageShape Image360 => SlideView?.ThreeSixtyDegreeMediaEditor?.Image;

    public override string Text => global::Zaldaren.Design.Properties.Resources.ThreeSixtyDegreeMediaPreviewNewLine;

    public override string ToolTipTitle => Properties.Resources.PreviewInteractionTooltip;

    protected override string StartingID => Image360?.UniqueKey ?? base.StartingID;

    protected override IPlayerContentProvider ContentProvider => Image360 as IPlayerContentProvider ?? base.ContentProvider;
}
