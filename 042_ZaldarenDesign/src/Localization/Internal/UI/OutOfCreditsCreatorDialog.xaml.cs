/*
 * Shows a modal dialog that tells the user to contact a super admin, and reports which of its two
 * buttons was used. The constructor fills the body text, avatar, accessible name and help text
 * from the admin. Each click handler records a choice before closing.
 */
using Zaldaren.Wpf.View;
using System.Windows;

namespace Zaldaren.Design.Localization.Internal.UI;

internal partial class OutOfCreditsCreatorDialog : DialogWindow
{
	private readonly string adminEmailAddress;
	private OutOfCreditsChoice choice;

	public OutOfCreditsCreatorDialog(SuperAdmin superAdmin, string bodyText) : base()
	{
		InitializeComponent();

		adminEmailAddress = superAdmin.EmailAddress;

		// Use the provided body text as the dialog body and set it as accessible help text.
		BodyText.Text = bodyText;
		System.Windows.Automation.AutomationProperties.SetHelpText(this, bodyText);

		AvatarBrush.ImageSource = AdminAvatar.Build(superAdmin.Avatar);

		System.Windows.Automation.AutomationProperties.SetName(EmailAdminButton,
			string.Format(System.Globalization.CultureInfo.CurrentCulture, Zaldaren.Design.Properties.Resources.LocalizationOutOfCreditsEmailAdminButtonAccessibleName, superAdmin.DisplayName));
		System.Windows.Automation.AutomationProperties.SetHelpText(EmailAdminButton, superAdmin.EmailAddress);

		DataContext = superAdmin;

		// Called after all content and the DataContext are set, so the width fits the filled-in
		// footer.
		DialogFooterWidth.ExpandToFitFooter(this);
	}

	public static OutOfCreditsChoice ShowOutOfCreditsDialog(nint parentWindow, SuperAdmin superAdmin, string bodyText)
	{
		OutOfCreditsCreatorDialog dialog = new OutOfCreditsCreatorDialog(superAdmin, bodyText);
		dialog.ShowCenteredDialog(parentWindow);
		// If the dialog is closed without a button, choice keeps the enum's default value.
		return dialog.choice;
	}

	private void EmailAdmin_Click(object sender, RoutedEventArgs e)
	{
		choice = OutOfCreditsChoice.EmailAdmin;
		// Opens the user's mail handler with a mailto link to the admin address.
		CommonUtils.OpenLink("mailto:" + adminEmailAddress);
		RequestClose(true);
	}

	private void PublishSourceLanguageOnly_Click(object sender, RoutedEventArgs e)
	{
		choice = OutOfCreditsChoice.PublishSourceLanguageOnly;
		RequestClose(true);
	}
}
