using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Integration;

namespace Zaldaren.Design.UI
{
    /// <summary>
    /// Implements a side panel hosting WPF elements. 
    /// </summary>
    public class WpfElementHostSidePanel : FloatableSidePanel
    {
        /// <summary>
        /// The minimum width the panel is allowed to have.
        /// </summary>
        private const int MinimumWidth = 240;

        /// <summary>
        /// The element host to host border-less WPF content in.
        /// </summary>
        private readonly ElementHost elementHost;

        /// <summary>
        /// The components of the panel.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Indicates the minimized size.
        /// </summary>
        public override int MinSize => 30;

        /// <summary>
        /// Gets or sets the minimum size of the panel.
        /// </summary>
        public override Size MinimumSize
        {
            // The setter ignores every assignment. The minimum is always 240 wide and MinSize (30)
            // high, whatever a designer or caller sets.
            get => new Size(MinimumWidth, MinSize);
            set { }
        }

        /// <summary>
        /// Gets or sets the content of the panel.
        /// </summary>
        public System.Windows.UIElement Content
        {
            get => elementHost.Child;
            set => elementHost.Child = value;
        }

        /// <summary>
        /// Gets the title height.
        /// </summary>
        public override int HeaderTitleHeight => 39;

        /// <summary>
        /// Dotted line/gripper height/...
        /// </summary>
        public override int HeaderTotalHeight => 81;

        /// <summary>
        /// Gets the setting string for the floating state persistence mechanism.
        /// </summary>
        public override string FloatingStateSetting => "WpfElementHostSidePanelState";

        /// <summary>
        /// Initializes a new instance of <see cref="WpfElementHostSidePanel" />.
        /// </summary>
        public WpfElementHostSidePanel()
        {
            // components exists before the host is created. The panel fills its parent and the
            // host fills the panel.
            InitializeComponent();

            Dock = System.Windows.Forms.DockStyle.Fill;

            // The host is not added to components. It is disposed as a child control when
            // base.Dispose runs, not by the components.Dispose call above.
            elementHost = new ElementHost
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            Controls.Add(elementHost);
        }

        /// <summary>
        /// Releases the managed resources used to host the panel.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Configures the panel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
