using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The base of the program's dialogs: a Metro dialog with the OK and Cancel buttons and the
    /// help link in its bottom panel, and an information panel (title and content) at its top, shown
    /// once a title or content is set.
    /// </summary>
    public class BaseDialogForm : MetroDialog
    {
        protected InformationPanel informationPanel;

        public BaseDialogForm()
        {
            this.informationPanel = new InformationPanel { Name = "informationPanel", Visible = false, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            this.Controls.Add(this.informationPanel);
        }

        public string Title
        {
            get { return this.informationPanel.Title; }
            set { this.informationPanel.Title = value; this.informationPanel.Visible = true; }
        }

        public string Content
        {
            get { return this.informationPanel.Content; }
            set { this.informationPanel.Content = value; this.informationPanel.Visible = true; }
        }

        /// <summary>The dialog's help topic, kept for the dialogs that set or override it; help itself goes by InProductContentId.</summary>
        public virtual string HelpTopic { get; set; }

        /// <summary>The numeric help topic the older dialogs set; it is kept as the dialog's <see cref="HelpTopic"/>.</summary>
        public int HelpIndex
        {
            get { return int.TryParse(this.HelpTopic, out int index) ? index : 0; }
            set { this.HelpTopic = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        /// <summary>Whether the information panel at the top is shown.</summary>
        public bool ShowInformationPanel
        {
            get { return this.informationPanel.Visible; }
            set { this.informationPanel.Visible = value; }
        }
    }
}
