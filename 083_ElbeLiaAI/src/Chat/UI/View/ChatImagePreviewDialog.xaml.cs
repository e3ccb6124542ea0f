/*
 * Opens a modal preview window whose DataContext is a tool view model, centered on a native parent
 * window handle; a null view model opens nothing.
 */
using System.Windows;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using Zaldaren.Wpf.View;
using System;

namespace ElbeLia.AI.Chat.UI.View;

internal sealed partial class ChatImagePreviewDialog : DialogWindow
{
    public ChatImagePreviewDialog(ToolViewModelBase viewModel)
    {
        InitializeComponent();

        DataContext = viewModel;
    }

    public static void ShowDialog(IntPtr parentWindowHandle, ToolViewModelBase? viewModel)
    {
        if (viewModel == null)
        {
            return;
        }

        new ChatImagePreviewDialog(viewModel).ShowCenteredDialog(parentWindowHandle);
    }
}
