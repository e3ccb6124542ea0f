/*
 * Dialog that renames a layout or master slide. Show fills the box with the layout's display name,
 * and the OK button closes the dialog only when the trimmed text isn't empty, so an OK result
 * always carries a name that is written back to the layout.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Metro;

using Zaldaren.Globalization;

namespace Zaldaren.Design.UI;

public sealed class RenameLayout : BaseDialogForm
{
	private readonly System.ComponentModel.IContainer components = null;
	private MetroLabel labelName;
	private MetroTextBox textBoxName;

	protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.d8f52161d145_TheNameYouTypeHereWill;

	public RenameLayout()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	public static bool Show(IBaseLayout layout)
	{
		using RenameLayout renameLayout = new RenameLayout();

		if (layout is IMasterSlide)
		{
			// A master slide gets its own label text; other layouts keep the designer's label.
			renameLayout.labelName.Text = Properties.Resources.AndMasterNameColon;
		}

		renameLayout.textBoxName.Text = Zaldaren.Design.Layout.GetLayoutDisplayName(layout.Name);

		if (renameLayout.ShowDialog() == DialogResult.OK)
		{
			// Stored trimmed, so "  Title " becomes "Title".
			layout.Name = renameLayout.textBoxName.Text.Trim();
			return true;
		}

		return false;
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		// The OK button has no DialogResult of its own, so a blank name leaves the dialog open.
		if (textBoxName.Text.Trim().Length > 0)
		{
			DialogResult = DialogResult.OK;
		}
	}

	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(Zaldaren.Design.UI.RenameLayout));
		labelName = new Zaldaren.Windows.Forms.Metro.MetroLabel();
		textBoxName = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
		bottomPanel.SuspendLayout();
		SuspendLayout();
		//
		// bottomPanel
		//
		resources.ApplyResources(bottomPanel, "bottomPanel");
		//
		// cancelButton
		//
		resources.ApplyResources(cancelButton, "cancelButton");
		//
		// okButton
		//
		resources.ApplyResources(okButton, "okButton");
		okButton.DialogResult = System.Windows.Forms.DialogResult.None;
		okButton.Click += okButton_Click;
		//
		// learnMoreLabel
		//
		resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
		//
		// labelName
		//
		resources.ApplyResources(labelName, "labelName");
		labelName.Name = "labelName";
		//
		// textBoxName
		//
		resources.ApplyResources(textBoxName, "textBoxName");
		textBoxName.Name = "textBoxName";
		//
		// RenameLayout
		//
		resources.ApplyResources(this, "$this");
		Controls.Add(textBoxName);
		Controls.Add(labelName);
		Name = "RenameLayout";
		Controls.SetChildIndex(labelName, 0);
		Controls.SetChildIndex(textBoxName, 0);
		Controls.SetChildIndex(bottomPanel, 0);
		bottomPanel.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();

	}
}
