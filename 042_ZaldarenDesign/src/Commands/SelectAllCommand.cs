/*
 * Select All on Ctrl+A, passed to the main form's SelectAll when a main form exists.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

[Command("SelectAll")]
public class SelectAllCommand : BaseCommand
{
    protected SelectAllCommand()
    {
        Shortcut = (Shortcut)(Keys.Control | Keys.A);
    }


    public override string Text
    {
        get
        {
            return Resources.SelectAllCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Resources.SelectAllCommandToolTipTitle;
        }
    }

    protected override void OnExecute(params object[] values)
    {
        MainForm?.SelectAll();
    }

    protected override void OnUpdate()
    {
        var slideBase = ProjectProvider.CurrentSlideBase;

        // The property patterns fail on null, so a missing slide base or Stage disables the
        // command. It is enabled only when the slide has at least one shape, a slide is being
        // edited and the stage is not in editing mode.
        Enabled = slideBase is {Shapes.Count: > 0} && EditingSlide && Stage is {Editing: false};
        Visible = true;
    }
}
