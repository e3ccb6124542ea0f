namespace ElbeLia.Forms.FormView
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Zaldaren.Windows.Forms;

    public sealed partial class FormView
    {
        private Zaldaren.Windows.Forms.Metro.MetroScrollBarWrapper scrollBars;
        private const int NoPaddingTopBottom = 0;
        private const int NoPaddingLeftRight = 1;

        private IContainer components = null;
        private PanelEx panelRight;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelRight = new PanelEx();
            this.SuspendLayout();
            // 
            // panelRight
            // 
            this.panelRight.Dock = DockStyle.Right;
            this.panelRight.Location = new Point(149, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new Size(1, 150);
            this.panelRight.TabIndex = 0;
            // 
            // FormView
            // 
            this.AccessibleName = "BaseUserControl";
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.Controls.Add(this.panelRight);
            this.Name = "FormView";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
