/*
 * Ribbon command bound to Ctrl+N whose OnExecute does nothing itself. It only keeps its enabled
 * state, which is re-evaluated when the view changes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class NewCommand : BaseCommand
{
    #region Constructors

    internal NewCommand()
    {
        Shortcut = Shortcut.CtrlN;

        Events = ProjectEvent.ViewChanged;

        Image = StockResources.GetSharedImage(StockImages.NewDocumentImage);
    }

    #endregion

    #region Operation Members

    public override string Text => Resources.NewCommandText;

    public override string ToolTipTitle => Resources.NewCommandToolTipTitle;

    #endregion

    #region OnExecute

    protected override void OnExecute(params object[] values)
    {
        // Empty On Purpose
    }

    protected override void OnUpdate()
    {
        // The command is disabled in the Preview and CreateProjectFile views and while a project
        // file is loading. In any other view with no load in progress, it is enabled.
        Enabled = View != AppView.Preview &&
                  View != AppView.CreateProjectFile &&
                  !ProjectFileBase<IProject>.Loading;

        Visible = true;
    }

    #endregion
}
