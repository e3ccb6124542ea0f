/*
 * Toggles superscript on the current formatting. The context value and the inline text selection
 * are both set inside one undo group. OnUpdate shows the state as Checked and disables the command
 * where superscript is unsupported.
 */
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonFontSuperscriptCommand : RibbonFontBaseCommand
{
    protected internal RibbonFontSuperscriptCommand()
    {
        // Ctrl plus Shift plus the OEM minus key, cast from Keys to Shortcut.
        Shortcut = (Shortcut)( Keys.Control | Keys.Shift | Keys.OemMinus );
        Image = StockResources.GetSharedImage( StockImages.FormatTextSuperscript );
        QuickAccessKey = "7";
    }

    public override string ToolTipTitle
    {
        get { return Properties.Resources.RibbonFontSuperscriptCommandToolTipTitle; }
    }

    protected override void OnExecute( params object[] values )
    {
        // A null Superscript reads as false, so executing in that state sets superscript on.
        bool superScript = !( FormatterContext.Superscript ?? false );

        using( UndoManager.BeginUndoGrouping( Properties.Resources.RibbonFontSuperscriptCommandTransactionName, null ) )
        {
            FormatterContext.Superscript = superScript;

            CheckIfNeedInlineEdit( textEditor =>
            {
                textEditor.Selection.Font.Superscript = superScript;
            } );
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Checked = FormatterContext.Superscript ?? false;
        // ANDed with the base result, so this line can only turn the command off.
        Enabled = Enabled && FormatterContext.SupportsFontStyle( EditorFontStyle.Superscript );
    }
}
