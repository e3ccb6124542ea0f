using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShowErrorsCommand : BaseCommand
    {
        private RibbonShowErrorsCommand()
        {
            // View and slide changes are added to the inherited events so that OnUpdate runs again
            // when either one changes.
            Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
            // Starts disabled; OnUpdate sets the real state.
            Enabled = false;
            Visible = true;
            Checked = false;
            QuickAccessKey = "E";
        }

        public override string Text => Properties.Resources.ErrorList;

        public override string ToolTipTitle => Properties.Resources.ErrorListToolTipTitle;

        /// <summary>
        /// When Overridden in a derived class, derived classes should implement all logic associated with execution of the command.
        /// </summary>
        /// <param name="values">Values associated with the operation of the command.</param>
        protected override void OnExecute(params object[] values)
        {
            // Nothing to do really....
        }

        /// <summary>
        /// When Overridden in a derived class, derived classes should implement all logic associated with Updating the state of the command
        /// </summary>
        protected override void OnUpdate()
        {
            // Shown only in the Audio, Quiz and Resources views.
            Visible = View == ViewType.Audio ||
                      View == ViewType.Quiz ||
                      View == ViewType.Resources;

            // Needs a slide view that currently has a slide; a null SlideView also disables the
            // command.
            Enabled = SlideView?.Slide != null;
        }
    }
}
