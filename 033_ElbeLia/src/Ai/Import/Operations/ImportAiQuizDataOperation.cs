/*
 * Imports generated quiz questions like a knowledge check, but places them in the scene of the
 * slide open in slide view or, if there is none, in a newly created scene.
 */
using Zaldaren.Design;
using ElbeLia.Properties;
using ElbeLia.Quiz;

namespace ElbeLia.Ai.Import.Operations;

internal sealed class ImportAiQuizDataOperation : ImportAiKnowledgeCheckDataOperation
{
    protected override string ContentTypeName => Resources.AiQuizContentTypeName;

    protected override string AiGeneratedContentType => "Quiz";

    public ImportAiQuizDataOperation(string quizJson, string contextJson, string resultType) : base(quizJson, contextJson, resultType, false)
    {
    }

    protected override IScene GetTargetScene(AiImportContext context)
    {
        return GetSlideViewSlide(context)?.Scene ?? GetNewScene();
    }
}
