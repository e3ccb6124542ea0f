/*
 * Menu command that shows the copy-reference text with no image and no tooltip title, and stays
 * visible and enabled on every update.
 */
namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources.Properties;

    #region Namespaces

    using System.Drawing;
    using Zaldaren.Windows.Forms;

    #endregion

    public sealed class CopyReferenceCommand : BaseCommand
    {
        #region Constructor

        /// <summary>
        /// Starts enabled with no image, before the first update has run.
        /// </summary>
        internal CopyReferenceCommand()
        {
            Image = null;
            Enabled = true;
        }

        #endregion

        #region Properties

        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.AndCopySpaceReference;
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

        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Enabled copies Visible right after it is set to true, so the command never disables
            // itself.
            Enabled = Visible;
        }

        #endregion
    }
}
