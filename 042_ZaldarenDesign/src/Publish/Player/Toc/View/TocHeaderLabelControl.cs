/*
 * A panel that shows one bold caption in an auto-sized label at a fixed offset. Each background
 * paint calls the DrawGroupHeader graphics extension with that label, after the base background is
 * painted. HeaderLabel reads and writes the label's text.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public sealed class TocHeaderLabelControl : PanelEx
    {
        private readonly LabelEx labelHeader;

        public TocHeaderLabelControl() : base()
        {
            labelHeader = new LabelEx();
            labelHeader.AutoSize = true;
            labelHeader.Location = new Point(21, 21);
            labelHeader.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            Controls.Add(this.labelHeader);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            // Drawing runs after the base fill, so it paints over the background.
            e.Graphics.DrawGroupHeader(labelHeader, false);
        }

        public string HeaderLabel
        {
            get { return this.labelHeader.Text; }
            set { this.labelHeader.Text = value; }
        }
    }
}
