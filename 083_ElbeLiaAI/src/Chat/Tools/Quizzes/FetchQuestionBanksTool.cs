using Zaldaren.Design;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;
using System.ComponentModel;
using System.Linq;

namespace ElbeLia.AI.Chat.Tools.Quizzes
{
    /// <summary>
    /// Lists the project's question banks with their question counts and the slides that draw from
    /// each, so a later call can name a bank by its id.
    /// </summary>
    [Description("Lists the question banks in the project: id, name, number of questions, and the slides that draw questions from each bank. Read-only.")]
    internal sealed class FetchQuestionBanksTool : SyncToolBase<EmptyToolArgs>, IToolBeginsOnMainThread
    {
        private readonly IProjectProvider projectProvider;

        public FetchQuestionBanksTool(IProjectProvider projectProvider)
        {
            this.projectProvider = projectProvider;
        }

        public override ResponseType ResponseType => ResponseType.Conversation;

        protected override IToolResult Execute(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup)
        {
            if (this.projectProvider.Project is not IStory project)
            {
                return ToolResult.Failure("No project is open.");
            }

            var banks = project.QuizManager.QuestionBanks
                .Select(bank => new
                {
                    id = bank.UniqueKey,
                    name = QuestionBankDrawSlides.GetQuestionBankName(bank),
                    questionCount = bank.Slides.Count,
                    drawSlides = QuestionBankDrawSlides.FindDrawSlides(project, bank)
                        .Select(slide => new { id = slide.UniqueKey, name = slide.DisplayName })
                        .ToArray()
                })
                .ToArray();

            return banks.Length == 0
                ? ToolResult.Failure(ToolFailureMessages.NoQuestionBanksInProject)
                : ToolResult.Success(new { questionBanks = banks }, null);
        }
    }
}
