/*
 * Toggles subscript on the current formatting. The context value and the inline text selection are
 * both set inside one undo group. OnUpdate shows the state as Checked and disables the command
 * where subscript is unsupported.
 */
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonFontSubscriptCommand : RibbonFontBaseCommand
{
    protected internal RibbonFontSubscriptCommand()
    {
        // Ctrl plus the OEM plus key, cast from Keys to Shortcut.
        Shortcut = (Shortcut)( Keys.Control | Keys.Oemplus );
        Image = StockResources.GetSharedImage( StockImages.FormatTextSubscript );
        QuickAccessKey = "6";
    }

    public override string ToolTipTitle
    {
        get { return Properties.Resources.RibbonFontSubscriptCommandToolTipTitle; }
    }

    protected override void OnExecute( params object[] values )
    {
        // A null Subscript reads as false, so executing in that state sets subscript on.
        bool subScript = !( FormatterContext.Subscript ?? false );

        using( UndoManager.BeginUndoGrouping( Properties.Resources.RibbonFontSubscriptCommandTransactionName, null ) )
        {
            FormatterContext.Subscript = subScript;

            CheckIfNeedInlineEdit( textEditor =>
            {
                textEditor.Selection.Font.Subscript = subScript;
            } );
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Checked = FormatterContext.Subscript ?? false;
        // ANDed with the base result, so this line can only turn the command off.
        Enabled = Enabled && FormatterContext.SupportsFontStyle( EditorFontStyle.Subscript );
    }
}
