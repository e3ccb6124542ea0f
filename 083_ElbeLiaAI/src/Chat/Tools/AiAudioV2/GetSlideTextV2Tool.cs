/*
 * Reads the text of one slide for the chat: the notes and the plain text of each text box. The
 * feature gate is checked first, then work moves to the main thread before any slide or project
 * data is read. The slide comes from the trimmed SlideId, or from the storyline's current slide
 * when SlideId is blank. Notes come from the root slide when there is one, and the text boxes come
 * from the resolved slide base itself.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2
{
    [Description("Gets slide notes and plain text from every text box on a slide. Omit SlideId to use the current slide.")]
    internal sealed class GetSlideTextV2Tool : AsyncToolBase<GetSlideTextV2ToolArgs>
    {
        private readonly ProjectModelHelper projectModelHelper;
        private readonly IStorylineContext storylineContext;
        private readonly TextEditorHelper textEditorHelper;
        private readonly JoinableTaskFactory joinableTaskFactory;

        public override ResponseType ResponseType => ResponseType.Conversation;

        public GetSlideTextV2Tool(
            ProjectModelHelper projectModelHelper,
            IStorylineContext storylineContext,
            TextEditorHelper textEditorHelper,
            JoinableTaskFactory joinableTaskFactory)
        {
            this.projectModelHelper = projectModelHelper;
            this.storylineContext = storylineContext;
            this.textEditorHelper = textEditorHelper;
            this.joinableTaskFactory = joinableTaskFactory;
        }

        protected override async Task<IToolResult> ExecuteAsync(
            string toolCallId,
            GetSlideTextV2ToolArgs args,
            IUndoGroup undoGroup,
            CancellationToken cancellationToken)
        {
            if (!Features.AiAudioVoicesV2.IsAvailable())
            {
                return ToolResult.Failure("These AI Audio tools need the new AI Audio voices, which aren't turned on. Tell the user AI Audio isn't available in this chat right now.");
            }

            // Everything below reads the storyline context and slide objects, so it all runs after
            // this switch. The switch happens only after the feature check has passed.
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            // A null args object is treated like empty args, so it resolves to the current slide.
            args ??= new GetSlideTextV2ToolArgs();

            ISlideBase? slideBase = ResolveSlideBase(args.SlideId);
            if (slideBase == null)
            {
                // The failure message depends on whether an id was supplied: no current slide, or
                // an unknown id echoed back trimmed.
                return string.IsNullOrWhiteSpace(args.SlideId)
                    ? ToolResult.Failure("There is no selected slide to read text from.")
                    : ToolResult.Failure(string.Format(
                        CultureInfo.InvariantCulture,
                        "Could not find the slide with id {0}",
                        args.SlideId.Trim()));
            }

            // When RootSlide is set, the notes are read from it rather than from the slide base.
            // If the result is not an ISlide, the note is empty, and so is a null plain-text
            // result.
            ISlide? slide = (slideBase.RootSlide ?? slideBase) as ISlide;
            string note = slide == null
                ? string.Empty
                : textEditorHelper.GetPlainText(slide.Note) ?? string.Empty;

            var slideInfo = new SlideTextSlideInfo(
                slideBase.UniqueKey,
                slideBase.RootSlide?.UniqueKey ?? slideBase.UniqueKey,
                slideBase.DisplayName,
                slideBase.IsLayer,
                note);

            // Only text-box shapes are kept. They are sorted by Index so the reading order does
            // not depend on collection order.
            SlideTextShapeInfo[] shapes = slideBase.Shapes
                .OfType<ITextBoxBase>()
                .OrderBy(shape => shape.Index)
                .Select(CreateTextShapeInfo)
                .ToArray();

            return ToolResult.Success(new GetSlideTextV2ToolResponse(slideInfo, shapes));
        }

        private ISlideBase? ResolveSlideBase(string? slideId)
        {
            // An id that is empty or only whitespace counts as absent and selects the current
            // slide. Other ids are trimmed before lookup.
            return string.IsNullOrWhiteSpace(slideId)
                ? storylineContext.CurrentSlideBase
                : projectModelHelper.GetSlideBaseFromId(slideId.Trim());
        }

        private static SlideTextShapeInfo CreateTextShapeInfo(ITextBoxBase textBox)
        {
            // A null PlainText becomes an empty string, so every shape entry carries a non-null
            // text.
            return new SlideTextShapeInfo(
                textBox.UniqueKey,
                textBox.DisplayName,
                textBox.PlainText ?? string.Empty);
        }
    }
}
