/*
 * Renders a non-editable placeholder labelled as unassigned, taking its text, back and border
 * colours, selected and unselected, from the unassigned entries of the list styles.
 */
using FontStyle = ElbeLia.Triggers.Internal.ViewModel.FontStyle;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class UnassignedTextBlock : Block
{
    public override string DisplayText => Zaldaren.Design.Properties.Resources.Unassigned;
    public override System.Drawing.Color Color => TriggersListStyles.UnassignedColor;
    public override System.Drawing.Color ColorSelected => TriggersListStyles.SelectedUnassignedColor;
    public override System.Drawing.Color BackColor => TriggersListStyles.UnassignedBackColor;
    public override System.Drawing.Color BackSelectedColor => TriggersListStyles.SelectedUnassignedBackColor;
    public override System.Drawing.Color BorderColor => TriggersListStyles.UnassignedBorderColor;
    public override System.Drawing.Color BorderSelectedColor => TriggersListStyles.SelectedUnassignedBorderColor;
    /// <summary>
    /// Set once at construction and defaults to Normal.
    /// </summary>
    public FontStyle FontStyle { get; }

    public UnassignedTextBlock(FontStyle fontStyle = FontStyle.Normal) =>
        FontStyle = fontStyle;
}
