/*
 * Switches the designer to the story board view, optionally making a given scene current first.
 * The command is always enabled and visible.
 */
namespace ElbeLia.Commands
{
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Enums;
    using Zaldaren.Resources.Properties;
    using Zaldaren.Windows.Forms;
    using ElbeLia;

    public sealed class EditSceneCommand : BaseCommand
    {
        #region Constructor

        internal EditSceneCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
        }

        #endregion

        #region Properties

        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.EditScene;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return ElbeLia.Properties.Resources.EditScene;
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnExecute(params object[] values)
        {
            if (!IsNullOrEmpty(values))
            {
                // Only an IScene first value changes ProgramState.CurrentScene. Any other value,
                // or no value at all, leaves the current scene as it is, and the view still
                // switches to StoryBoard.
                if (values[0] is IScene)
                    ProgramState.CurrentScene = values[0] as IScene;
            }

            View = Zaldaren.Design.UI.ViewType.StoryBoard;
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }

        #endregion
    }
}
