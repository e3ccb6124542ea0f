/*
 * Builds one row of a quiz tool's grouped result and turns it into a row view model. The
 * constructor fixes the row's status as warning, success or failure. When it gets both a deferred
 * edit request and a registration callback, it registers the request at once and appends an action
 * button carrying the returned id to the description. CreateRowViewModel later reads that status
 * and the stored navigation target to choose between a linked or plain title and between the
 * description and the error message.
 */
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.References;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using System;
using System.Windows;

namespace ElbeLia.AI.Chat.Tools.Quiz
{
    /// <summary>
    /// A tool grouped result item for a question result. Supports an optional navigate link.
    /// </summary>
    internal sealed class QuizQuestionResultItem : ToolGroupedResultItem
    {
        /// <summary>
        /// Shape the title links to; when null the row always shows a plain title.
        /// </summary>
        private readonly System.Guid? navTargetShapeId;
        private readonly GroupedResultDisplayStatus displayStatus;
        
        public override bool UsesAnchoredShapeTitleFormatting => false;
        public override GroupedResultDisplayStatus DisplayStatus => this.displayStatus;

        public QuizQuestionResultItem(
            bool isSuccess,
            string title,
            string description,
            System.Guid? navTargetShapeId = null,
            string errorMessage = null,
            bool isWarning = false,
            EditRequest deferredEdit = null,
            Func<EditRequest, string> registerDeferredEdit = null)
            : base(
                  isSuccess,
                  shapeId: null,
                  title,
                  AppendDeferredEditAction(description, deferredEdit, registerDeferredEdit),
                  responseType: ResponseType.Generation,
                  errorMessage: errorMessage)
        {
            this.navTargetShapeId = navTargetShapeId;
            // Warning wins over the success flag: a skipped edit built with isSuccess false still
            // counts as Warning, so its row shows the description with its button rather than the
            // error message.
            this.displayStatus = isWarning
                ? GroupedResultDisplayStatus.Warning
                : isSuccess
                    ? GroupedResultDisplayStatus.Success
                    : GroupedResultDisplayStatus.Failure;
        }

        /// <summary>
        /// The row of one edited question, as the edit quiz result builds it: a skipped
        /// (conflicting) edit shows as a warning, with its deferred request as a button.
        /// </summary>
        public QuizQuestionResultItem(
            bool isSuccess,
            string questionSlideName,
            string details,
            System.Guid? questionSlideGuid = null,
            string failureMessage = null,
            string conflictReason = null,
            bool conflictWasSkipped = false,
            EditRequest deferredRequest = null,
            Func<EditRequest, string> registerDeferredEdit = null)
            : this(isSuccess, questionSlideName, details, questionSlideGuid, failureMessage, conflictWasSkipped, deferredRequest, registerDeferredEdit)
        {
        }

        /// <summary>
        /// A title link is built only when the context asks for row navigation and a target shape
        /// was given; otherwise the title goes into TitlePrefix as plain text.
        /// </summary>
        public override global::NotifyPropertyChangedSource CreateRowViewModel(ResultGroupRowContext context)
        {
            // Build navigate markdown link from the target shape ID
            string titleMarkdown = context.IncludeRowNavigationLink && this.navTargetShapeId.HasValue
                ? NavigateReferenceMarkdownBuilder.BuildShapeLinkMarkdown(this.Title, this.navTargetShapeId.Value)
                : null;

            // Keyed on the built markdown rather than on the inputs, so an empty result from the
            // link builder still falls back to the plain prefix.
            bool useMarkdown = !string.IsNullOrEmpty(titleMarkdown);

            return new GroupedResultItemViewModel
            {
                Title = this.Title,
                TitleMarkdown = titleMarkdown,
                UseMarkdownTitle = useMarkdown,
                TitlePrefix = useMarkdown ? string.Empty : this.Title,
                ShapeName = string.Empty,
                TitleSuffix = string.Empty,
                Description = this.DisplayStatus == GroupedResultDisplayStatus.Failure ? this.ErrorMessage : this.Description,
                IsFailure = this.DisplayStatus == GroupedResultDisplayStatus.Failure,
                IsWarning = this.DisplayStatus == GroupedResultDisplayStatus.Warning
            };
        }

        /// <summary>
        /// Appends a deferred ToolCall action button to the description markdown.
        /// The button is auto-hidden once the action executes.
        /// </summary>
        private static string AppendDeferredEditAction(
            string description,
            EditRequest deferredEdit,
            Func<EditRequest, string> registerDeferredEdit)
        {
            // Both the request and the callback are needed; with either one missing nothing is
            // registered and the description passes through unchanged.
            if (deferredEdit == null || registerDeferredEdit == null)
            {
                return description;
            }

            // Registration runs during construction, so the request is registered even if the row
            // is never displayed; the returned id ties the button back to it.
            var id = registerDeferredEdit(deferredEdit);
            var buttonText = QuestionEditRequestHelper.GetExclusiveApplyButtonText(deferredEdit);
            var buttonMarkdown = $"<actions>\r\n" +
                                 $"<button command=\"deferredToolCall\" id=\"{id}\" once=\"true\">{buttonText}</button>\r\n" +
                                 $"</actions>";

            // A null or empty description yields the button block alone, with no leading blank
            // lines.
            if (string.IsNullOrEmpty(description))
            {
                return buttonMarkdown;
            }

            // Two newlines put the button block in its own paragraph below the text.
            return description + System.Environment.NewLine + System.Environment.NewLine + buttonMarkdown;
        }
    }
}
