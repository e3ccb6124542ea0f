/*
 * Opens a non-modal window that shows a chat's message history and can reload it from a function
 * the caller supplies. The window is its own DataContext, and Messages raises PropertyChanged on
 * every set, so bindings redraw after RefreshCommand calls the function again. CopyCommand writes
 * one CSV row per message, holding role, content and tool calls, each quoted by FormatForCsv.
 */
using Window = System.Windows.Window;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Dialogs;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.Dev;

[DialogAnalyticsIgnore]
internal partial class ChatHistoryViewer : Window, INotifyPropertyChanged
{
    private IReadOnlyList<ChatMessage> messages;
    public IReadOnlyList<ChatMessage> Messages
    {
        get => messages;
        set
        {
            // A null value becomes an empty collection, so the bindings and the copy loop always
            // have something to enumerate.
            messages = value ?? [];
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Messages)));
        }
    }

    private ChatHistoryViewer(Func<IReadOnlyList<ChatMessage>> getMessages)
    {
        InitializeComponent();
        Messages = getMessages() ?? [];
        DataContext = this;

        CopyCommand = new Command(() =>
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (var msg in Messages)
                {
                    sb.AppendLine($"{ChatCopyHelper.FormatForCsv(msg.Role.ToString())},{ChatCopyHelper.FormatForCsv(msg.GetContent())},{ChatCopyHelper.FormatForCsv(msg.GetToolCalls())}");
                }
                Clipboard.SetText(sb.ToString());
            }
            catch { }
        });

        RefreshCommand = new Command(() =>
        {
            // This calls the function again rather than reusing the first list, so messages added
            // since the window opened appear. A null result is turned into an empty list by the
            // setter.
            Messages = getMessages();
        });
    }

    /// <summary>
    /// Show the chat history viewer window.
    /// </summary>
    /// <param name="getMessages">Refresh the messages.</param>
    public static void Show(Func<IReadOnlyList<ChatMessage>> getMessages)
    {
        var viewer = new ChatHistoryViewer(getMessages);
        viewer.Show();
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public ICommand CopyCommand { get; }

    public ICommand RefreshCommand { get; }
}
