/*
 * Binds a text box and a browse button to an IFolderSelector view model in both directions.
 * Initialize subscribes to the view model's enabled, visible and text events and copies their
 * current values. Each handler re-runs its update on the UI thread through Invoke when the event
 * is raised from another thread. Edits in the text box, whether typed or filled in from the folder
 * dialog, are written straight back to the view model's Text. Dispose detaches the three handlers.
 */
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;
using System;

namespace Zaldaren.Windows.Forms.View
{
    public class FolderSelector : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Stands for the inner text box, so reading or setting Text here reads or sets what the
        /// user sees, and setting it raises textbox_TextChanged.
        /// </summary>
        public override string Text
        {
            get => this.textbox.Text;
            set => this.textbox.Text = value;
        }

        /// <summary>
        /// Null until Initialize assigns it; the update methods run only from handlers attached
        /// there.
        /// </summary>
        private IFolderSelector? folderSelector;
        private System.ComponentModel.IContainer components;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton button;
        private Zaldaren.Windows.Forms.Metro.MetroTextBox textbox;

        public FolderSelector()
        {
            this.InitializeComponent();
        }

        public void Initialize(IFolderSelector folderSelector)
        {
            this.folderSelector = folderSelector;
            folderSelector.EnabledChanged += this.OnViewModelEnabledChanged;
            folderSelector.VisibleChanged += this.OnViewModelVisibleChanged;
            folderSelector.TextChanged += this.OnViewModelTextChanged;
            this.Enabled = folderSelector.Enabled;
            // Goes through the Text override, so textbox_TextChanged writes the value back to the
            // view model; a view model setter that skips equal values ends the echo there.
            this.Text = folderSelector.Text;
            this.Visible = folderSelector.Visible;
        }

        private void OnViewModelEnabledChanged(object? sender, EventArgs e) => this.UpdateEnabled();

        private void OnViewModelVisibleChanged(object? sender, EventArgs e) => this.UpdateVisible();

        private void OnViewModelTextChanged(object? sender, EventArgs e) => this.UpdateText();

        private void UpdateEnabled()
        {
            // On a worker thread, Invoke runs this same method on the UI thread and waits; the
            // return keeps the body from running a second time on the calling thread. The other
            // two update methods work the same way.
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.UpdateEnabled));
                return;
            }

            this.Enabled = this.folderSelector!.Enabled;
        }

        private void UpdateVisible()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.UpdateVisible));
                return;
            }

            this.Visible = this.folderSelector!.Visible;
        }

        private void UpdateText()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(this.UpdateText));
                return;
            }

            this.Text = this.folderSelector!.Text;
        }

        private void button_Click(object sender, EventArgs e)
        {
            string folder = this.Text;
            // The current text is passed by ref as the starting folder. Only when the call returns
            // true does the value it wrote back go into the text box, and from there to the view
            // model.
            if (FolderSelectDialog.BrowseForFolder(this, ref folder, global::Zaldaren.Resources.Properties.Resources.BrowseForFolder))
            {
                this.Text = folder;
            }
        }

        private void textbox_TextChanged(object sender, EventArgs e) => this.folderSelector!.Text = this.Text;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // Removing the handlers stops the view model from calling into a disposed control and
            // from holding a reference to it.
            if (disposing && (this.folderSelector != null))
            {
                this.folderSelector.EnabledChanged -= this.OnViewModelEnabledChanged;
                this.folderSelector.VisibleChanged -= this.OnViewModelVisibleChanged;
                this.folderSelector.TextChanged -= this.OnViewModelTextChanged;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textbox = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
            this.button = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.SuspendLayout();
            // 
            // textbox
            // 
            this.textbox.Dock = System.Windows.Forms.DockStyle.Left;
            this.textbox.Location = new System.Drawing.Point(0, 0);
            this.textbox.Margin = new System.Windows.Forms.Padding(0);
            this.textbox.Name = "textbox";
            this.textbox.Size = new System.Drawing.Size(420, 30);
            this.textbox.TabIndex = 1;
            this.textbox.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            // 
            // button
            // 
            this.button.Dock = System.Windows.Forms.DockStyle.Right;
            this.button.Location = new System.Drawing.Point(430, 0);
            this.button.Margin = new System.Windows.Forms.Padding(0);
            this.button.Name = "button";
            this.button.Size = new System.Drawing.Size(30, 30);
            this.button.TabIndex = 0;
            this.button.Text = "...";
            this.button.Click += new System.EventHandler(this.button_Click);
            // 
            // FolderSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.textbox);
            this.Controls.Add(this.button);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FolderSelector";
            this.Size = new System.Drawing.Size(460, 30);
            this.ResumeLayout(false);
        }

        #endregion 
    }
}
