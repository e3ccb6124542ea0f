/*
 * A base view model for a chat tool that offers the user two choices, either as buttons or through
 * typing a reply. Each option command first marks the prompt as answered, then asks the subclass
 * for a full and a short message and sends both through the chat message service. A chat message
 * the user submits directly also counts as an answer. Answering sets OptionSubmitted, restores the
 * input watermark and unsubscribes from the submit event, so a later message no longer affects
 * this prompt.
 */
using System;
using System.Windows.Input;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Tools;
using Zaldaren.Undo;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    internal abstract class ChooseContentTypeToolViewModelBase : ToolViewModelBase
    {
        /// <summary>
        /// Shared with the commands and the submit handler, which all report back to the same chat.
        /// </summary>
        private readonly IChatMessageService chatMessageService;

        public abstract string FullMessage { get; }
        public abstract string ShortMessage { get; }
        public abstract string Option1ButtonText { get; }
        public abstract string Option2ButtonText { get; }
        protected abstract string WatermarkText { get; }

        protected abstract (string message, string messageShort) Option1Submitted();
        protected abstract (string message, string messageShort) Option2Submitted();

        public ICommand Option1Command { get; }
        public ICommand Option2Command { get; }

        private bool optionSubmitted;
        public bool OptionSubmitted { get => optionSubmitted; set => SetField(ref optionSubmitted, value); }

        protected ChooseContentTypeToolViewModelBase(IChatMessageService chatMessageService, IStorylineContext storylineContext, IUndoGroup undoGroup)
            : base(storylineContext, undoGroup)
        {
            this.chatMessageService = chatMessageService;
            // The subscription stays live until an option is chosen, a message is submitted or the
            // view model is disposed.
            chatMessageService.UserChatSubmitted += ChatMessageService_UserChatSubmitted;
            // WatermarkText is read inside the base constructor, so a subclass override runs
            // before that subclass's constructor body.
            chatMessageService.SetInputWatermarkText(WatermarkText);

            Option1Command = new AsyncCommand(async () =>
            {
                // Submitted runs before the subclass builds the message, so the prompt is marked
                // answered even if building or sending throws.
                Submitted();
                (string message, string messageShort) = Option1Submitted();
                await chatMessageService.SendChatMessageAsync(message, messageShort).ConfigureAwait(false);
            });

            Option2Command = new AsyncCommand(async () =>
            {
                Submitted();
                (string message, string messageShort) = Option2Submitted();
                await chatMessageService.SendChatMessageAsync(message, messageShort).ConfigureAwait(false);
            });
        }

        public void AppendToolArg(string toolArgChunk)
        {
        }

        public void SetFinalResult(IToolResult toolResult)
        {
        }

        public override void Dispose()
        {
            // Removing a handler that Submitted already removed does nothing, so disposing after
            // an answer is harmless.
            chatMessageService.UserChatSubmitted -= ChatMessageService_UserChatSubmitted;
            base.Dispose();
        }

        private void ChatMessageService_UserChatSubmitted(object sender, EventArgs e)
        {
            Submitted();
        }

        private void Submitted()
        {
            // Submitted can run more than once, for example from a command and then an event;
            // setting true again and unsubscribing again change nothing.
            OptionSubmitted = true;
            chatMessageService.RestoreInputWatermarkText();
            chatMessageService.UserChatSubmitted -= ChatMessageService_UserChatSubmitted;
        }
    }
}
