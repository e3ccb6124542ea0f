/*
 * A dialog that shows one after image against a before image the user can pick from a list, with
 * one button for each action the caller supplies. Clicking a button records that action in
 * ChosenAction and closes the dialog with true. Escape closes an open details popup first, and
 * otherwise closes the dialog with false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zaldaren.Wpf.View.ImageComparison;

public sealed partial class ImageComparisonWindow : DialogWindow
{
    public ImageComparisonWindow(
        IReadOnlyList<ImageComparisonImage> beforeImages,
        ImageComparisonImage afterImage,
        IReadOnlyList<ImageComparisonAction> actions)
    {
        InitializeComponent();

        Comparison.AfterImage = afterImage.Image;
        Comparison.AfterLabel = afterImage.Label;
        // The picker appears only when there is more than one candidate to choose from.
        BeforeChoicesPanel.Visibility = beforeImages.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
        BeforeChoices.ItemsSource = beforeImages;
        // Selecting index 0 raises SelectionChanged when the list is not empty, which loads the
        // first candidate into the comparison control.
        BeforeChoices.SelectedIndex = 0;

        foreach (ImageComparisonAction action in actions)
        {
            ActionButtons.Children.Add(CreateActionButton(action));
        }
    }

    public ImageComparisonAction? ChosenAction { get; private set; }

    public string? Details
    {
        // Setting this to null or an empty string hides the details button.
        get => DetailsButton.Text;
        set
        {
            DetailsButton.Text = value;
            DetailsButton.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
        }
    }

    public string DetailsLabel
    {
        get => DetailsButton.Label;
        set => DetailsButton.Label = value;
    }

    protected override void OnContentRendered(EventArgs e)
    {
        base.OnContentRendered(e);
        Comparison.FocusDivider();
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Zoom and pan shortcuts are tried first, so they work wherever focus is inside the
        // window.
        if (Comparison.HandleViewShortcut(e))
        {
            return;
        }

        if (e.Key != Key.Escape)
        {
            return;
        }

        // When ClosePopup returns false, the dialog closes with a false result. Either way the key
        // is marked handled.
        if (!DetailsButton.ClosePopup())
        {
            RequestClose(false);
        }

        e.Handled = true;
    }

    private void OnBeforeChoicesSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (BeforeChoices.SelectedItem is ImageComparisonImage selected)
        {
            Comparison.BeforeImage = selected.Image;
            Comparison.BeforeLabel = selected.Label;
        }
    }

    private Button CreateActionButton(ImageComparisonAction action)
    {
        Button button = new()
        {
            Margin = new Thickness(12, 0, 0, 0),
            Content = action.Label,
            IsEnabled = action.IsEnabled
        };
        // Primary actions use the RoundedButton style and all others use SecondaryRoundedButton.
        // The first action button gets a 12-unit left margin like the others.
        button.Style = (Style)FindResource(action.IsPrimary ? "RoundedButton" : "SecondaryRoundedButton");
        button.Click += (_, _) => Choose(action);
        return button;
    }

    private void Choose(ImageComparisonAction action)
    {
        // The action is recorded before closing, so callers can read ChosenAction once the dialog
        // returns.
        ChosenAction = action;
        RequestClose(true);
    }
}
