/*
 * Adds a slide that draws questions from an existing question bank, as a synchronous tool whose
 * changes go into the given undo group. Execute validates the arguments, finds the open project
 * and the bank, then resolves where the slide goes. With no location id it creates a new scene;
 * otherwise it uses the scene and anchor slide found for that id. It lists the bank's draw slides
 * already present, inserts the new one, and returns the ids and names of the slide, its scene and
 * the bank along with that list.
 */
using Zaldaren.Design;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Quizzes.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;
using ElbeLia.Properties;
using Zaldaren.Undo;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using Resources = ElbeLia.AI.Properties.Resources;
using CaptureResources = ElbeLia.Properties.CaptureResources;

namespace ElbeLia.AI.Chat.Tools.Quizzes
{
    [Description("Adds a Draw from Question Bank slide that draws questions from an existing question bank. insertAfterId sets the location: a slide id places the new slide directly after that slide, or directly before it when insertBefore is true; a scene id adds it to the end of that scene; omitting it adds the slide to a new scene.")]
    internal sealed class AddQuestionBankSlideTool : SyncToolBase<AddQuestionBankSlideToolArgs>, ISupportUndo, IToolBeginsOnMainThread
    {
        private readonly IProjectProvider projectProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddQuestionBankSlideTool"/> class.
        /// </summary>
        /// <param name="projectProvider">Provides access to the current project.</param>
        public AddQuestionBankSlideTool(IProjectProvider projectProvider)
        {
            this.projectProvider = projectProvider;
        }

        public override ResponseType ResponseType => ResponseType.Update;

        /// <inheritdoc />
        public string UndoActionName => CaptureResources.Resources.NewSlideFromQB;

        /// <inheritdoc />
        protected override IToolResult Execute(
            string toolCallId,
            AddQuestionBankSlideToolArgs args,
            IUndoGroup undoGroup)
        {
            // Argument checks come before any project access, so a missing id or name fails
            // without touching the project.
            if (string.IsNullOrWhiteSpace(args.QuestionBankId))
            {
                return ToolResult.Failure("questionBankId is required. Use FetchQuestionBanksTool to find the question bank id.");
            }

            if (string.IsNullOrWhiteSpace(args.SlideName))
            {
                return ToolResult.Failure("slideName is required.");
            }

            // Null both when no project is open and when the current project is not an IStory.
            var project = this.projectProvider.Project as IStory;
            if (project == null)
            {
                return ToolResult.Failure("No project is open.");
            }

            // The id is trimmed and matched case-insensitively against each bank's UniqueKey; the
            // first match is used.
            var questionBankId = args.QuestionBankId.Trim();
            var bank = project.QuizManager.QuestionBanks.FirstOrDefault(bank =>
                string.Equals(bank.UniqueKey, questionBankId, StringComparison.OrdinalIgnoreCase));
            if (bank == null)
            {
                return ToolResult.Failure(string.Format(
                    CultureInfo.InvariantCulture,
                    "Question bank with id '{0}' was not found. Use FetchQuestionBanksTool to find the question bank id.",
                    questionBankId));
            }

            IScene targetScene;
            ISlide anchor = null;
            // Without a location a new scene is created, named from the trimmed SceneName or the
            // default quiz scene name, and anchor stays null.
            if (string.IsNullOrWhiteSpace(args.InsertAfterId))
            {
                var derivedName = string.IsNullOrWhiteSpace(args.SceneName)
                    ? Resources.AiQuizSceneName
                    : args.SceneName.Trim();
                targetScene = QuestionBankDrawSlides.CreateScene(project, derivedName, undoGroup);
            }
            else if (!QuestionBankDrawSlides.TryFindLocation(project, args.InsertAfterId, out targetScene, out anchor))
            {
                return ToolResult.Failure(string.Format(
                    CultureInfo.InvariantCulture,
                    "No scene or slide with id '{0}' was found.",
                    args.InsertAfterId.Trim()));
            }

            // ToArray takes the list before insertion, so the new slide is not reported among the
            // existing draw slides.
            var existingDrawSlides = QuestionBankDrawSlides.FindDrawSlides(project, bank)
                .Select(drawSlide => new { id = drawSlide.UniqueKey, name = drawSlide.DisplayName })
                .ToArray();

            // The index comes from the anchor and InsertBefore; the anchor is null when a new
            // scene was just created.
            var slide = QuestionBankDrawSlides.InsertDrawSlide(
                targetScene,
                QuestionService.GetInsertIndex(anchor, args.InsertBefore),
                bank,
                args.SlideName.Trim(),
                undoGroup);

            return ToolResult.Success(
                new
                {
                    slideId = slide.UniqueKey,
                    slideName = slide.DisplayName,
                    sceneId = targetScene.UniqueKey,
                    sceneName = targetScene.DisplayName,
                    questionBankName = bank.Name,
                    existingDrawSlides
                },
                null);
        }
    }
}
