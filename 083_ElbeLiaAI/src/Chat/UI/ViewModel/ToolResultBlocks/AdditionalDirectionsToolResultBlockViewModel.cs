/*
 * Drives a chat block that offers to generate a summary, question or quiz, with optional extra
 * directions from the user. SetContentType fills the displayed texts and the prompts from
 * resources, and changes the chat input watermark. The block finishes in one of two ways: its
 * submit command runs and sends the preset display and hidden prompts, or the user sends any chat
 * message through the service. Both paths go through Submitted, which marks the block done,
 * restores the watermark and unsubscribes from the service event.
 */
using System;
using System.Windows.Input;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.Tools.Args.ContentGenerators;
using ElbeLia.AI.Properties;
using Zaldaren.Wpf;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolResultBlocks
{
    internal sealed class AdditionalDirectionsToolResultBlockViewModel : NotifyPropertyChangedSource, IToolResultBlock
    {
        private bool directionsSubmitted;
        private string? fullMessage;
        private string? shortMessage;
        private string? buttonText;
        private string? inputWatermark;
        private string? displayPrompt;
        private string? hiddenPrompt;
        private readonly IChatMessageService chatMessageService;

        public AdditionalDirectionsToolResultBlockViewModel(IChatMessageService chatMessageService)
        {
            this.chatMessageService = chatMessageService;
            // Subscribed at construction, so a message the user types and sends instead of
            // pressing the button also counts as submitting the directions.
            chatMessageService.UserChatSubmitted += ChatMessageService_UserChatSubmitted;

            SubmitCommand = new AsyncCommand(async () =>
            {
                // Marked done and unsubscribed before sending, so any UserChatSubmitted raised
                // during the send no longer reaches this block.
                Submitted();
                // Sends the preset prompts with no agent chosen; ConfigureAwait(false) means the
                // continuation is not forced back onto the captured context.
                await chatMessageService.SendChatMessageAsync(displayPrompt, hiddenPrompt, KnownAgent.None, null).ConfigureAwait(false);
            });
        }

        /// <summary>
        /// Until this is called, the texts and prompts stay null, so the submit command would send
        /// null prompts.
        /// </summary>
        public void SetContentType(ContentGenerationType contentGenerationType)
        {
            switch (contentGenerationType)
            {
                case ContentGenerationType.Summary:
                    FullMessage = Resources.GenerateSummaryAdditionalDirectionsFullMessage;
                    ShortMessage = Resources.GenerateSummaryAdditionalDirectionsShortMessage;
                    ButtonText = Resources.GenerateAiSummaryButtonText;
                    // The watermark and prompts go into private fields with no change
                    // notification; only this class reads them.
                    inputWatermark = Resources.AdditionalDirectionsInputWatermark;
                    displayPrompt = Resources.GenerateSummaryAdditionalDirectionsDisplayPrompt;
                    hiddenPrompt = Resources.GenerateSummaryAdditionalDirectionsHiddenPrompt;
                    break;
                case ContentGenerationType.Question:
                    FullMessage = Resources.GenerateQuestionAdditionalDirectionsFullMessage;
                    ShortMessage = Resources.GenerateQuestionAdditionalDirectionsShortMessage;
                    ButtonText = Resources.GenerateAiQuestionButtonText;
                    inputWatermark = Resources.GenerateQuestionyEnterTopicInputWatermark;
                    displayPrompt = Resources.GenerateQuestionAdditionalDirectionsDisplayPrompt;
                    hiddenPrompt = Resources.GenerateQuestionAdditionalDirectionsHiddenPrompt;
                    break;
                case ContentGenerationType.Quiz:
                    FullMessage = Resources.GenerateQuizAdditionalDirectionsFullMessage;
                    ShortMessage = Resources.GenerateQuizAdditionalDirectionsShortMessage;
                    ButtonText = Resources.GenerateAiQuizButtonText;
                    inputWatermark = Resources.AdditionalDirectionsInputWatermark;
                    displayPrompt = Resources.GenerateQuizAdditionalDirectionsDisplayPrompt;
                    hiddenPrompt = Resources.GenerateQuizAdditionalDirectionsHiddenPrompt;
                    break;
                default:
                    // Any other content type fails here, before the watermark is changed, leaving
                    // the texts from an earlier call in place.
                    throw new ArgumentOutOfRangeException(
                        nameof(contentGenerationType),
                        contentGenerationType,
                        null
                        );
            }

            // Applied after the switch, so the input shows the hint for the chosen type until
            // Submitted restores the default.
            chatMessageService.SetInputWatermarkText(inputWatermark);
        }

        public ICommand SubmitCommand { get; }

        public bool DirectionsSubmitted
        {
            get => directionsSubmitted;
            set => SetField(ref directionsSubmitted, value);
        }

        public string? FullMessage
        {
            get => fullMessage;
            set => SetField(ref fullMessage, value);
        }

        public string? ShortMessage
        {
            get => shortMessage;
            set => SetField(ref shortMessage, value);
        }

        public string? ButtonText
        {
            get => buttonText;
            set => SetField(ref buttonText, value);
        }

        private void ChatMessageService_UserChatSubmitted(object? sender, EventArgs e)
        {
            Submitted();
        }

        /// <summary>
        /// Removing the handler when it is already detached has no effect, so a repeated call does
        /// not fail on that step.
        /// </summary>
        private void Submitted()
        {
            DirectionsSubmitted = true;
            chatMessageService.RestoreInputWatermarkText();
            // Unsubscribing stops further chat messages from reaching this block and drops the
            // service's reference to it.
            chatMessageService.UserChatSubmitted -= ChatMessageService_UserChatSubmitted;
        }
    }
}
