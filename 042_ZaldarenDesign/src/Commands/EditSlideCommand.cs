using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Command that opens a slide for editing.
    /// </summary>
    public sealed class EditSlideCommand : BaseCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditSlideCommand"/> class.
        /// </summary>
        internal EditSlideCommand()
        {
            Shortcut = Shortcut.None;
        }

        /// <summary>
        /// Gets the menu text.
        /// </summary>
        /// <value>The menu text.</value>
        public override string Text => Zaldaren.Design.Properties.Resources.EditSlideCommandText;

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <value>The tool tip title.</value>
        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.EditSlideCommandToolTipTitle;

        protected override void OnExecute(params object[] values)
        {
            // An ISlide given as the first argument becomes the current slide; without one the
            // current slide is kept.
            if (!CommandBase.IsNullOrEmpty(values))
            {
                if (values[0] is ISlide )
                ProjectProvider.CurrentSlide = values[0] as ISlide;
            }

            // Always switches to the edit view, even when no slide was passed.
            View = AppView.Edit;

        }

        protected override void OnUpdate()
        {
            // Always available; the command keeps no state that could rule it out.
            Enabled = true;
            Visible = true;
        }
    }
}
