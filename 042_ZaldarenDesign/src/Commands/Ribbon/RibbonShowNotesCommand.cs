/*
 * Notes command with no execute action. It is visible in the outline, notes and slide views, and
 * is enabled when a slide view exists and holds a slide. View and current-slide changes are added
 * to the base events so both states are recomputed.
 */
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShowNotesCommand : BaseCommand
    {
        private RibbonShowNotesCommand()
        {
            Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
            Enabled = false;
            Visible = true;
            Checked = false;
            QuickAccessKey = "N";
        }

        public override string Text => Zaldaren.Design.Properties.Resources.Notes;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.NotesToolTipTitle;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Visible = View == ViewType.Outline || View == ViewType.NotesView || View == Views.Slide;
            Enabled = SlideView != null && SlideView.Slide != null;
        }
    }
}
