/*
 * A context popup with a "corner radius" heading above a rounded-corners options container. The
 * popup creates and owns the container. Before each showing, the container refreshes its options.
 * A double-click inside the popup does not close it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon.Popups.RoundedCorners;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    [ToolboxItem(false)]
    internal class RibbonRoundedCornersOptionsPopup : Zaldaren.Windows.Forms.Ribbon.RibbonContextPopup
    {
        RoundedCornersOptionsContainer container;

        public RibbonRoundedCornersOptionsPopup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The container is disposed and nulled only on an explicit Dispose.
                container?.Dispose();
                container = null;
            }
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            container.RefreshOptions();
        }

        /// <summary>
        /// Returning true for every other message means the base closing rules are never consulted.
        /// </summary>
        protected internal override bool ShouldClosePopup(int msg)
        {
            return msg != 0x0203; //Double click;
        }

        private void InitializeComponent()
        {
            container = new RoundedCornersOptionsContainer();
            this.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonPopupHeading(Zaldaren.Design.Properties.Resources.CornerRadius));
            this.Items.Add(container);
        }

    }
}
