using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Wpf.View;
using DialogResult = System.Windows.Forms.DialogResult;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.ErrorList.View;

/// <summary>
/// Asks, when the error list closes with chosen but unapplied layout actions, whether to apply
/// them (Yes), drop them (No) or keep the list open (Cancel). Its buttons run the commands of
/// <see cref="SaveChangesDialogViewModel"/>, which hold the answer.
/// </summary>
public sealed class SaveChangesDialog : DialogWindow
{
    private SaveChangesDialog(SaveChangesDialogViewModel viewModel)
    {
        DataContext = viewModel;
        Title = DesignResources.ErrorListSaveChangesCaption;
        SizeToContent = SizeToContent.WidthAndHeight;
        ResizeMode = ResizeMode.NoResize;
        WindowStartupLocation = WindowStartupLocation.CenterOwner;

        var saveButton = CreateButton(DesignResources.ErrorListSaveAndClose, viewModel.SaveAndClose);
        saveButton.IsDefault = true;
        // The save command only records the answer, so the dialog closes itself.
        saveButton.Click += (_, _) => DialogResult = true;
        var cancelButton = CreateButton(DesignResources.ErrorListCancelClose, viewModel.Cancel);
        cancelButton.IsCancel = true;

        var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        buttons.Children.Add(saveButton);
        buttons.Children.Add(CreateButton(DesignResources.ErrorListCloseWithoutSaving, viewModel.CloseWithoutSaving));
        buttons.Children.Add(cancelButton);

        var panel = new StackPanel { Margin = new Thickness(16) };
        panel.Children.Add(new System.Windows.Controls.TextBlock
        {
            Text = DesignResources.ErrorListSaveChangesMessage,
            TextWrapping = TextWrapping.Wrap,
            MaxWidth = 420,
            Margin = new Thickness(0, 0, 0, 16),
        });
        panel.Children.Add(buttons);
        Content = panel;
    }

    private Button CreateButton(string text, System.Windows.Input.ICommand command) => new()
    {
        Content = text,
        Command = command,
        CommandParameter = this,
        MinWidth = 88,
        Margin = new Thickness(8, 0, 0, 0),
        Padding = new Thickness(8, 2, 8, 2),
    };

    /// <summary>
    /// Shows the dialog over the window <paramref name="owner"/> and returns the answer; closing
    /// the dialog otherwise counts as Cancel.
    /// </summary>
    public static DialogResult ShowSaveChangesDialog(IntPtr owner)
    {
        var viewModel = new SaveChangesDialogViewModel();
        var dialog = new SaveChangesDialog(viewModel);
        new WindowInteropHelper(dialog).Owner = owner;
        dialog.ShowDialog();
        return viewModel.DialogResult;
    }
}
