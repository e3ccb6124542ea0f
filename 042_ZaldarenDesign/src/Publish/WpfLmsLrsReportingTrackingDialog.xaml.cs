/*
 * Hosts the settings dialog for LMS/LRS reporting and tracking, with a view model as its
 * DataContext and the password box filled and read directly in code. The view model gets a warning
 * callback that shows a WinForms message box owned by this dialog's window. It also gets a
 * delegate that reads the password box. The window's Closing event goes to the view model until
 * Dispose detaches it. Identifier buttons open a translation dialog that edits per-language
 * variants of course and activity identifiers.
 */
using Zaldaren.Design.Publish;
using Zaldaren.Design.Localization.Internal.UI;
using Zaldaren.Runtime.Remoting;
using Zaldaren.Model;
using Zaldaren.Wpf.View;
using System;
using System.Linq;
using System.Net.Mime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Window = System.Windows.Window;

namespace Zaldaren.Design.Publish;

/// <summary>
/// Interaction logic for WpfLmsLrsReportingTrackingDialog.xaml
/// </summary>
public partial class WpfLmsLrsReportingTrackingDialog : DialogWindow, IDisposable
{
	private readonly WpfLmsLrsReportingTrackingViewModel viewModel;

	public WpfLmsLrsReportingTrackingDialog(ILmsData lmsData, IQuizManager quizManager, ReportingOptions options)
	{
		using (new WaitCursor())
		{
			InitializeComponent();

			// The owner window is looked up each time a warning is shown; if the dialog is not yet
			// in a window, GetParentWindow yields null.
			this.viewModel = new(lmsData, quizManager, options, message => MessageBoxEx.ShowWarning(this.GetParentWindow(), message, System.Windows.Forms.MessageBoxButtons.OK));
			DataContext = viewModel;

			if (lmsData is not null)
			{
				if (lmsData.LrsData?.Password is not null)
				{
					// The stored password is only unprotected and shown when both the LMS data and
					// its LRS password are present.
					Password.Password = lmsData.LrsData.GetUnprotectedPassword();
				}
			}

			// The view model pulls the current password through this delegate whenever it needs
			// it, instead of holding a copy.
			viewModel.GetPasswordFromUIFunc = () => Password.Password;

			Closing += viewModel.OnWindowClosing;
		}
	}

	public void Dispose()
	{
		// Detaches the Closing handler before disposing the view model so a later close cannot
		// call into a disposed object.
		Closing -= viewModel.OnWindowClosing;
		viewModel.Dispose();
	}

	/// <summary>
	/// Wraps the WPF window handle as a WinForms owner; returns null when the dialog is not hosted
	/// in a window.
	/// </summary>
	private System.Windows.Forms.IWin32Window GetParentWindow()
	{
		Window window = Window.GetWindow(this);
		if (window is not null)
		{
			var handle = new WindowInteropHelper(window).Handle;
			return new WindowWrapper(handle);
		}

		return null;
	}

	public void GetState(ILmsData lmsData)
	{
		viewModel.GetState(lmsData);
	}
	public void GetState(IQuizManager quizManager)
	{
		viewModel.GetState(quizManager);
	}

	private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
	{
		var javaScript = viewModel.ActorJavaScript;
		var javaScriptType = viewModel.ActorJavaScriptType;
		// The editor works on local copies passed by ref, so cancelling leaves the view model
		// unchanged.
		var result = LrsActorJavaScriptEditorDialog.ShowLrsActorJavaScriptEditorDialog(ref javaScript, ref javaScriptType, ZaldarenApplication.MainForm);
		if (result)
		{
			viewModel.ActorJavaScript = javaScript;
			viewModel.ActorJavaScriptType = javaScriptType;
		}
	}

	private void CourseIdButton_Click(object sender, RoutedEventArgs e)
	{
		// Which text box is edited depends on visibility: the Identifier field first, otherwise
		// the cmi5 course IRI or the xAPI activity id; if none is visible, nothing opens.
		if (viewModel.IdentifierVisibility is Visibility.Visible)
		{
			var previousString = Identifier.Text;

			var result = EditIdentifiers(Properties.Resources.TranslateCourseIdentifiers, Identifier, viewModel.CourseIdentifiers);
			if (result)
			{
				// Change notification fires only on OK with a different value, and receives the
				// old text.
				if (viewModel.CourseIdentifier != previousString)
				{
					viewModel.NotifyCourseIdentifierChanged(previousString);
				}
			}
		}
		else
		{
			if (viewModel.Cmi5 is Visibility.Visible)
			{
				EditIdentifiers(Properties.Resources.TranslateCourseIdentifiers, Cmi5CourseId, viewModel.Cmi5CourseIris);
			}
			else if (viewModel.TinCan is Visibility.Visible)
			{
				EditIdentifiers(Properties.Resources.TranslateActivityIdentifiers, XApiActivityId, viewModel.XApiActivityIds);
			}
		}
	}

	private void Cmi5AssignableUnitIriButton_Click(object sender, RoutedEventArgs e)
	{
		EditIdentifiers(Properties.Resources.TranslateActivityIdentifiers, AuId, viewModel.Cmi5AssignableUnitIris);
	}

	private void LrsActivityIdButton_Click(object sender, RoutedEventArgs e)
	{
		EditIdentifiers(Properties.Resources.TranslateActivityIdentifiers, LrsActivityId, viewModel.XApiActivityIds);
	}

	/// <summary>
	/// Copies the text box into properties.Id, then maps every project language to the current
	/// course id. For languages en (primary) and de with course id C1, the map is {en: C1, de: C1}.
	/// CourseIdentifiers turns that into cached per-language course ids, and these key the variants
	/// read from properties. The primary entry is forced to the text box value before the dialog
	/// opens; on OK it is written back to the box and all variants are stored.
	/// </summary>
	private bool EditIdentifiers(string title, TextBox textBox, ICourseIds properties)
	{
		properties.Id = textBox.Text;

		var courseId = viewModel.IdentifierVisibility is Visibility.Visible ? Identifier.Text : viewModel.CourseIdentifiers.Id;

		var languages = ProjectProvider.Current.Languages;

		var cachedLanguageIdentifiers = viewModel.CourseIdentifiers.GetVariantIdsForCourseId(languages.ToDictionary(lang => lang, lang => courseId));

		var variantIdentifiers = properties.GetVariantIdsForCourseId(cachedLanguageIdentifiers);

		variantIdentifiers[languages.PrimaryLanguage] = textBox.Text;

		var result = AddTranslationsDialog.ShowAddTranslationsDialog(title, variantIdentifiers);
		if (result)
		{
			textBox.Text = variantIdentifiers[languages.PrimaryLanguage];
			properties.SetVariantIdsForCourseId(cachedLanguageIdentifiers, variantIdentifiers, null);
		}
		// Focus returns to the text box whether the dialog was accepted or cancelled.
		textBox.Focus();

		return result;
	}
}
