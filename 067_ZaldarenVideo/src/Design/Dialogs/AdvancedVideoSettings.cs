/*
 * Lets the user view and edit advanced lossy video encoding options: deinterlacing, motion
 * estimation, noise reduction, smoothing, deblocking and relative keyframe period. The constructor
 * fills the three drop-down lists from enum types. The caller then selects values either from
 * stored configuration through LoadSettings or from an existing method through PopulateUi, and
 * after OK reads them back with CreateLossyVideoEncodingMethod. OnLoad snapshots the controls when
 * the form loads and Cancel puts that snapshot back, so the caller should populate the controls
 * before showing the dialog.
 */
namespace Zaldaren.Video.Design.Dialogs
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Form for specifying conversion settings.
    /// </summary>
    public sealed class AdvancedVideoSettings : Windows.Forms.BaseDialogForm
    {
        /// <summary>
        /// Snapshot of the control values taken in OnLoad; ResetValues writes these back when the
        /// user cancels.
        /// </summary>
        private string? deinterlace;
        private string? motionEstimation;
        private string? noiseReduction;
        private bool smoothing;
        private bool deblocking;
        private double keyframePeriod;
        private System.ComponentModel.IContainer components;
        private Label labelKeyframePeriod;
        private GroupBox groupBoxAdvanced;
        private Windows.Forms.ComboBoxEx comboBoxVideoNoiseReduction;
        private CheckBox checkBoxDeblocking;
        /// <summary>
        /// The designer code limits this to 1 through 100 in steps of 1, starting at 2.
        /// </summary>
        private Windows.Forms.SpinButtonEx numericUpDownVideoKeyframePeriod;
        private CheckBox checkBoxSmoothing;
        private Label labelVideoMotionEstimation;
        private Windows.Forms.ComboBoxEx comboBoxVideoMotionEstimation;
        private Windows.Forms.ComboBoxEx comboBoxVideoDeinterlace;
        private Label labelVideoDeinterlace;
        private Label labelVideoNoiseReduction;
        private Windows.Forms.ZaldarenButton buttonOK;
        private Windows.Forms.ZaldarenButton buttonCancel;

        public AdvancedVideoSettings()
        {
            this.InitializeComponent();
            // Each combo lists its enum's values as text; only the motion estimation list gets the
            // None resource string as third argument, while the other two get an empty string.
            TypeToUiConverter.FillComboWithEnum(
                this.comboBoxVideoDeinterlace,
                typeof(Encoding.VideoDeinterlacing),
                string.Empty);
            TypeToUiConverter.FillComboWithEnum(
                this.comboBoxVideoMotionEstimation,
                typeof(Encoding.VideoMotionEstimation),
                Properties.Resources.None);
            TypeToUiConverter.FillComboWithEnum(
                this.comboBoxVideoNoiseReduction,
                typeof(Encoding.VideoNoiseReduction),
                string.Empty);
        }

        /// <summary>
        /// Selection works by matching each stored configuration value against the list items, so a
        /// stored string must equal an item's text for that item to be chosen.
        /// </summary>
        public void LoadSettings()
        {
            this.comboBoxVideoDeinterlace.SelectedItem =
                AssemblySettings.GetConfig()["VideoDeinterlacing"];
            this.comboBoxVideoMotionEstimation.SelectedItem =
                AssemblySettings.GetConfig()["VideoMotionEstimation"];
            this.comboBoxVideoNoiseReduction.SelectedItem =
                AssemblySettings.GetConfig()["VideoNoiseReduction"];
        }

        /// <summary>
        /// Each enum value is turned into its description text because the combos hold text rather
        /// than enum values; the two flags and the period are copied directly.
        /// </summary>
        public void PopulateUi(Encoding.BitRateVideoEncodingMethod vidMethod)
        {
            // populate dialog fields
            this.comboBoxVideoDeinterlace.SelectedItem =
                TypeToUiConverter.GetDescription(vidMethod.Deinterlacing);
            this.comboBoxVideoMotionEstimation.SelectedItem =
                TypeToUiConverter.GetDescription(vidMethod.MotionEstimation);
            this.comboBoxVideoNoiseReduction.SelectedItem =
                TypeToUiConverter.GetDescription(vidMethod.NoiseReduction);
            this.checkBoxSmoothing.Checked =
                vidMethod.EnableSmoothing;
            this.numericUpDownVideoKeyframePeriod.Value =
                vidMethod.RelativeKeyFramePeriod;
            this.checkBoxDeblocking.Checked =
                vidMethod.UseDeblocking;
        }

        /// <summary>
        /// Writes into the given object rather than building a new one, turning each combo's text
        /// back into its enum with GetValue. Each combo needs a selection beforehand, because a
        /// null SelectedItem makes the ToString call throw.
        /// </summary>
        public void CreateLossyVideoEncodingMethod(Encoding.LossyVideoEncodingMethod vidMethod)
        {
            // create lossy video method
            vidMethod.Deinterlacing =
                (Encoding.VideoDeinterlacing)TypeToUiConverter.GetValue(
                    typeof(Encoding.VideoDeinterlacing),
                    this.comboBoxVideoDeinterlace.SelectedItem.ToString()
                );
            vidMethod.EnableSmoothing =
                this.checkBoxSmoothing.Checked;
            // The spin value is narrowed to float here, so a period such as 2.6 is stored as the
            // nearest float value.
            vidMethod.RelativeKeyFramePeriod =
                (float)this.numericUpDownVideoKeyframePeriod.Value;
            vidMethod.UseDeblocking =
                this.checkBoxDeblocking.Checked;
            vidMethod.NoiseReduction =
                (Encoding.VideoNoiseReduction)TypeToUiConverter.GetValue(
                    typeof(Encoding.VideoNoiseReduction),
                    this.comboBoxVideoNoiseReduction.SelectedItem.ToString());
            vidMethod.MotionEstimation =
                (Encoding.VideoMotionEstimation)TypeToUiConverter.GetValue(
                    typeof(Encoding.VideoMotionEstimation),
                    this.comboBoxVideoMotionEstimation.SelectedItem.ToString()
                );
        }

        /// <summary>
        /// Runs when the form first loads, after base.OnLoad, so values set by LoadSettings or
        /// PopulateUi before showing are the ones saved for Cancel.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.deinterlace = this.comboBoxVideoDeinterlace.SelectedItem.ToString();
            this.motionEstimation = this.comboBoxVideoMotionEstimation.SelectedItem.ToString();
            this.noiseReduction = this.comboBoxVideoNoiseReduction.SelectedItem.ToString();
            this.smoothing = this.checkBoxSmoothing.Checked;
            this.deblocking = this.checkBoxDeblocking.Checked;
            // The spin button holds a fractional value that PopulateUi can set; it is kept as is,
            // so a value like 2.6 comes back as 2.6 after Cancel.
            this.keyframePeriod = this.numericUpDownVideoKeyframePeriod.Value;
        }

        /// <summary>
        /// Assigning the saved strings back selects the items whose text matches them.
        /// </summary>
        private void ResetValues()
        {
            this.comboBoxVideoDeinterlace.SelectedItem = this.deinterlace;
            this.comboBoxVideoMotionEstimation.SelectedItem = this.motionEstimation;
            this.comboBoxVideoNoiseReduction.SelectedItem = this.noiseReduction;
            this.checkBoxSmoothing.Checked = this.smoothing;
            this.checkBoxDeblocking.Checked = this.deblocking;
            this.numericUpDownVideoKeyframePeriod.Value = this.keyframePeriod;
        }

        /// <summary>
        /// Setting DialogResult on a modally shown form closes it, and the controls keep their
        /// edited values for CreateLossyVideoEncodingMethod to read.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e) =>
            this.DialogResult = DialogResult.OK;

        /// <summary>
        /// The result is set first and the controls are then reset to the OnLoad snapshot, so a
        /// caller reading them after Cancel sees the values from before editing.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.ResetValues();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedVideoSettings));
            this.labelKeyframePeriod = new System.Windows.Forms.Label();
            this.groupBoxAdvanced = new System.Windows.Forms.GroupBox();
            this.comboBoxVideoNoiseReduction = new Windows.Forms.ComboBoxEx();
            this.checkBoxDeblocking = new System.Windows.Forms.CheckBox();
            this.numericUpDownVideoKeyframePeriod = new Windows.Forms.SpinButtonEx();
            this.checkBoxSmoothing = new System.Windows.Forms.CheckBox();
            this.labelVideoMotionEstimation = new System.Windows.Forms.Label();
            this.comboBoxVideoMotionEstimation = new Windows.Forms.ComboBoxEx();
            this.comboBoxVideoDeinterlace = new Windows.Forms.ComboBoxEx();
            this.labelVideoDeinterlace = new System.Windows.Forms.Label();
            this.labelVideoNoiseReduction = new System.Windows.Forms.Label();
            this.buttonOK = new Windows.Forms.ZaldarenButton();
            this.buttonCancel = new Windows.Forms.ZaldarenButton();
            this.bottomPanel.SuspendLayout();
            this.groupBoxAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideoKeyframePeriod)).BeginInit();
            this.SuspendLayout();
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
            // labelKeyframePeriod
            // 
            resources.ApplyResources(this.labelKeyframePeriod, "labelKeyframePeriod");
            this.labelKeyframePeriod.Name = "labelKeyframePeriod";
            // 
            // groupBoxAdvanced
            // 
            this.groupBoxAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxAdvanced.Controls.Add(this.comboBoxVideoNoiseReduction);
            this.groupBoxAdvanced.Controls.Add(this.labelKeyframePeriod);
            this.groupBoxAdvanced.Controls.Add(this.checkBoxDeblocking);
            this.groupBoxAdvanced.Controls.Add(this.numericUpDownVideoKeyframePeriod);
            this.groupBoxAdvanced.Controls.Add(this.checkBoxSmoothing);
            this.groupBoxAdvanced.Controls.Add(this.labelVideoMotionEstimation);
            this.groupBoxAdvanced.Controls.Add(this.comboBoxVideoMotionEstimation);
            this.groupBoxAdvanced.Controls.Add(this.comboBoxVideoDeinterlace);
            this.groupBoxAdvanced.Controls.Add(this.labelVideoDeinterlace);
            this.groupBoxAdvanced.Controls.Add(this.labelVideoNoiseReduction);
            resources.ApplyResources(this.groupBoxAdvanced, "groupBoxAdvanced");
            this.groupBoxAdvanced.Name = "groupBoxAdvanced";
            this.groupBoxAdvanced.TabStop = false;
            // 
            // comboBoxVideoNoiseReduction
            // 
            this.comboBoxVideoNoiseReduction.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxVideoNoiseReduction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVideoNoiseReduction.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxVideoNoiseReduction, "comboBoxVideoNoiseReduction");
            this.comboBoxVideoNoiseReduction.Name = "comboBoxVideoNoiseReduction";
            // 
            // checkBoxDeblocking
            // 
            resources.ApplyResources(this.checkBoxDeblocking, "checkBoxDeblocking");
            this.checkBoxDeblocking.Name = "checkBoxDeblocking";
            this.checkBoxDeblocking.UseVisualStyleBackColor = true;
            // 
            // numericUpDownVideoKeyframePeriod
            // 
            this.numericUpDownVideoKeyframePeriod.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            resources.ApplyResources(this.numericUpDownVideoKeyframePeriod, "numericUpDownVideoKeyframePeriod");
            this.numericUpDownVideoKeyframePeriod.Increment = 1D;
            this.numericUpDownVideoKeyframePeriod.Indeterminate = false;
            this.numericUpDownVideoKeyframePeriod.Maximum = 100D;
            this.numericUpDownVideoKeyframePeriod.Minimum = 1D;
            this.numericUpDownVideoKeyframePeriod.Name = "numericUpDownVideoKeyframePeriod";
            this.numericUpDownVideoKeyframePeriod.PostFix = "";
            this.numericUpDownVideoKeyframePeriod.UseVisualStyleBackColor = false;
            this.numericUpDownVideoKeyframePeriod.Value = 2D;
            this.numericUpDownVideoKeyframePeriod.ValueAsFloat = 2F;
            // 
            // checkBoxSmoothing
            // 
            resources.ApplyResources(this.checkBoxSmoothing, "checkBoxSmoothing");
            this.checkBoxSmoothing.Name = "checkBoxSmoothing";
            this.checkBoxSmoothing.UseVisualStyleBackColor = true;
            // 
            // labelVideoMotionEstimation
            // 
            resources.ApplyResources(this.labelVideoMotionEstimation, "labelVideoMotionEstimation");
            this.labelVideoMotionEstimation.Name = "labelVideoMotionEstimation";
            // 
            // comboBoxVideoMotionEstimation
            // 
            this.comboBoxVideoMotionEstimation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxVideoMotionEstimation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVideoMotionEstimation.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxVideoMotionEstimation, "comboBoxVideoMotionEstimation");
            this.comboBoxVideoMotionEstimation.Name = "comboBoxVideoMotionEstimation";
            // 
            // comboBoxVideoDeinterlace
            // 
            this.comboBoxVideoDeinterlace.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxVideoDeinterlace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVideoDeinterlace.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxVideoDeinterlace, "comboBoxVideoDeinterlace");
            this.comboBoxVideoDeinterlace.Name = "comboBoxVideoDeinterlace";
            // 
            // labelVideoDeinterlace
            // 
            resources.ApplyResources(this.labelVideoDeinterlace, "labelVideoDeinterlace");
            this.labelVideoDeinterlace.Name = "labelVideoDeinterlace";
            // 
            // labelVideoNoiseReduction
            // 
            resources.ApplyResources(this.labelVideoNoiseReduction, "labelVideoNoiseReduction");
            this.labelVideoNoiseReduction.Name = "labelVideoNoiseReduction";
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.White;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // AdvancedVideoSettings
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxAdvanced);
            this.Name = "AdvancedVideoSettings";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.groupBoxAdvanced, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.groupBoxAdvanced.ResumeLayout(false);
            this.groupBoxAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideoKeyframePeriod)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
