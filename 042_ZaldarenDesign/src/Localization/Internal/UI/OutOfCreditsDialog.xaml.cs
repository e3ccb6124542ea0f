/*
 * Modal dialog offering to open a credit allocation page or publish only the source language, and
 * returning the chosen option once it closes.
 */
using Zaldaren.Wpf.View;
using System.Windows;

namespace Zaldaren.Design.Localization.Internal.UI;

internal partial class OutOfCreditsDialog : DialogWindow
{
	private readonly string creditAllocationUrl;
	private OutOfCreditsChoice choice;

	public OutOfCreditsDialog(string creditAllocationUrl, string bodyText) : base()
	{
		InitializeComponent();

		this.creditAllocationUrl = creditAllocationUrl;

		BodyText.Text = bodyText;
		// Also sets the text as the window's automation help text for screen readers.
		System.Windows.Automation.AutomationProperties.SetHelpText(this, bodyText);

		DialogFooterWidth.ExpandToFitFooter(this);
	}

	public static OutOfCreditsChoice ShowOutOfCreditsDialog(nint parentWindow, string creditAllocationUrl, string bodyText)
	{
		OutOfCreditsDialog dialog = new OutOfCreditsDialog(creditAllocationUrl, bodyText);
		dialog.ShowCenteredDialog(parentWindow);
		// Without a button click, the enum's default value is returned.
		return dialog.choice;
	}

	private void GoToCreditAllocation_Click(object sender, RoutedEventArgs e)
	{
		choice = OutOfCreditsChoice.GoToCreditAllocation;
		// Opens the stored URL, then closes the dialog.
		CommonUtils.OpenLink(creditAllocationUrl);
		RequestClose(true);
	}

	private void PublishSourceLanguageOnly_Click(object sender, RoutedEventArgs e)
	{
		choice = OutOfCreditsChoice.PublishSourceLanguageOnly;
		RequestClose(true);
	}
}
