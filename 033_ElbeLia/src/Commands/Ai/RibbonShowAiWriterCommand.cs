/*
 * Rewrites existing text with AI Writer. The target is the notes pane, the single selected shape,
 * or the open inline editor. Each path selects all text when nothing is selected, so the writer
 * works on the whole text. Execution passes the subscription gate and the writer-chat attempt
 * before any local editor is opened.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using ElbeLia.Engagement;
using ElbeLia.Shared;
using System.Threading.Tasks;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Configuration.Subscriptions;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Represents the Show AI Writer ribbon command.
    /// </summary>
    internal sealed class RibbonShowAiWriterCommand : ShowAiWriterCommand
    {
        public RibbonShowAiWriterCommand()
        {
            QuickAccessKey = "ME";
            Image = SR.GetSharedImage(SharedImages.RibbonRewriteWithAI16x16);

            // Re-runs Update on formatter context changes, so Enabled follows notes editing,
            // selection and the inline editor.
            FormatterContext.Change += (s, e) => Update();
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            if (!EngagementWindow.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
                return;

            // When the writer chat handles the edit request, nothing further runs. The
            // continuation stays on the captured context for the UI calls that follow.
            if (await TryLaunchWriterChatAsync(WriterChatRequest.EditText, values).ConfigureAwait(true))
                return;

            string initialPrompt = ExtractInitialPrompt(values);

            if (FormatterContext.EditingNotes)
            {
                SelectAllIfEmpty(SlideView.NotesTextBox);

                await ShowAiWriterAsync(
                        SlideView.NotesTextBox,
                        initialPrompt).ConfigureAwait(true);
            }
            else
            {
                var selectedShape = SingleSelectedShape;

                // With no single selected shape, only an open inline editor can be a target.
                // Otherwise the command returns without doing anything.
                if (selectedShape == null)
                {
                    if (SlideView.InplaceEditor.Shape != null)
                    {
                        SelectAllIfEmpty(SlideView.InplaceEditor);

                        await ShowAiWriterAsync(
                            (Zaldaren.Text.Forms.TextPane)SlideView.InplaceEditor.Control,
                            initialPrompt).ConfigureAwait(true);
                    }

                    return;
                }

                if (SlideView.InplaceEditor.Shape == null)
                {
                    // Opens inline editing with Select true, so the shape's text is selected for
                    // rewriting.
                    SlideView.InlineEdit(new EditEventArgs(selectedShape.Layer)
                    {
                        Select = true
                    });
                }
                else
                {
                    SelectAllIfEmpty(SlideView.InplaceEditor);
                }

                await ShowAiWriterAsync(
                        selectedShape,
                        initialPrompt).ConfigureAwait(true);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            var shapeEditorActive = SlideView?.InplaceEditor.Shape != null;
            var notesEditorActive = FormatterContext.EditingNotes && !string.IsNullOrWhiteSpace(SlideView?.NotesTextBox.Text);
            var textShapeSelected = !FormatterContext.EditingNotes && SingleSelectedShape != null;

            // Keeps the base enablement. It also requires rich-text editing and one usable target:
            // an open shape editor, a selected shape outside notes editing, or a notes pane with
            // non-blank text.
            Enabled = Enabled && FormatterContext.EditingRtf && (shapeEditorActive || textShapeSelected || notesEditorActive);
        }

        /// <summary>
        /// Leaves an existing selection alone, so only an empty selection is widened to the whole
        /// document.
        /// </summary>
        private void SelectAllIfEmpty(ITextEditor textEditor)
        {
            if (textEditor.Control.Document.Selection.Length == 0)
                textEditor.Control.SelectAll();
        }
    }
}
