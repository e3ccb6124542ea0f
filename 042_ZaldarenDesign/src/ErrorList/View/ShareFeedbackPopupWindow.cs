using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Zaldaren.Design.ErrorList.ViewModel;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.ErrorList.View;

/// <summary>
/// The feedback callout of the error list: a borderless window with a box for the feedback text
/// and a button that runs the view model's submit command. Its place and closing are the view
/// model's.
/// </summary>
public sealed class ShareFeedbackPopupWindow : Window
{
    public ShareFeedbackPopupWindow(ShareFeedbackViewModel viewModel)
    {
        DataContext = viewModel;
        WindowStyle = WindowStyle.ToolWindow;
        ResizeMode = ResizeMode.NoResize;
        ShowInTaskbar = false;
        SizeToContent = SizeToContent.WidthAndHeight;
        Title = DesignResources.ShareYourFeedbackDotDotDot;

        var feedbackBox = new TextBox
        {
            AcceptsReturn = true,
            TextWrapping = TextWrapping.Wrap,
            MinHeight = 80,
            Width = 320,
            Margin = new Thickness(0, 0, 0, 8),
        };
        feedbackBox.SetBinding(TextBox.TextProperty, new Binding(nameof(ShareFeedbackViewModel.Feedback))
        {
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
        });

        var submitButton = new Button
        {
            Content = Zaldaren.Wpf.Properties.Resources.Submit,
            HorizontalAlignment = HorizontalAlignment.Right,
            Padding = new Thickness(8, 2, 8, 2),
        };
        submitButton.SetBinding(Button.CommandProperty, new Binding(nameof(ShareFeedbackViewModel.SubmitFeedbackCommand)));

        var panel = new StackPanel { Margin = new Thickness(12) };
        panel.Children.Add(feedbackBox);
        panel.Children.Add(submitButton);
        Content = panel;
    }
}
