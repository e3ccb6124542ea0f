/*
 * Command carrying the generic align label, a tooltip title from the shared Zaldaren.Resources
 * assembly, and the left-align stock image, with no shortcut. Its OnExecute makes no changes, and
 * OnUpdate keeps it visible and enabled on every update, so its shown effect is limited to what it
 * displays.
 */
using Zaldaren.Resources;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

public class AlignCommand : BaseCommand
{
    #region Construction

    internal AlignCommand()
    {
        Shortcut = Shortcut.None;

        Image = StockResources.GetSharedImage(StockImages.AlignLeft);
    }

    #endregion

    #region Properties

    public override string Text
    {
        get { return Properties.Resources.AlignCommandText; }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Zaldaren.Resources.Properties.Resources.AlignToolTip;
        }
    }

    #endregion

    #region Methods

    protected override void OnExecute(params object?[]? values)
    {
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }

    #endregion
}
