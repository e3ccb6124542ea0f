/*
 * Switches the shared BaseCommand.View to slide view and reports whether that view is already
 * active.
 */
using Zaldaren.Windows.Forms;
using static Zaldaren.Design.ProjectFile;
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands
{
    public sealed class ViewSlideCommand : BaseCommand
    {
        internal ViewSlideCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = null;
            // The Events mask names view, current-project and current-slide changes. The command
            // starts hidden and disabled until OnUpdate runs.
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
            Visible = false;
            Enabled = false;
        }

        public override string Text
        {
            get { return Design.Properties.Resources.ViewSlideCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.ViewSlideCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            if (HasProject)
            {
                BaseCommand.View = Views.Slide;
            }
        }

        protected override void OnUpdate()
        {
            // It is enabled only with a project and a current slide, and visible while editing a
            // project or a slide. Checked follows the shared view, so it stays correct even when
            // the view is changed elsewhere.
            Enabled = HasProject && ProjectProvider.CurrentSlide != null;
            Visible = EditingProject || EditingSlide;
            Checked = BaseCommand.View == Views.Slide;
        }
    }
}
