using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.AiAudio.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.AiAudio
{
    /// <summary>
    /// Reads the notes and the text boxes of one slide or layer for the chat. Notes come from the
    /// root slide, so a layer reports its parent slide's notes.
    /// </summary>
    [Description("Gets slide notes and plain text from every text box on a slide. Omit SlideId to use the current slide.")]
    internal sealed class GetSlideTextTool : AsyncToolBase<GetSlideTextToolArgs>
    {
        private readonly ProjectModelHelper projectModelHelper;
        private readonly IStorylineContext storylineContext;
        private readonly TextEditorHelper textEditorHelper;
        private readonly JoinableTaskFactory joinableTaskFactory;

        public override ResponseType ResponseType => ResponseType.Conversation;

        public GetSlideTextTool(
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
            GetSlideTextToolArgs args,
            IUndoGroup undoGroup,
            CancellationToken cancellationToken)
        {
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            args ??= new GetSlideTextToolArgs();
            ISlideBase? slideBase = string.IsNullOrWhiteSpace(args.SlideId)
                ? storylineContext.CurrentSlideBase
                : projectModelHelper.GetSlideBaseFromId(args.SlideId.Trim());
            if (slideBase == null)
            {
                return string.IsNullOrWhiteSpace(args.SlideId)
                    ? ToolResult.Failure(ToolFailureMessages.GetSlideTextNoSelectedSlide)
                    : ToolResult.Failure(string.Format(
                        CultureInfo.InvariantCulture,
                        "Could not find the slide with id {0}",
                        args.SlideId.Trim()));
            }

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

            SlideTextShapeInfo[] shapes = slideBase.Shapes
                .OfType<ITextBoxBase>()
                .OrderBy(shape => shape.Index)
                .Select(textBox => new SlideTextShapeInfo(textBox.UniqueKey, textBox.DisplayName, textBox.PlainText ?? string.Empty))
                .ToArray();

            return ToolResult.Success(new { Slide = slideInfo, TextShapes = shapes });
        }
    }
}
