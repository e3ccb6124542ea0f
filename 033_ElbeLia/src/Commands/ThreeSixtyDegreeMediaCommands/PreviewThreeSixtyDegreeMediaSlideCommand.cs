namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using global::Zaldaren.Design.Commands;

/// <summary>
/// Previews the slide that holds the 360° image being edited (Ctrl+F12 in the 360° editor).
/// </summary>
public sealed class PreviewThreeSixtyDegreeMediaSlideCommand : QuickPreviewCommand
{
    public override string Text => global::ElbeLia.Shared.Properties.Resources.PreviewSlide;

    public override string ToolTipTitle => Properties.Resources.ThreeSixtyDegreeMediaPreviewSlideCommandToolTip;
}
