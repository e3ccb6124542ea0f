/*
 * Popup window that paints one SuperToolTip with the renderer, font and text direction of the
 * controller's control, the same inputs Popup passed to Measure, so the heights cached there match
 * the layout that is drawn.
 */
using Zaldaren.Ribbon.Controls;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.ToolTips
{
    internal class SuperToolTipWindow : PopupWindow
    {
        private SuperToolTipController controller;
        private SuperToolTip tooltip;

        public SuperToolTipWindow(SuperToolTipController controller, SuperToolTip tooltip)
        {
            this.controller = controller;
            this.tooltip = tooltip;

            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Clears the area to the window colour before the renderer draws the information
            // background on top.
            DrawingMethods.ClearGraphics(e.Graphics, SystemColors.Window);
            tooltip.DrawBackground(e.Graphics, controller.Control.WorkingRenderer, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            tooltip.DrawForeground(e.Graphics, controller.Control.WorkingRenderer, ClientRectangle, controller.Control.Font, controller.Control.RightToLeft == System.Windows.Forms.RightToLeft.Yes);
        }

        public SuperToolTip ToolTip
        {
            get { return tooltip; }
        }
    }
}
