/*
 * Opens a non-modal window that shows a list of debug items. The window is its own DataContext. A
 * command copies every item to the clipboard as CSV rows of time, type and message.
 */
using Window = System.Windows.Window;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Dialogs;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.Dev;

[DialogAnalyticsIgnore]
internal partial class ChatDebugViewer : Window
{
    private ChatDebugViewer(List<DebugItem> items)
    {
        InitializeComponent();
        Items = items ?? new List<DebugItem>();

        // Setup copy command
        CopyCommand = new Command(() =>
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (var item in Items)
                {
                    // Each field is passed through FormatForCsv, so a message "a\r\nb" becomes "a
                    // b" in quotes and stays on one CSV row.
                    sb.AppendLine($"{ChatCopyHelper.FormatForCsv(item.TimeString)},{ChatCopyHelper.FormatForCsv(item.TypeString)},{ChatCopyHelper.FormatForCsv(item.Message)}");
                }
                // Exceptions from formatting or the clipboard are caught and ignored.
                Clipboard.SetText(sb.ToString());
            }
            catch { }
        });

        DataContext = this;
    }

    /// <summary>
    /// Show the debug viewer window.
    /// </summary>
    public static void Show(List<DebugItem> items)
    {
        var viewer = new ChatDebugViewer(items);
        viewer.Show();
    }

    public List<DebugItem> Items { get; }

    public ICommand CopyCommand { get; }
}
