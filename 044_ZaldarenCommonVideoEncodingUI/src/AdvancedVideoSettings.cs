/*
 * A modal dialog for the advanced settings of a lossy video encoding: deinterlacing, motion
 * estimation, noise reduction, smoothing, deblocking and relative keyframe period. The constructor
 * fills the three combo boxes with enum descriptions. LoadSettings then selects them from the
 * configuration, or PopulateUI sets every control from an existing bit-rate method. OnLoad
 * snapshots the controls and Cancel restores that snapshot, so CreateLossyVideoEncodingMethod,
 * called after the dialog closes, copies either the accepted or the original values into the
 * caller's object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Runtime;
using Zaldaren.Windows.Forms;
using Zaldaren.Video.Encoding;
using AssemblySettings = Zaldaren.Video.AssemblySettings;

namespace Zaldaren.Common.Video.Encoding.UI
{
	public class AdvancedVideoSettings : BaseDialogForm
	{
		/// <summary>
		/// Snapshot fields, written by OnLoad and read back only by ResetValues.
		/// </summary>
		private string deinterlace;
		private string motionEstimation;
		private string noiseReduction;
		private bool smoothing;
		private bool deblocking;
		private decimal keyframePeriod;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelKeyframePeriod;
		private System.Windows.Forms.GroupBox groupBoxAdvanced;
		private System.Windows.Forms.ComboBox comboBoxVideoNoiseReduction;
		private System.Windows.Forms.CheckBox checkBoxDeblocking;
		private System.Windows.Forms.NumericUpDown numericUpDownVideoKeyframePeriod;
		private System.Windows.Forms.CheckBox checkBoxSmoothing;
		private System.Windows.Forms.Label labelVideoMotionEstimation;
		private System.Windows.Forms.ComboBox comboBoxVideoMotionEstimation;
		private System.Windows.Forms.ComboBox comboBoxVideoDeinterlace;
		private System.Windows.Forms.Label labelVideoDeinterlace;
		private System.Windows.Forms.Label labelVideoNoiseReduction;
		private ZaldarenButton buttonOK;
		private ZaldarenButton buttonCancel;

		public AdvancedVideoSettings()
		{
			InitializeComponent();
			
			// Items are description strings, not enum values, so every selection and read goes
			// through TypeToUIConverter text.
			TypeToUIConverter.FillComboWithEnum(comboBoxVideoDeinterlace, typeof(VideoDeinterlacing),"");
			TypeToUIConverter.FillComboWithEnum(comboBoxVideoMotionEstimation, typeof(VideoMotionEstimation), "None");
			TypeToUIConverter.FillComboWithEnum(comboBoxVideoNoiseReduction, typeof(VideoNoiseReduction),"");
		}
		
		public void LoadSettings ()
		{
			// Each stored configuration value has to equal an item's description text to be
			// selected.
			comboBoxVideoDeinterlace.SelectedItem = AssemblySettings.GetConfig()["VideoDeinterlacing"];
			comboBoxVideoMotionEstimation.SelectedItem = AssemblySettings.GetConfig()["VideoMotionEstimation"];
			comboBoxVideoNoiseReduction.SelectedItem = AssemblySettings.GetConfig()["VideoNoiseReduction"];
		}

		public void PopulateUI (BitRateVideoEncodingMethod vidMethod)
		{
			comboBoxVideoDeinterlace.SelectedItem = TypeToUIConverter.GetDescription(vidMethod.Deinterlacing);
			comboBoxVideoMotionEstimation.SelectedItem = TypeToUIConverter.GetDescription(vidMethod.MotionEstimation);
			comboBoxVideoNoiseReduction.SelectedItem = TypeToUIConverter.GetDescription(vidMethod.NoiseReduction);
			checkBoxSmoothing.Checked = vidMethod.EnableSmoothing;
			// NumericUpDown throws if the converted period is below the Minimum of 1 or above the
			// default Maximum of 100.
			numericUpDownVideoKeyframePeriod.Value = (decimal) vidMethod.RelativeKeyFramePeriod;
			checkBoxDeblocking.Checked = vidMethod.UseDeblocking;
		}

		/// <summary>
		/// Fills the caller's object instead of returning a new one. All three combos need a
		/// selection, or SelectedItem.ToString() throws.
		/// </summary>
		public void CreateLossyVideoEncodingMethod (LossyVideoEncodingMethod vidMethod)
		{
			vidMethod.Deinterlacing = (VideoDeinterlacing) TypeToUIConverter.GetValue(typeof(VideoDeinterlacing),comboBoxVideoDeinterlace.SelectedItem.ToString());
			vidMethod.EnableSmoothing = checkBoxSmoothing.Checked;
			// Converting decimal to float can lose precision on periods with many decimal places.
			vidMethod.RelativeKeyFramePeriod = (float)numericUpDownVideoKeyframePeriod.Value;
			vidMethod.UseDeblocking = checkBoxDeblocking.Checked;
			vidMethod.NoiseReduction = (VideoNoiseReduction)TypeToUIConverter.GetValue(typeof(VideoNoiseReduction),comboBoxVideoNoiseReduction.SelectedItem.ToString());
			vidMethod.MotionEstimation = (VideoMotionEstimation)TypeToUIConverter.GetValue(typeof(VideoMotionEstimation),comboBoxVideoMotionEstimation.SelectedItem.ToString());
		}

		protected override void OnLoad(EventArgs e)
		{
			// The base call raises Load first, so changes made by Load handlers are part of the
			// snapshot.
			base.OnLoad(e);
			
			// Save the values for the 'Reset' function.
			deinterlace = comboBoxVideoDeinterlace.SelectedItem.ToString();
			motionEstimation = comboBoxVideoMotionEstimation.SelectedItem.ToString();
			noiseReduction = comboBoxVideoNoiseReduction.SelectedItem.ToString();
			smoothing = checkBoxSmoothing.Checked;
			deblocking = checkBoxDeblocking.Checked;
			// The value is kept as is, so a fractional period set by PopulateUI (for example 2.5)
			// comes back as 2.5 after Cancel.
			keyframePeriod = numericUpDownVideoKeyframePeriod.Value;
		}

		/// <summary>
		/// Puts back the values captured in OnLoad, including the keyframe period.
		/// </summary>
		private void ResetValues()
		{
			comboBoxVideoDeinterlace.SelectedItem = deinterlace;
			comboBoxVideoMotionEstimation.SelectedItem = motionEstimation;
			comboBoxVideoNoiseReduction.SelectedItem = noiseReduction;
			checkBoxSmoothing.Checked = smoothing;
			checkBoxDeblocking.Checked = deblocking;
			numericUpDownVideoKeyframePeriod.Value = keyframePeriod;
		}

		private void buttonOK_Click (object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click (object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			// Assigning DialogResult closes the form only after this handler returns. That lets
			// ResetValues restore the controls before the caller reads them.
			ResetValues();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The base class's bottomPanel is hidden and this form's own OK and Cancel buttons are
		/// used instead. The keyframe period starts at 2 with a minimum of 1.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelKeyframePeriod = new System.Windows.Forms.Label();
			this.groupBoxAdvanced = new System.Windows.Forms.GroupBox();
			this.comboBoxVideoNoiseReduction = new System.Windows.Forms.ComboBox();
			this.checkBoxDeblocking = new System.Windows.Forms.CheckBox();
			this.numericUpDownVideoKeyframePeriod = new System.Windows.Forms.NumericUpDown();
			this.checkBoxSmoothing = new System.Windows.Forms.CheckBox();
			this.labelVideoMotionEstimation = new System.Windows.Forms.Label();
			this.comboBoxVideoMotionEstimation = new System.Windows.Forms.ComboBox();
			this.comboBoxVideoDeinterlace = new System.Windows.Forms.ComboBox();
			this.labelVideoDeinterlace = new System.Windows.Forms.Label();
			this.labelVideoNoiseReduction = new System.Windows.Forms.Label();
			this.buttonOK = new Zaldaren.Windows.Forms.ZaldarenButton();
			this.buttonCancel = new Zaldaren.Windows.Forms.ZaldarenButton();
			this.bottomPanel.SuspendLayout();
			this.groupBoxAdvanced.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideoKeyframePeriod)).BeginInit();
			this.SuspendLayout();
			// 
			// bottomPanel
			// 
			this.bottomPanel.Location = new System.Drawing.Point(0, 256);
			this.bottomPanel.Size = new System.Drawing.Size(259, 40);
			this.bottomPanel.Visible = false;
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(68, 9);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(-12, 9);
			// 
			// informationPanel
			// 
			this.informationPanel.Size = new System.Drawing.Size(259, 61);
			this.informationPanel.Content = "Specify advanced video settings";
			this.informationPanel.Title = "Advanced Video";
			// 
			// learnMoreLabel
			// 
			this.learnMoreLabel.Size = new System.Drawing.Size(0, 23);
			// 
			// labelKeyframePeriod
			// 
			this.labelKeyframePeriod.AutoSize = true;
			this.labelKeyframePeriod.Location = new System.Drawing.Point(11, 108);
			this.labelKeyframePeriod.Name = "labelKeyframePeriod";
			this.labelKeyframePeriod.Size = new System.Drawing.Size(90, 13);
			this.labelKeyframePeriod.TabIndex = 29;
			this.labelKeyframePeriod.Text = "Keyframe Period:";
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
			this.groupBoxAdvanced.Location = new System.Drawing.Point(12, 74);
			this.groupBoxAdvanced.Name = "groupBoxAdvanced";
			this.groupBoxAdvanced.Size = new System.Drawing.Size(235, 178);
			this.groupBoxAdvanced.TabIndex = 7;
			this.groupBoxAdvanced.TabStop = false;
			this.groupBoxAdvanced.Text = "Advanced Video";
			// 
			// comboBoxVideoNoiseReduction
			// 
			this.comboBoxVideoNoiseReduction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVideoNoiseReduction.FormattingEnabled = true;
			this.comboBoxVideoNoiseReduction.Location = new System.Drawing.Point(104, 80);
			this.comboBoxVideoNoiseReduction.Name = "comboBoxVideoNoiseReduction";
			this.comboBoxVideoNoiseReduction.Size = new System.Drawing.Size(121, 21);
			this.comboBoxVideoNoiseReduction.TabIndex = 14;
			// 
			// checkBoxDeblocking
			// 
			this.checkBoxDeblocking.AutoSize = true;
			this.checkBoxDeblocking.Location = new System.Drawing.Point(104, 132);
			this.checkBoxDeblocking.Name = "checkBoxDeblocking";
			this.checkBoxDeblocking.Size = new System.Drawing.Size(77, 17);
			this.checkBoxDeblocking.TabIndex = 26;
			this.checkBoxDeblocking.Text = "Deblocking";
			this.checkBoxDeblocking.UseVisualStyleBackColor = true;
			// 
			// numericUpDownVideoKeyframePeriod
			// 
			this.numericUpDownVideoKeyframePeriod.Location = new System.Drawing.Point(104, 106);
			this.numericUpDownVideoKeyframePeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownVideoKeyframePeriod.Name = "numericUpDownVideoKeyframePeriod";
			this.numericUpDownVideoKeyframePeriod.Size = new System.Drawing.Size(121, 21);
			this.numericUpDownVideoKeyframePeriod.TabIndex = 28;
			this.numericUpDownVideoKeyframePeriod.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			// 
			// checkBoxSmoothing
			// 
			this.checkBoxSmoothing.AutoSize = true;
			this.checkBoxSmoothing.Location = new System.Drawing.Point(104, 153);
			this.checkBoxSmoothing.Name = "checkBoxSmoothing";
			this.checkBoxSmoothing.Size = new System.Drawing.Size(76, 17);
			this.checkBoxSmoothing.TabIndex = 27;
			this.checkBoxSmoothing.Text = "Smoothing";
			this.checkBoxSmoothing.UseVisualStyleBackColor = true;
			// 
			// labelVideoMotionEstimation
			// 
			this.labelVideoMotionEstimation.AutoSize = true;
			this.labelVideoMotionEstimation.Location = new System.Drawing.Point(6, 31);
			this.labelVideoMotionEstimation.Name = "labelVideoMotionEstimation";
			this.labelVideoMotionEstimation.Size = new System.Drawing.Size(95, 13);
			this.labelVideoMotionEstimation.TabIndex = 11;
			this.labelVideoMotionEstimation.Text = "Motion Estimation:";
			// 
			// comboBoxVideoMotionEstimation
			// 
			this.comboBoxVideoMotionEstimation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVideoMotionEstimation.FormattingEnabled = true;
			this.comboBoxVideoMotionEstimation.Location = new System.Drawing.Point(104, 28);
			this.comboBoxVideoMotionEstimation.Name = "comboBoxVideoMotionEstimation";
			this.comboBoxVideoMotionEstimation.Size = new System.Drawing.Size(121, 21);
			this.comboBoxVideoMotionEstimation.TabIndex = 10;
			// 
			// comboBoxVideoDeinterlace
			// 
			this.comboBoxVideoDeinterlace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxVideoDeinterlace.FormattingEnabled = true;
			this.comboBoxVideoDeinterlace.Location = new System.Drawing.Point(104, 54);
			this.comboBoxVideoDeinterlace.Name = "comboBoxVideoDeinterlace";
			this.comboBoxVideoDeinterlace.Size = new System.Drawing.Size(121, 21);
			this.comboBoxVideoDeinterlace.TabIndex = 12;
			// 
			// labelVideoDeinterlace
			// 
			this.labelVideoDeinterlace.AutoSize = true;
			this.labelVideoDeinterlace.Location = new System.Drawing.Point(36, 57);
			this.labelVideoDeinterlace.Name = "labelVideoDeinterlace";
			this.labelVideoDeinterlace.Size = new System.Drawing.Size(65, 13);
			this.labelVideoDeinterlace.TabIndex = 13;
			this.labelVideoDeinterlace.Text = "Deinterlace:";
			// 
			// labelVideoNoiseReduction
			// 
			this.labelVideoNoiseReduction.AutoSize = true;
			this.labelVideoNoiseReduction.Location = new System.Drawing.Point(13, 84);
			this.labelVideoNoiseReduction.Name = "labelVideoNoiseReduction";
			this.labelVideoNoiseReduction.Size = new System.Drawing.Size(88, 13);
			this.labelVideoNoiseReduction.TabIndex = 15;
			this.labelVideoNoiseReduction.Text = "Noise Reduction:";
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.White;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.Location = new System.Drawing.Point(94, 262);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 8;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.Color.White;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(175, 262);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// AdvancedVideoSettings
			// 
			this.ClientSize = new System.Drawing.Size(259, 296);
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxAdvanced);
			this.Name = "AdvancedVideoSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Advanced Video";
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.Controls.SetChildIndex(this.groupBoxAdvanced, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.informationPanel, 0);
			this.bottomPanel.ResumeLayout(false);
			this.groupBoxAdvanced.ResumeLayout(false);
			this.groupBoxAdvanced.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideoKeyframePeriod)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
