using System;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat
{
    /// <summary>
    ///     High-level kind of in-band status the chat panel wants to surface while the assistant
    ///     is making progress between visible replies.
    /// </summary>
    public enum ChatActivityKind
    {
        /// <summary>
        ///     The model is processing prompt context before it produces visible reply text.
        /// </summary>
        Thinking,

        /// <summary>
        ///     The model is producing reasoning/thinking content.
        /// </summary>
        Reasoning,

        /// <summary>
        ///     The model invoked one or more tools.
        /// </summary>
        ExecutingTool,
    }

    /// <summary>
    ///     An in-band status shown in the chat panel, with the shortest time it stays visible.
    /// </summary>
    internal sealed class ChatActivity
    {
        /// <summary>
        /// Shared floor for every activity that passes no duration, so a status that ends quickly
        /// still stays up long enough to read instead of flickering.
        /// </summary>
        public static readonly TimeSpan DefaultMinimumDisplayDuration = TimeSpan.FromMilliseconds(400);

        public ChatActivity(ChatActivityKind kind, string text, TimeSpan? minimumDisplayDuration = null)
        {
            Kind = kind;
            Text = text;
            // Only a null argument falls back to the default; an explicit TimeSpan.Zero is kept
            // and gives no minimum at all.
            MinimumDisplayDuration = minimumDisplayDuration ?? DefaultMinimumDisplayDuration;
        }

        public ChatActivityKind Kind { get; }

        public string Text { get; }

        public TimeSpan MinimumDisplayDuration { get; }

        /// <summary>
        /// Each read builds a new instance, so two reads are never the same object and callers must
        /// compare by Kind, not by reference.
        /// </summary>
        public static ChatActivity Thinking => new ChatActivity(ChatActivityKind.Thinking, Resources.AiChatActivityThinking);

        /// <summary>
        /// Labelled "Working" but typed as ExecutingTool, so tool runs share this text unless a
        /// caller builds its own activity.
        /// </summary>
        public static ChatActivity Working => new ChatActivity(ChatActivityKind.ExecutingTool, Resources.AiChatActivityWorking);
    }
}
