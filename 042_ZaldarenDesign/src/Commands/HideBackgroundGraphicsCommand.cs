/*
 * Toggle for hiding the current slide's background graphics. It updates on view, project and
 * current-slide changes. It is enabled only in slide view with a project, a stage, and a current
 * slide that has a layout. It shows as checked only when it is enabled and the slide's flag is
 * set. Changing the check writes the flag to the slide and repaints the stage.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class HideBackgroundGraphicsCommand : BaseCommand
{
    internal HideBackgroundGraphicsCommand()
    {
        ShowF1 = false;
        Shortcut = Shortcut.None;
        Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged |
                 ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Resources.HideBackgroundGraphicsCommandText;

    public override string ToolTipTitle => Resources.HideBackgroundGraphicsCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        ISlide? slide = ProjectProvider.CurrentSlide;
        Enabled = View is Views.Slide && HasProject && slide is not null &&
                  slide.Layout is not null && Stage is not null;

        Visible = true;
        Checked = Enabled && slide is not null && (slide?.HideBackgroundGraphics ?? false);
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        ISlide? slide = ProjectProvider.CurrentSlide;
        if (View is Views.Slide && slide is not null)
        {
            slide.HideBackgroundGraphics = Checked;
            Stage.Invalidate();
        }
    }
}
