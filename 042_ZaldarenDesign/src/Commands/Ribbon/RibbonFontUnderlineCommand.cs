/*
 * Toggles underline on the current formatting. The context value and the inline text selection
 * both change inside one undo group. OnUpdate shows the state as Checked and disables the command
 * where underline is unsupported.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonFontUnderlineCommand : RibbonFontBaseCommand
{
    protected RibbonFontUnderlineCommand()
    {
        Shortcut = Shortcut.CtrlU;
        Image = StockResources.GetSharedImage( StockImages.FormatTextUnderline );
        QuickAccessKey = "3";
    }

    public override string ToolTipTitle
    {
        get { return Properties.Resources.RibbonFontUnderlineCommandToolTipTitle; }
    }

    protected override void OnExecute( params object[] values )
    {
        // A null Underline counts as false, so executing in that state turns underline on.
        bool underline = !( FormatterContext.Underline ?? false );

        using( UndoManager.BeginUndoGrouping( Properties.Resources.RibbonFontUnderlineCommandTransactionName, null ) )
        {
            FormatterContext.Underline = underline;

            // Passes FontStyle.Underline and the new value along with the selection callback.
            CheckIfNeedInlineEdit( FontStyle.Underline, underline, textEditor =>
            {
                textEditor.Selection.Font.Underline = underline;
            } );
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Checked = FormatterContext.Underline ?? false;
        // ANDed with the base result, so this line can only disable the command.
        Enabled = Enabled && FormatterContext.SupportsFontStyle( EditorFontStyle.Underline );
    }
}
