/*
 * Ribbon entry for scene groups. It starts hidden. OnUpdate makes it enabled and visible together
 * only when a project is open, the view is Project and a current scene exists.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class SceneGroupCommand : BaseCommand
{
    internal SceneGroupCommand()
    {
        Shortcut = Shortcut.None;
        Image = null;
        // Changes of view, project or scene are the events this entry is registered for.
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSceneChanged;
        Visible = false;
    }

    #region Command Members

    public override string Text
    {
        get { return Resources.SceneGroupCommandText; }
    }

    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        // Visible always tracks Enabled, so the entry is never shown greyed out.
        Enabled = HasProject && View == Views.Project && ProjectProvider.CurrentScene != null;
        Visible = Enabled;
    }
    #endregion
}
