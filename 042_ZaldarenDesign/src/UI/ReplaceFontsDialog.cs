using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI;

/// <summary>
/// The replace fonts dialog: a font in use in the project (missing ones in red) and an installed
/// font to put in its place. Replace keeps the dialog open so that several fonts can be replaced;
/// Close ends it. The presenter does the work through the view's events.
/// </summary>
public sealed class ReplaceFontsDialog : BaseDialogForm, IReplaceFontsView
{
	private MetroLabel labelSource;
	private ReplaceFontComboBox sourceComboBox;
	private MetroLabel labelDestination;
	private FormattingFontComboBox destinationComboBox;

	public event EventHandler ReplaceFontRequested;
	public event EventHandler DestinationFontNameChanged;
	public event EventHandler SourceFontNameChanged;

	public ReplaceFontsDialog()
	{
		InitializeComponent();
	}

	public string SourceFontName
	{
		get => sourceComboBox.SelectedItem?.ToString();
		set => sourceComboBox.SelectedIndex = sourceComboBox.FindStringExact(value);
	}

	public string DestinationFontName => destinationComboBox.SelectedFontName;

	public bool EnableReplace
	{
		set => okButton.Enabled = value;
	}

	public string[] InUseFonts
	{
		set => sourceComboBox.InUseFonts = value;
	}

	void IReplaceFontsView.ShowDialog(IWin32Window parentWindow)
	{
		ShowDialog(parentWindow);
	}

	private void InitializeComponent()
	{
		labelSource = new MetroLabel();
		sourceComboBox = new ReplaceFontComboBox();
		labelDestination = new MetroLabel();
		destinationComboBox = new FormattingFontComboBox();
		bottomPanel.SuspendLayout();
		SuspendLayout();
		//
		// labelSource
		//
		labelSource.AutoSize = true;
		labelSource.Location = new System.Drawing.Point(18, 18);
		labelSource.Name = "labelSource";
		labelSource.Text = Properties.Resources.AndReplaceColon;
		//
		// sourceComboBox
		//
		sourceComboBox.Location = new System.Drawing.Point(18, 40);
		sourceComboBox.Name = "sourceComboBox";
		sourceComboBox.Width = 300;
		sourceComboBox.SelectedIndexChanged += (sender, e) => SourceFontNameChanged?.Invoke(this, EventArgs.Empty);
		//
		// labelDestination
		//
		labelDestination.AutoSize = true;
		labelDestination.Location = new System.Drawing.Point(18, 78);
		labelDestination.Name = "labelDestination";
		labelDestination.Text = Properties.Resources.AndWithColon;
		//
		// destinationComboBox
		//
		destinationComboBox.Location = new System.Drawing.Point(18, 100);
		destinationComboBox.Name = "destinationComboBox";
		destinationComboBox.Width = 300;
		destinationComboBox.SelectedIndexChanged += (sender, e) => DestinationFontNameChanged?.Invoke(this, EventArgs.Empty);
		//
		// okButton: Replace, which leaves the dialog open
		//
		okButton.DialogResult = DialogResult.None;
		okButton.Enabled = false;
		okButton.Text = Properties.Resources.ReplacePicture;
		okButton.Click += (sender, e) => ReplaceFontRequested?.Invoke(this, EventArgs.Empty);
		//
		// cancelButton: Close
		//
		cancelButton.Text = Properties.Resources.AndClose;
		//
		// ReplaceFontsDialog
		//
		AcceptButton = null;
		ClientSize = new System.Drawing.Size(336, 140 + BottomPanelHeight);
		Controls.Add(labelSource);
		Controls.Add(sourceComboBox);
		Controls.Add(labelDestination);
		Controls.Add(destinationComboBox);
		Name = "ReplaceFontsDialog";
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = Properties.Resources.ReplaceFonts;
		bottomPanel.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();
	}
}
