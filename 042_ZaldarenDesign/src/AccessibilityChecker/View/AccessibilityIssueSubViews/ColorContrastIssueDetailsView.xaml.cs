/*
 * Keeps the color contrast details in step with a ColorContrastIssueViewModel for assistive
 * technology. Data context changes, Loaded and Unloaded all go through one subscription method. As
 * a result, the view listens to the view model's PropertyChanged and FocusCorrectionRequested
 * events only while it is loaded and bound. A change to ContrastStatusSummary is announced as a
 * live-region change. A focus request moves focus to the first enabled editing control, or to the
 * summary text if none is enabled.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Zaldaren.Design.AccessibilityChecker.ViewModel.AccessibilityIssueSubViewModels;
using Zaldaren.Design;

namespace Zaldaren.Design.AccessibilityChecker.View.AccessibilityIssueSubViews;

public partial class ColorContrastIssueDetailsView
{
    private ColorContrastIssueViewModel? viewModel;

    public ColorContrastIssueDetailsView()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        => UpdateViewModelSubscription(e.NewValue as ColorContrastIssueViewModel);

    private void OnLoaded(object sender, RoutedEventArgs e)
        => UpdateViewModelSubscription(DataContext as ColorContrastIssueViewModel);

    /// <summary>
    /// Passing null detaches both handlers, so the view model's events stop referencing this view
    /// once it is unloaded.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
        => UpdateViewModelSubscription(null);

    private void UpdateViewModelSubscription(ColorContrastIssueViewModel? newViewModel)
    {
        // Loaded often follows DataContextChanged with the same view model, and returning here
        // keeps the handlers from being attached twice.
        if (ReferenceEquals(viewModel, newViewModel))
            return;

        if (viewModel != null)
        {
            viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            viewModel.FocusCorrectionRequested -= OnFocusCorrectionRequested;
        }

        viewModel = newViewModel;

        if (viewModel != null)
        {
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
            viewModel.FocusCorrectionRequested += OnFocusCorrectionRequested;
        }
    }

    private void OnFocusCorrectionRequested(object? sender, EventArgs e)
    {
        if (TextColorButton.IsEnabled)
            TextColorButton.Focus();
        else if (FillColorButton.IsEnabled)
            FillColorButton.Focus();
        else if (FontSizeControl.IsEnabled)
            FontSizeControl.Focus();
        else
            ContrastStatusSummaryTextBlock.Focus();
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ColorContrastIssueViewModel.ContrastStatusSummary))
            AnnounceContrastStatusSummary();
    }

    private void AnnounceContrastStatusSummary()
    {
        // The automation name is refreshed from its binding first, so the live-region event
        // reports the new summary instead of the previous text.
        ContrastStatusSummaryTextBlock.GetBindingExpression(AutomationProperties.NameProperty)?.UpdateTarget();

        // The element's existing automation peer is reused, and one is created only if none exists
        // yet.
        var peer = UIElementAutomationPeer.FromElement(ContrastStatusSummaryTextBlock)
            ?? UIElementAutomationPeer.CreatePeerForElement(ContrastStatusSummaryTextBlock);

        peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }
}
