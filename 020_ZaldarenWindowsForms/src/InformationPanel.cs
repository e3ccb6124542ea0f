using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The heading panel at the top of a dialog (<see cref="BaseDialogForm"/>): its title in bold over
    /// its content text. Written from its callers (the dialogs' designer code sets its size, title and
    /// content).
    /// </summary>
    public class InformationPanel : PanelEx
    {
        private readonly Label titleLabel = new Label { AutoSize = false, Location = new Point(12, 8), Height = 20, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private readonly Label contentLabel = new Label { AutoSize = false, Location = new Point(12, 30), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };

        public InformationPanel()
        {
            BackColor = Color.White;
            Size = new Size(400, 66);
            titleLabel.Width = contentLabel.Width = Width - 24;
            contentLabel.Height = Height - 34;
            titleLabel.Font = new Font(Font, FontStyle.Bold);
            Controls.Add(titleLabel);
            Controls.Add(contentLabel);
        }

        public string Title
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }

        public string Content
        {
            get { return contentLabel.Text; }
            set { contentLabel.Text = value; }
        }
    }
}
