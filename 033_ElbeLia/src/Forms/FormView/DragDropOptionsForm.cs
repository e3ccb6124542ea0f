/*
 * Hosts a DragDropOptionsControl in a dialog and has the control write its settings back to the
 * interaction only when the user confirms with OK; closing any other way discards the edits.
 */
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.Windows.Forms;

namespace ElbeLia.Forms.FormView
{
    internal sealed partial class DragDropOptionsForm : BaseDialogForm
    {
        public DragDropOptionsForm()
        {
            this.InitializeComponent();
            this.Text = ElbeLia.Properties.Resources.DragAndDropDialogHeader;
        }

        internal void Commit(DragDropOptionsControl dragDropControl)
        {
            dragDropControl.Commit();
        }

        internal static void ShowDragDropOptionsForm()
        {
            using (var dlg = new DragDropOptionsForm())
            using (var dragDropControl = new DragDropOptionsControl())
            {
                // The dialog is sized from the control, with 69 pixels added to its height, and
                // the control then fills the client area.
                dlg.ClientSize = new System.Drawing.Size(
                    dragDropControl.Size.Width,
                    dragDropControl.Size.Height + 69);
                dragDropControl.Dock = DockStyle.Fill;
                dlg.Controls.Add(dragDropControl);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    dlg.Commit(dragDropControl);
                }
            }
        }
    }
}
