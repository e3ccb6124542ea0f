/*
 * Italic toggle for text in the 360-degree media editor: executing sends the "italic" keyword
 * through the base class, and the check mark shows whether the selection's span style is italic.
 */
#nullable enable

using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;
public sealed class RibbonThreeSixtyDegreeMediaFontItalicCommand:RibbonThreeSixtyDegreeMediaFontFormatCommand{
    protected override string FormatCommand=>"italic";

    public override string ToolTipTitle=>Zaldaren.Design.Properties.Resources.RibbonFontItalicCommandToolTipTitle;

    internal RibbonThreeSixtyDegreeMediaFontItalicCommand(){
        Image=StockResources.GetSharedImage(StockImages.FormatItalic16);
    }
    protected override void OnUpdate(){
        base.OnUpdate();
        // Unchecked when there is no editor or no span style.
        Checked = Editor?.Selection.SpanStyle?.FontIsItalic ?? false;
    }
}
