/*
 * Shows the feedback dialog modally over a WinForms parent window, then reports the outcome to
 * analytics whether or not the user submitted. The view model doubles as the DataContext. After
 * the dialog closes, ReportFeedback sends the selected option and text only when the result was
 * true. Otherwise it sends the no-response marker and empty text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.ProductFeedback;

internal partial class ProductFeedbackDialog
{
    public ProductFeedbackDialog() => InitializeComponent();

    private ProductFeedbackViewModel ViewModel
    {
        get => viewModel;
        set
        {
            viewModel = value;
            // Keeps DataContext pointing at the same object the static methods later read back.
            DataContext = value;
        }
    }

    public static bool ShowProductFeedbackDialog(IWin32Window parentWindow, string analyticsEvent, string question, IList<(string Text, string AnalyticsValue)> options, string context, bool includeOtherOption = true)
    {
        var dialog = new ProductFeedbackDialog { ViewModel = new ProductFeedbackViewModel(question, options, context, includeOtherOption) };
        // A false or null result from the modal dialog both count as not submitted.
        var submitted = dialog.ShowCenteredDialog(parentWindow.Handle) == true;
        ReportFeedback(dialog.ViewModel, analyticsEvent, submitted);
        return submitted;
    }

    private static void ReportFeedback(ProductFeedbackViewModel viewModel, string analyticsEvent, bool submitted)
    {
        Zaldaren.Instances.Analytics.Track(analyticsEvent,
            new Dictionary<string, object?>
            {
                { "project-id", ProjectFile.Current?.Guid.ToString() },
                { "product-feedback-option", submitted ? viewModel.SelectedOption?.AnalyticsValue : ProductFeedbackViewModel.NoResponseAnalyticsValue },
                { "product-feedback-text", submitted ? viewModel.Feedback : string.Empty },
                { "product-feedback-context", viewModel.Context }
            });
    }

    private ProductFeedbackViewModel viewModel;
}
