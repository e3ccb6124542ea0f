/*
 * Command that shows the edit-reference text with the shared Edit24 stock image and no tooltip
 * title. It starts enabled, and every update keeps it visible and enabled.
 */
namespace ElbeLia.Commands
{
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources.Properties;

    #region Namespaces

    using System.Drawing;
    using Zaldaren.Resources;
    using Zaldaren.Windows.Forms;

    #endregion

    public sealed class EditReferenceCommand : BaseCommand
    {
        #region Constructor

        internal EditReferenceCommand()
        {
            Image = Zaldaren.Resources.StockResources.GetSharedImage(StockImages.Edit24);
            Enabled = true;
        }

        #endregion

        #region Properties

        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.EditAndReferenceDotDotDot;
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
