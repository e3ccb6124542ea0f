/*
 * Draws a one-pixel frame around an inner group view panel so that group headers appear to run
 * into the window edge. The constructor configures the panel and forwards its invalidations to the
 * container, whose paint handler first draws the right, bottom and left edges. It then overdraws
 * those edges in header colour beside each visible header, and finally draws or clears the top
 * edge depending on whether a header sits at the top.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Used by a window to display the containers of the <see cref="ImportGroupViewPanel"/> to manage the edges of
    /// group headers that collide with the edge of the import window
    /// This control simply draws the visual border and edge for us as otherwise this code
    /// would need to be duplicated for each import control.
    /// </summary>
    public sealed class ImportGroupViewControl : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private ImportGroupViewPanel importGroupViewPanel;
        /// <summary>
        /// Hosts the panel with a padding of 1, which leaves the one-pixel frame that
        /// panelContainer_Paint draws into.
        /// </summary>
        private BufferedPanel panelContainer;

        public ImportGroupViewControl()
        {
            // Must run first, because it creates both panels that the following lines use.
            InitializeComponent();
            Dock = DockStyle.Fill;
            BackColor = MetroTheme.ColorTable.WindowBottomPanelColor;
            importGroupViewPanel.BackColor = MetroTheme.ColorTable.WindowBottomPanelColor;
            TabStop = true;
            // These values override the ones set in InitializeComponent; for example,
            // SingleClickToSelect goes from false there to true here.
            importGroupViewPanel.AllowNoSelection = false;
            importGroupViewPanel.ChildSize = ImportChildSize.Large;
            importGroupViewPanel.ShowGroupHeaders = true;
            importGroupViewPanel.SingleClickToSelect = true;
            // Repaints the frame whenever the panel invalidates, for example after scrolling moves
            // a header to the top.
            importGroupViewPanel.Invalidated += (sender, args) =>
            {
                panelContainer.Invalidate();
            };
            panelContainer.Paint += panelContainer_Paint;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
        private void panelContainer_Paint(object sender, PaintEventArgs e)
        {
            var bordercolor = MetroTheme.ColorTable.WindowBorderColor;
            var groupcolor = MetroTheme.ColorTable.ButtonNormalColor;

            var bounds = ClientRectangle;
            // Shrinks the bounds by one pixel in each direction before the corner points are taken
            // from them.
            bounds.Width -= 1;
            bounds.Height -= 1;
            // Becomes true once a visible header reaches the top, and then the top line is cleared
            // instead of drawn.
            var drawntopborder = false;
            using (var border = new Pen(bordercolor))
            {
                var topright = bounds.TopRight();
                var bottomRight = bounds.BottomRight();
                var bottomLeft = bounds.BottomLeft();
                var topleft = bounds.TopLeft();
                
                // The top edge is drawn last, after every header has been checked.
                e.Graphics.DrawLine(border, topright, bottomRight);
                e.Graphics.DrawLine(border, bottomRight, bottomLeft);
                e.Graphics.DrawLine(border, bottomLeft,topleft );
                if (importGroupViewPanel.ShowGroupHeaders && importGroupViewPanel.Groups.Any())
                {
                    using (var overlap = new Pen(groupcolor))
                    {
                        foreach (var group in importGroupViewPanel.Groups)
                        {
                            // Adding 1 converts the group's panel coordinates into container
                            // coordinates, because the panel sits at (1,1); the height 29 keeps
                            // the overdrawn lines within the header band.
                            var rect = new Rectangle(0, group.Top + 1, bounds.Width, ImportGroupControl.GroupHeaderHeight - 1);
                            var visible = IsGroupHeaderVisible(rect);
                            if (visible)
                            {
                                e.Graphics.DrawLine(overlap, rect.TopLeft(), rect.BottomLeft());
                                // With a vertical scrollbar, the right edge lies beside the
                                // scrollbar rather than the header, so only the left edge is
                                // overdrawn.
                                if (!importGroupViewPanel.VerticalScroll.Visible)
                                {
                                    e.Graphics.DrawLine(overlap, rect.TopRight(), rect.BottomRight());
                                }
                            }
                            // A group at Top 0 gives rect.Top 1 and counts; once the flag is set,
                            // it stays true.
                            if (!drawntopborder && visible)
                                drawntopborder = rect.Top <= 1;
                        }
                    }
                }

                if (drawntopborder)
                {
                    // The window colour hides the top line so the header merges with the area
                    // above.
                    using (var clearline = new Pen(MetroTheme.ColorTable.WindowColor))
                    {
                        e.Graphics.DrawLine(clearline, topleft, topright);
                    }
                }
                else
                {
                    e.Graphics.DrawLine(border, topleft, topright);
                }
            }
        }


        private bool IsGroupHeaderVisible(Rectangle groupHeaderRect)
        {
            // Without a vertical scrollbar, every header is treated as visible.
            if (!importGroupViewPanel.VerticalScroll.Visible)
                return true;
            return groupHeaderRect.IntersectsWith (ClientRectangle);
        }

        /// <summary>
        /// Gets the group view panel.
        /// </summary>
        /// <value>
        /// The group view panel.
        /// </value>
        public ImportGroupViewPanel GroupViewPanel
        {
            // Callers fill and configure this inner panel.
            get { return importGroupViewPanel; }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelContainer = new BufferedPanel();
            this.importGroupViewPanel = new Zaldaren.Windows.Forms.ImportGroupViewPanel();
            this.panelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContainer
            // 
            this.panelContainer.BackColor = System.Drawing.Color.Transparent;
            this.panelContainer.Controls.Add(this.importGroupViewPanel);
            this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContainer.Location = new System.Drawing.Point(0, 0);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Padding = new System.Windows.Forms.Padding(1);
            this.panelContainer.Size = new System.Drawing.Size(343, 244);
            this.panelContainer.TabIndex = 0;
            // 
            // importGroupViewPanel
            // 
            this.importGroupViewPanel.AllowClearAllOnBackgroundSelect = true;
            this.importGroupViewPanel.AllowMultiSelect = false;
            this.importGroupViewPanel.AllowNoSelection = false;
            this.importGroupViewPanel.AutoScroll = true;
            this.importGroupViewPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.importGroupViewPanel.CurrentItem = null;
            this.importGroupViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.importGroupViewPanel.Location = new System.Drawing.Point(1, 1);
            this.importGroupViewPanel.Name = "importGroupViewPanel";
            this.importGroupViewPanel.ShowGroupHeaders = true;
            this.importGroupViewPanel.SingleClickToSelect = false;
            this.importGroupViewPanel.Size = new System.Drawing.Size(341, 242);
            this.importGroupViewPanel.TabIndex = 0;
            this.importGroupViewPanel.Text = "importGroupViewPanel";
            this.importGroupViewPanel.ViewData = null;
            // 
            // ImportGroupViewControl
            // 
            this.Controls.Add(this.panelContainer);
            this.Name = "ImportGroupViewControl";
            this.Size = new System.Drawing.Size(343, 244);
            this.panelContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
