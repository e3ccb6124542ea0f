/*
 * Toggles strikethrough on the current formatting. The context value and the inline text selection
 * are both changed inside one undo group, so a single undo reverts both. OnUpdate shows the state
 * as Checked.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonFontStrikeOutCommand : RibbonFontBaseCommand
{
    protected internal RibbonFontStrikeOutCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage( StockImages.FormatTextStrikethrough );
        QuickAccessKey = "5";
    }

    public override string ToolTipTitle
    {
        get { return Properties.Resources.RibbonFontStrikeOutCommandToolTipTitle; }
    }

    protected override void OnExecute( params object[] values )
    {
        // A null StrikeOut counts as false, so executing in that state turns strikethrough on.
        bool strikeOut = !( FormatterContext.StrikeOut ?? false );

        using( UndoManager.BeginUndoGrouping( Properties.Resources.RibbonFontStrikeOutCommandTransactionName, null ) )
        {
            FormatterContext.StrikeOut = strikeOut;

            // Passes the style and its new value as well as the selection callback.
            CheckIfNeedInlineEdit( FontStyle.Strikeout, strikeOut, textEditor =>
            {
                textEditor.Selection.Font.StrikeThrough = strikeOut;
            } );
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Checked = FormatterContext.StrikeOut ?? false;
        // ANDed with the base result, so this line can only disable the command, never enable it.
        Enabled = Enabled && FormatterContext.SupportsFontStyle( EditorFontStyle.Strikethrough );
    }
}
