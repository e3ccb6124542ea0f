/*
 * Base for chat blocks that offer the user two choices as buttons and send the chosen option as a
 * chat message. Derived classes supply the texts and, for each option, a display and hidden query
 * pair. The base wires the two commands, swaps the input watermark, and treats either button or a
 * typed chat as the end of the choice.
 */
using System;
using System.Windows.Input;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Tools;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks
{
    internal abstract class ChooseContentTypeToolResultBlockViewModelBase : NotifyPropertyChangedSource, IToolResultBlock
    {
        private bool optionSubmitted;
        private readonly IChatMessageService chatMessageService;

        protected ChooseContentTypeToolResultBlockViewModelBase(IChatMessageService chatMessageService)
        {
            this.chatMessageService = chatMessageService;

            chatMessageService.UserChatSubmitted += ChatMessageService_UserChatSubmitted;
            // WatermarkText is read from the base constructor, before any derived constructor body
            // runs, so overrides must not depend on fields set there.
            chatMessageService.SetInputWatermarkText(WatermarkText);

            Option1Command = new AsyncCommand(async () =>
            {
                // Submitted runs first, so OptionSubmitted is already true and the handler
                // detached before the derived class builds its messages.
                Submitted();
                var (displayQueryMessage, queryMessage) = Option1Submitted();
                await chatMessageService.SendChatMessageAsync(displayQueryMessage, queryMessage).ConfigureAwait(false);
            });

            Option2Command = new AsyncCommand(async () =>
            {
                Submitted();
                var (displayQueryMessage, queryMessage) = Option2Submitted();
                await chatMessageService.SendChatMessageAsync(displayQueryMessage, queryMessage).ConfigureAwait(false);
            });
        }

        public ICommand Option1Command { get; }
        public ICommand Option2Command { get; }

        public abstract string FullMessage { get; }
        public abstract string ShortMessage { get; }
        public abstract string Option1ButtonText { get; }
        public abstract string Option2ButtonText { get; }

        public bool OptionSubmitted
        {
            get => optionSubmitted;
            set => SetField(ref optionSubmitted, value);
        }

        protected abstract string WatermarkText { get; }

        protected abstract (string DisplayText, string QueryText) Option1Submitted();

        protected abstract (string DisplayText, string QueryText) Option2Submitted();

        private void ChatMessageService_UserChatSubmitted(object sender, EventArgs e) => Submitted();

        /// <summary>
        /// Reached from either button or from any typed chat; after it runs, later chats no longer
        /// reach this block.
        /// </summary>
        private void Submitted()
        {
            OptionSubmitted = true;
            chatMessageService.RestoreInputWatermarkText();
            chatMessageService.UserChatSubmitted -= ChatMessageService_UserChatSubmitted;
        }

        /// <summary>
        /// Tool arguments and final results are ignored; everything shown comes from the abstract
        /// members.
        /// </summary>
        public void AppendToolArg(string toolArgChunk)
        {
        }

        public void SetFinalResult(ToolResult toolResult)
        {
        }
    }
}
