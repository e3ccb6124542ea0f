/*
 * Dialog that lists the given recordings in a combo box as numbered entries and returns the one
 * the user picked. Each entry pairs a recording with a title built from a resource format and a
 * 1-based counter, and the combo box shows that title through ToString.
 */
using Zaldaren.Capture.Properties;
using Zaldaren.Capture.Recording;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Capture.Forms
{
    using Resources = Zaldaren.Capture.Properties.Resources;

    public sealed class RecordingPicker : BaseDialogForm
    {
        private readonly IRecordings recordings;
        private System.ComponentModel.IContainer components;
        private Zaldaren.Windows.Forms.Metro.MetroComboBox comboBoxRecordings;
        private Zaldaren.Windows.Forms.Metro.MetroLabel label1;

        public RecordingPicker(IRecordings recordings)
        {
            this.recordings = recordings;

            InitializeComponent();
            // Must follow InitializeComponent, which creates the combo box being filled.
            PopulateListBox();
        }

        public IRecordingBase Recording
        {
            get
            {
                // Expects a selection; PopulateListBox preselects the first entry whenever at
                // least one recording exists.
                RecItem item = (RecItem)comboBoxRecordings.SelectedItem;
                return item.Recording;
            }
        }

        private void PopulateListBox()
        {
            // A null collection leaves the list empty with nothing selected.
            if (recordings == null)
                return;

            // 1-based numbering: the third recording is titled with RecordingX formatted with 3.
            int x = 1;
            foreach (var recording in recordings)
            {
                RecItem item = new RecItem
                {
                    Recording = recording,
                    Title = string.Format(Resources.RecordingX, x)
                };

                this.comboBoxRecordings.Items.Add(item);
                x++;
            }

            // Select the first entry only when one exists, since index 0 does not exist in an empty list.
            if (this.comboBoxRecordings.Items.Count > 0)
                this.comboBoxRecordings.SelectedIndex = 0;
        }

        /// <summary>
        /// A recording item to store recording list items and index item printed to list
        /// </summary>
        private struct RecItem
        {
            public IRecordingBase Recording { get; set; }
            public string Title { get; set; }

            /// <summary>
            /// The combo box displays items through ToString, so Title is what the user sees.
            /// </summary>
            public override string ToString()
            {
                return Title;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingPicker));
            comboBoxRecordings = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            label1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // comboBoxRecordings
            // 
            comboBoxRecordings.FormattingEnabled = true;
            resources.ApplyResources(comboBoxRecordings, "comboBoxRecordings");
            comboBoxRecordings.Name = "comboBoxRecordings";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // RecordingPicker
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(label1);
            Controls.Add(comboBoxRecordings);
            Name = "RecordingPicker";
            Controls.SetChildIndex(comboBoxRecordings, 0);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(bottomPanel, 0);
            bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
