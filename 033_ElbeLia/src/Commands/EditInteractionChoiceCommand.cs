/*
 * Command labelled with the edit-choice text and no tooltip title, created with ShowF1 turned off.
 * OnUpdate keeps it enabled and visible at all times.
 */
namespace ElbeLia.Commands
{
    #region Namespaces

    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources.Properties;
    using Zaldaren.Windows.Forms;

    #endregion

    public sealed class EditInteractionChoiceCommand : BaseCommand
    {
        #region Constructor

        internal EditInteractionChoiceCommand()
        {
            ShowF1 = false;
        }

        #endregion

        #region Properties

        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.EditChoice;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnExecute(params object[] values)
        {
            if (Project != null && ProjectProvider.CurrentSlide != null && ProjectProvider.CurrentSlideBase.SelectedShapes.Count > 0)
            {
                if (!IsNullOrEmpty(values))
                {
                    var shape = values[0];

                    return;
                }
                else if (ProjectProvider.CurrentSlideBase.SelectedShapes.Count > 0)
                {
                    var shape = ProjectProvider.CurrentSlideBase.SelectedShapes[0];
                }
            }
        }

        /// <summary>
        /// Enabled and visible are set on every update, whatever the current selection holds.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }

        #endregion
    }
}
