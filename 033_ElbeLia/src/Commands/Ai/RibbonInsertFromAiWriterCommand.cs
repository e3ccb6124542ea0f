/*
 * Inserts AI Writer text at the spot the user is editing: the notes pane, a selected editable
 * shape, an already open inline editor, or a newly created text box. Execution first passes the
 * subscription gate and lets the writer chat take the request. Only when the chat declines does
 * the command pick a target, move the caret so nothing stays selected, and await ShowAiWriterAsync
 * on that target.
 */
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using ElbeLia.Engagement;
using Zaldaren.Text.Forms;
using Zaldaren.Undo;
using System.Linq;
using System.Threading.Tasks;
using SlidesResources = ElbeLia.Properties.Resources;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Represents the Insert From AI Writer ribbon command.
    /// </summary>
    internal sealed class RibbonInsertFromAiWriterCommand : ShowAiWriterCommand
    {
        public RibbonInsertFromAiWriterCommand()
        {
            QuickAccessKey = "MI";
            Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.ViewChanged;
            Image = StockResources.GetSharedImage(StockImages.RibbonAiWriter16x16);
            // Recomputes Enabled and the tooltip whenever the formatter context changes, for
            // example when editing moves between the slide and the notes pane.
            FormatterContext.Change += (_, _) => Update();
        }

        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => SlidesResources.RibbonInsertFromAiWriterCommandText;

        /// <summary>
        /// Gets the tooltip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                if (IsWriterChatHidden)
                    return ElbeLia.AI.Properties.Resources.AiChatDisabledMessage;

                // The tooltip wording depends on whether text would go into the notes pane or onto
                // the slide.
                return FormatterContext.EditingNotes 
                    ? SlidesResources.RibbonInsertFromAiWriterCommandToolTipNotesPane : SlidesResources.RibbonInsertFromAiWriterCommandToolTip;
            }
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            if (!EngagementWindow.ShowWindowIfFeatureUnavailable(SubscriptionFeatures.AiAssistant))
                return;

            // If the writer chat accepted the insert request, no local editor is opened.
            // ConfigureAwait(true) resumes on the captured context, which the SlideView control
            // calls below rely on.
            if (await TryLaunchWriterChatAsync(WriterChatRequest.InsertText, values).ConfigureAwait(true))
                return;

            string initialPrompt = ExtractInitialPrompt(values);

            if (FormatterContext.EditingNotes)
            {
                // Collapses the notes selection to a caret at its start, so no text is left
                // selected when the writer opens.
                SlideView.NotesTextBox.Select(SlideView.NotesTextBox.Document.Selection.Start, 0);

                await ShowAiWriterAsync(
                    SlideView.NotesTextBox,
                    initialPrompt).ConfigureAwait(true);
            }
            else
            {
                var textBox = SingleSelectedShape;

                // Placeholders are excluded here. They fall through to the final branch, which
                // replaces them with a real text box.
                if (textBox is { CanInlineEdit: true } && textBox is not IPlaceholder)
                {
                    if (SlideView.InplaceEditor.Shape == null)
                    {
                        // Opens inline editing on the shape without selecting its text.
                        SlideView.InlineEdit(new EditEventArgs(textBox.Layer)
                        {
                            Select = false
                        });
                    }
                    else if (SlideView.InplaceEditor.Control.Document.Selection.Length > 0)
                    {
                        ClearSlideEditorSelection();
                    }

                    await ShowAiWriterAsync(
                        textBox,
                        initialPrompt).ConfigureAwait(true);
                }
                else if (SlideView.InplaceEditor.Shape != null)
                {
                    ClearSlideEditorSelection();

                    await ShowAiWriterAsync(
                        (Zaldaren.Text.Forms.TextPane)SlideView.InplaceEditor.Control,
                        initialPrompt).ConfigureAwait(true);
                }
                else
                {
                    var slide = ProjectProvider.CurrentSlideBase;

                    // Commits pending view edits before the slide's shapes are recorded into the
                    // undo group.
                    SlideView.Commit(true, true);

                    var existingUndoGroup = values?.OfType<IUndoGroup>().FirstOrDefault();
                    var undoGroup = existingUndoGroup ?? UndoManager.BeginUndoGrouping(SlidesResources.RibbonInsertFromAiWriterCommandTransactionName);

                    // A group passed in through values belongs to the caller and is not disposed
                    // here. Only a group begun by this method is ended, and a null using resource
                    // is allowed in C#. Because the await stays inside the block, the group stays
                    // open until ShowAiWriterAsync completes.
                    using (existingUndoGroup == null ? undoGroup : null)
                    {
                        undoGroup.Add(slide.Shapes);

                        var newTextBox = ShapeFactory.CreateShape<ITextBox>(slide);

                        // The placeholder comes from the first argument or, failing that, from a
                        // selected placeholder that can be edited inline.
                        var placeholder = values?.FirstOrDefault() as IPlaceholder
                                          ?? (textBox is IPlaceholder { CanInlineEdit: true } editablePlaceholder ? editablePlaceholder : null);

                        // On non-layout slides, the new text box takes over the placeholder's
                        // index, parent and appearance. Clearing the placeholder's Owner then
                        // detaches it. On layouts the box is positioned like any other.
                        if (placeholder != null && slide is not IBaseLayout)
                        {
                            newTextBox.Index = placeholder.Index;
                            newTextBox.SetPlaceholder(placeholder);
                            newTextBox.Appearance.CopyFrom(placeholder.Appearance);
                            newTextBox.Parent = placeholder.Parent;
                            placeholder.Owner = null;
                        }
                        else
                        {
                            var bounds = ExtractBounds(values);

                            if (bounds.HasValue)
                                newTextBox.Location = bounds.Value;
                            else
                            {
                                // Default placement uses 20-unit margins: on a 720-wide slide,
                                // width is 680 and x is (720 − 680) / 2 = 20, with the top at 20.
                                var width = slide.Size.Width - 40;

                                newTextBox.Location = new(
                                    (slide.Size.Width - width) / 2f,
                                    20,
                                    width,
                                    newTextBox.Height);
                            }
                        }

                        newTextBox.WrapText = true;

                        MainForm.UpdateEditingContext(newTextBox.ShowUICues);
                        // Starts inline editing inside the same undo group, so the shape creation
                        // and the typed text can be undone together.
                        newTextBox.InlineEdit(undoGroup);


                        await ShowAiWriterAsync(
                            newTextBox,
                            initialPrompt).ConfigureAwait(true);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            // Enabled only while a slide is being edited and the writer chat is not hidden.
            // Visibility follows the AI Assistant subscription feature alone.
            Enabled = EditingSlide && !IsWriterChatHidden;
            Visible = ((IFeature)Features.AiAssistantSubscription).IsAvailable();
        }

        private void ClearSlideEditorSelection()
        {
            // Moves the caret to the end of the current selection; for example, Start 5 and Length
            // 3 gives a caret at 8 with nothing selected.
            SlideView.InplaceEditor.Control.Select(SlideView.InplaceEditor.Control.Document.Selection.Start + SlideView.InplaceEditor.Control.Document.Selection.Length, 0);
        }
    }
}
