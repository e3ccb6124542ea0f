/*
 * Shows a modal one-field text prompt on a MetroDialog whose layout is loaded from resources. The
 * static Show overloads create, fill, run and dispose a dialog. They pass the edited text back
 * through a ref parameter only when the user confirms.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
	public sealed class InputDialog : MetroDialog
	{
		private MetroLabel labelName;
		private MetroTextBox textBoxValue;
		private MetroLabel labelDescription;
		private readonly System.ComponentModel.IContainer components;

		internal InputDialog()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Public API

		#region Methods

		#region Static

		#region Show

		public static bool Show(string caption, string prompt, ref string value)
		{
			// The description label is left empty.
			return Show(caption, string.Empty, prompt, ref value);
		}

		public static bool Show(string caption, string description, string prompt, ref string value)
		{
			// The dialog is disposed on every path, including after Cancel.
			using(InputDialog dialog = new InputDialog())
			{
				dialog.Text = caption;
				dialog.labelDescription.Text = description;
				dialog.labelName.Text = prompt;

				Rectangle bounds = dialog.textBoxValue.Bounds;
				// Keeps the top, right and bottom edges but moves the left edge to 4 pixels past
				// the prompt label, so a longer prompt narrows the box.
				dialog.textBoxValue.Bounds = Rectangle.FromLTRB(dialog.labelName.Right + 4, bounds.Top, bounds.Right, bounds.Bottom);
				dialog.textBoxValue.Text = value;

				if(dialog.ShowDialog() == DialogResult.OK)
				{
					// value keeps what the caller passed in unless OK was chosen.
					value = dialog.textBoxValue.Text;
					return true;
				}
			}
			return false;
		}

		#endregion

		#endregion

		#endregion

		#endregion

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(InputDialog));
			this.labelName = new MetroLabel();
			this.textBoxValue = new MetroTextBox();
			this.labelDescription = new MetroLabel();
			this.bottomPanel.SuspendLayout();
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
			// labelName
			// 
			resources.ApplyResources(this.labelName, "labelName");
			this.labelName.Name = "labelName";
			// 
			// textBoxValue
			// 
			resources.ApplyResources(this.textBoxValue, "textBoxValue");
			this.textBoxValue.Name = "textBoxValue";
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// InputDialog
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.textBoxValue);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.labelName);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "InputDialog";
			this.Controls.SetChildIndex(this.labelName, 0);
			this.Controls.SetChildIndex(this.labelDescription, 0);
			this.Controls.SetChildIndex(this.textBoxValue, 0);
			this.Controls.SetChildIndex(this.bottomPanel, 0);
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
