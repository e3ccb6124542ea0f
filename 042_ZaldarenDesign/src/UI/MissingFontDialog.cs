using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI;

/// <summary>
/// Lists the fonts a project uses that are not installed; the one choice is to continue opening the
/// project (the fonts can then be replaced).
/// </summary>
public sealed class MissingFontDialog : BaseDialogForm
{
	private MetroLabel labelMessage;
	private ListBox fontListBox;

	public MissingFontDialog(IEnumerable<string> missingFontNames)
	{
		InitializeComponent();
		fontListBox.Items.AddRange(missingFontNames.Cast<object>().ToArray());
	}

	public IReadOnlyList<string> GetMissingFontNames()
	{
		return fontListBox.Items.Cast<string>().ToList();
	}

	/// <summary>
	/// Answers the dialog as its continue button does.
	/// </summary>
	public void ContinueOpening()
	{
		okButton.PerformClick();
	}

	private void InitializeComponent()
	{
		labelMessage = new MetroLabel();
		fontListBox = new ListBox();
		bottomPanel.SuspendLayout();
		SuspendLayout();
		//
		// labelMessage
		//
		labelMessage.AutoSize = true;
		labelMessage.Location = new System.Drawing.Point(18, 18);
		labelMessage.Name = "labelMessage";
		labelMessage.Text = Properties.Resources.MissingFontsMessage;
		//
		// fontListBox
		//
		fontListBox.Location = new System.Drawing.Point(18, 42);
		fontListBox.Name = "fontListBox";
		fontListBox.SelectionMode = SelectionMode.None;
		fontListBox.Size = new System.Drawing.Size(300, 120);
		//
		// okButton: continue opening
		//
		okButton.Text = Properties.Resources.ContinueOpening;
		cancelButton.Visible = false;
		//
		// MissingFontDialog
		//
		ClientSize = new System.Drawing.Size(336, 180 + BottomPanelHeight);
		Controls.Add(labelMessage);
		Controls.Add(fontListBox);
		Name = "MissingFontDialog";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = Properties.Resources.MissingFonts;
		bottomPanel.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();
	}
}
