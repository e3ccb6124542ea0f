/*
 * Prompts for a name and saves the encoder settings of the owning advanced-encoding dialog as an
 * XML file in the user settings folder. The save handler builds the encoder from the parent,
 * checks the trimmed name as a file name, asks before overwriting an existing file, writes the XML
 * and then closes the dialog with OK. Cancel closes it through the button's DialogResult.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

using Zaldaren.IO;
using Zaldaren.Windows.Forms;
using Zaldaren.Common.Video.Encoding.UI.Properties;
using Zaldaren.Video.Encoding;
using Encoder = Zaldaren.Video.Encoding.Encoder;

namespace Zaldaren.Common.Video.Encoding.UI
{
	/// <summary>
	/// Summary description for SaveEncodingSettingsDialog.
	/// </summary>
	public class SaveEncodingSettingsDialog : BaseForm
	{
		private AdvancedEncodingDialog parentDialog = null;	//store the instance of AdvancedEncodingDialog
		private System.ComponentModel.IContainer components;

		public string SettingName
		{
			get{ return this.textBoxSettingsName.Text;}
		}

		public SaveEncodingSettingsDialog(AdvancedEncodingDialog parentDialog)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.parentDialog = parentDialog;
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			// The encoder is built before the name is checked, so it is created even when the save
			// is then refused.
			Encoder currentSetting = this.parentDialog.CreateEncoder();
			string settingsName = this.textBoxSettingsName.Text.Trim();
			// Example: the text "  HD 720 " becomes the file "HD 720.xml", while messages show "HD
			// 720" without the extension.
			string fileName = this.textBoxSettingsName.Text.Trim()+".xml";

			if(!FileHelper.IsLegalName(fileName))
			{
				MessageBoxEx.ShowWarning( string.Format(Properties.Resources.ERROR_SETTINGFILE_INVALID, settingsName), MessageBoxButtons.OK );
				return;
			}

			string saveFilePath = Path.Combine(EncodingSettings.UserSettingsPath, fileName);
			if(File.Exists(saveFilePath))	//Check whether file already exists or not
			{
				string msg = string.Format(Properties.Resources.PROMPT_SETTINGFILE_OVERWRITE, settingsName); 
				// Answering No returns without closing, so the user can type another name.
				if( MessageBoxEx.ShowWarning( msg, MessageBoxButtons.YesNo) == DialogResult.No )
				{
					return;
				}
			}
			//Actually save the file
			Encoder.SaveToXml(currentSetting, saveFilePath);
			// Setting DialogResult closes the modal dialog; the caller can then read SettingName,
			// which returns the text untrimmed.
			this.DialogResult = DialogResult.OK;
		}
		

		#region Visual Studio Generated Code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxSettingsName = new System.Windows.Forms.TextBox();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// textBoxSettingsName
			// 
			this.textBoxSettingsName.Location = new System.Drawing.Point(12, 12);
			this.textBoxSettingsName.Name = "textBoxSettingsName";
			this.textBoxSettingsName.Size = new System.Drawing.Size(205, 20);
			this.textBoxSettingsName.TabIndex = 0;
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(234, 12);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 1;
			this.buttonSave.Text = "Save";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(315, 12);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// SaveEncodingSettingsDialog
			// 
			this.AcceptButton = this.buttonSave;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(402, 50);
			this.ControlBox = false;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.textBoxSettingsName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SaveEncodingSettingsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save Encoding Settings";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.TextBox textBoxSettingsName;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;
		#endregion

	}
}
