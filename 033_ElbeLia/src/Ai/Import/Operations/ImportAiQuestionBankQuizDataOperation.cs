/*
 * Imports generated quiz questions into a new question bank and adds a draw slide that pulls from
 * it. GetTargetScene creates and registers a uniquely named bank, so the inherited placement moves
 * the question slides into that bank. AddContentCore then points the draw slide at the bank. It
 * places the draw slide after the insert-after slide, or in a new scene when in project view or
 * when there is no insert point. The result reports the draw slide's position instead of the
 * questions'.
 */
using System.Collections.Generic;
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Newtonsoft.Json.Linq;

namespace ElbeLia.Ai.Import.Operations;

internal class ImportAiQuestionBankQuizDataOperation : ImportAiKnowledgeCheckDataOperation
{
    /// <summary>
    /// Created fresh in CreateContentCore and placed only in AddContentCore.
    /// </summary>
    private QuestionBankSlide slideDraw;
    private IScene questionBank;

    protected override string ContentTypeName => Resources.AiQuizContentTypeName;

    protected override string AiGeneratedContentType => "Question Bank Quiz";

    public ImportAiQuestionBankQuizDataOperation(string quizJson, string contextJson, string resultType) : base(quizJson, contextJson, resultType, false)
    {
    }

    /// <summary>
    /// Each call creates and adds a new bank; the base AddContentCore calls it once per placement.
    /// </summary>
    protected override IScene GetTargetScene(AiImportContext context)
    {
        if (StoryFile.CurrentProject is null)
        {
            return null;
        }

        questionBank = new QuestionBankScene
        {
            Name = GetNewSceneName(StoryFile.CurrentProject.QuizManager.QuestionBanks)
        };

        StoryFile.CurrentProject.QuizManager.QuestionBanks.Add(questionBank);
        return questionBank;
    }

    protected override IEnumerable<ISlide> CreateContentCore(AiImportContext context)
    {
        slideDraw = new QuestionBankSlide();
        return base.CreateContentCore(context);
    }

    protected override bool AddContentCore(AiImportContext context, IList<ISlide> newSlides, ISlide insertAfterSlide, IUndoGroup undoGroup)
    {
        // A false base result, for example when no project is open and GetTargetScene returns
        // null, stops the draw slide from being placed.
        if (!base.AddContentCore(context, newSlides, insertAfterSlide, undoGroup) || slideDraw is null)
        {
            return false;
        }

        // Configure the slide draw so that the question bank questions are drawn
        slideDraw.QuestionBankID = questionBank.Guid;
        slideDraw.Name = string.Format(Resources.DrawFromXQuestionBank, questionBank.Name);

        // The project-view check comes first, so even with an insert-after slide the draw slide
        // goes into a newly created scene when the view is "Project".
        if (context.StorylineState.View != "Project" && insertAfterSlide is not null)
        {
            IScene scene = insertAfterSlide.Scene;
            MoveSlides([slideDraw], scene, insertAfterSlide);
        }
        else
        {
            GetNewScene().Slides.Add(slideDraw);
        }

        return true;
    }

    protected override AiImportOperationResult GetResult(IList<ISlide> insertedSlides)
    {
        // Only the draw slide is reported, so the message names its scene and position. Without a
        // draw slide the base returns its no-slides failure.
        return base.GetResult(slideDraw is null ? [] : [slideDraw]);
    }
}
