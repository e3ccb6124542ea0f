using System.ComponentModel;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A side panel shown as a tab of a <see cref="SidePanelHost"/>. Its command decides whether
    /// the tab shows and what it reads; the editing context names the context that selects it.
    /// </summary>
    [ToolboxItem(false)]
    public class BaseSidePanel : BaseUserControl, ITabStripTab, ICommandControl
    {
        private ICommand command;

        [DefaultValue("")]
        public string EditingContext { get; set; } = string.Empty;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICommand Command
        {
            get { return command; }
            set
            {
                if (command == value)
                {
                    return;
                }
                if (command != null)
                {
                    command.Updated -= Command_Updated;
                }
                command = value;
                if (command != null)
                {
                    command.Updated += Command_Updated;
                    Update(command);
                }
            }
        }

        [Browsable(false)]
        public bool TabVisible => command != null ? command.Visible : Visible;

        [Browsable(false)]
        public string TabText => command != null ? command.Text : Text;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int TabStripType => Zaldaren.Windows.Forms.TabStripType.None;

        private void Command_Updated(object sender, CommandEventArgs e) => Update(e.Command);

        /// <summary>
        /// The command changed: the hosting side panel host updates its tabs.
        /// </summary>
        protected virtual void Update(ICommand command)
        {
            for (Control parent = Parent; parent != null; parent = parent.Parent)
            {
                if (parent is SidePanelHost host)
                {
                    host.NotifyPanelUpdated(this);
                    break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Command = null;
            }
            base.Dispose(disposing);
        }
    }
}
