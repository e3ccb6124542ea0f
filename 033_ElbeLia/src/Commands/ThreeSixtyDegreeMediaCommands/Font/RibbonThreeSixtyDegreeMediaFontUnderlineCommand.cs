/*
 * Underline toggle for text in the 360-degree media editor: executing sends the "underline"
 * keyword through the base class, and the check mark shows whether the selection's span style is
 * underlined.
 */
#nullable enable

using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;

public sealed class RibbonThreeSixtyDegreeMediaFontUnderlineCommand:RibbonThreeSixtyDegreeMediaFontFormatCommand{
    protected override string FormatCommand=>"underline";

    public override string ToolTipTitle=>Zaldaren.Design.Properties.Resources.RibbonFontUnderlineCommandToolTipTitle;

    internal RibbonThreeSixtyDegreeMediaFontUnderlineCommand(){
        Image=StockResources.GetSharedImage(StockImages.FormatUnderline16);
    }
    protected override void OnUpdate(){
        base.OnUpdate();
        // Unchecked when there is no editor or no span style.
        Checked = Editor?.Selection.SpanStyle?.FontIsUnderline ?? false;
    }
}
