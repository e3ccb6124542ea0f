/*
 * Bold toggle for text in the 360-degree media editor: executing sends the "bold" keyword through
 * the base class, and the check mark shows whether the selection's span style is bold.
 */
#nullable enable

using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;
public sealed class RibbonThreeSixtyDegreeMediaFontBoldCommand:RibbonThreeSixtyDegreeMediaFontFormatCommand{
    protected override string FormatCommand=>"bold";

    public override string ToolTipTitle=>Zaldaren.Design.Properties.Resources.RibbonFontBoldCommandToolTipTitle;

    internal RibbonThreeSixtyDegreeMediaFontBoldCommand(){
        Image=StockResources.GetSharedImage(StockImages.FormatBold16);
    }
    protected override void OnUpdate(){
        base.OnUpdate();
        // Unchecked when there is no editor or no span style.
        Checked = Editor?.Selection.SpanStyle?.FontIsBold ?? false;
    }
}
