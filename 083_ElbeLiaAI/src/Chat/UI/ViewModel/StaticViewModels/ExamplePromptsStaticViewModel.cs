/*
 * Drives the example-prompt buttons in chat. Two async commands send a predefined display prompt
 * and hidden chat prompt to the FallbackAndHelp agent through the chat message service, each
 * tagged with an analytics entry that names the prompt. The buttons appear once streaming
 * completes and hide on the first user submission, after which the handler unsubscribes.
 * IsInitialMessage chooses between the "some ideas" and "more ideas" texts for both the button
 * label and the prompts.
 */
using System.Diagnostics.CodeAnalysis;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.UI.ViewModel.StaticViewModels;

/// <summary>
/// Represents a static view model that displays a set of suggested example prompts for user interaction within the chat
/// interface.
/// </summary>
/// <remarks>This view model provides standard prompt suggestions that users can click to generate new ideas or
/// learn about recent features. It also tracks when a user submits a chat message, allowing the interface to adapt
/// accordingly. Implements both static content and streaming tool view model interfaces to support dynamic updates in
/// chat-based applications.</remarks>
[SuppressMessage("ReSharper", "LocalizableElement")]
internal sealed class ExamplePromptsStaticViewModel : NotifyPropertyChangedSource, IStaticViewModel, IStreamingToolViewModel, INotifyStreamingComplete
{
    // Non-localized ids.
    private const string GiveMeSomeIdeasName = "give_me_some_ideas";
    private const string GiveMeMoreIdeasName = "give_me_more_ideas";
    private const string WhatsNewName = "whats_new";
    
    /// <summary>
    /// Starts false, so the buttons stay hidden until NotifyStreamingComplete runs.
    /// </summary>
    private bool buttonsVisible;
    /// <summary>
    /// Starts true, so the first ideas request uses the "some ideas" texts.
    /// </summary>
    private bool isInitialMessage = true;
    
    private readonly IChatMessageService chatMessageService;

    /// <summary>
    /// Both accessors discard the handler, so subscribers are never called; this view model streams
    /// no content.
    /// </summary>
    event EventHandler IStreamingToolViewModel.ContentAdded
    {
        add { }
        remove { }
    }
    
    public string Id { get; set; }
    public bool IsInitialMessage
    {
        get => this.isInitialMessage;
        set
        {
            // IdeasButtonText is derived from this flag, so its binding must be told to refresh;
            // the flag itself raises no notification.
            this.isInitialMessage = value;
            NotifyPropertyChanged(nameof(IdeasButtonText));
        }
    }

    public System.Windows.Input.ICommand GiveMeIdeasCommand { get; }

    public System.Windows.Input.ICommand WhatsNewCommand { get; }
    
    public bool ButtonsVisible
    {
        get => this.buttonsVisible;
        set => this.SetField(ref this.buttonsVisible, value);
    }
    
    public string IdeasButtonText => this.IsInitialMessage ? Properties.Resources.ExamplePromptSomeIdeasButtonText : Properties.Resources.ExamplePromptsMoreIdeasButtonText;
    
    public ExamplePromptsStaticViewModel(IChatMessageService chatMessageService)
    {
        this.chatMessageService = chatMessageService;

        chatMessageService.UserChatSubmitted += this.ChatMessageService_UserChatSubmitted;
        
        // The lambda reads IsInitialMessage when the command runs, not at construction, so the
        // prompts and analytics match the flag at click time.
        this.GiveMeIdeasCommand = new Zaldaren.Wpf.AsyncCommand(async() =>
        {
            await chatMessageService.SendChatMessageAsync(
                displayPrompt: this.IsInitialMessage
                    ? Properties.Resources.ExamplePromptsSomeIdeasDisplayPrompt
                    : Properties.Resources.ExamplePromptsMoreIdeasDisplayPrompt,
                chatPrompt: this.IsInitialMessage
                    ? Properties.Resources.ExamplePromptsSomeIdeasHiddenPrompt
                    : Properties.Resources.ExamplePromptsMoreIdeasHiddenPrompt,
                knownAgent: KnownAgent.FallbackAndHelp,
                imageAttachments: null,
                customPromptAnalytics: GetGiveMeIdeasAnalytics()
            ).ConfigureAwait(false);
        });
        
        this.WhatsNewCommand = new Zaldaren.Wpf.AsyncCommand(async() =>
        {
            await chatMessageService.SendChatMessageAsync(
                displayPrompt: Properties.Resources.ExamplePromptsWhatsNewDisplayPrompt,
                chatPrompt: Properties.Resources.ExamplePromptsWhatsNewHiddenPrompt,
                knownAgent: KnownAgent.FallbackAndHelp,
                imageAttachments: null,
                customPromptAnalytics: GetWhatsNewAnalytics()
            ).ConfigureAwait(false);
        });
    }
    
    /// <summary>
    /// Tool argument chunks are ignored because the prompts are fixed resources.
    /// </summary>
    public void AppendToolArg(string toolArgChunk)
    {
    }
    
    /// <summary>
    /// The message text is not used; completion only reveals the buttons.
    /// </summary>
    public void NotifyStreamingComplete(string message)
    {
        this.ButtonsVisible = true;
    }

    private void ChatMessageService_UserChatSubmitted(object sender, EventArgs e)
    {
        // Unsubscribing first makes this run once, so later submissions leave ButtonsVisible alone
        // and the service drops its reference to this view model.
        this.chatMessageService.UserChatSubmitted -= this.ChatMessageService_UserChatSubmitted;
        this.ButtonsVisible = false;
    }
    
    /// <summary>
    /// With IsInitialMessage true this yields {"predefined_prompt": "give_me_some_ideas"}, and with
    /// it false "give_me_more_ideas".
    /// </summary>
    private IDictionary<string, object> GetGiveMeIdeasAnalytics()
    {
        return new Dictionary<string, object>
        {
            { "predefined_prompt", this.IsInitialMessage ? GiveMeSomeIdeasName : GiveMeMoreIdeasName },
        };
    }
    
    private static IDictionary<string, object> GetWhatsNewAnalytics()
    {
        return new Dictionary<string, object>
        {
            { "predefined_prompt", WhatsNewName },
        };
    }
}
