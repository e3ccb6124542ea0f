/*
 * Imports a single generated question the same way as a knowledge check; only the content-type tag
 * written on the new slides differs.
 */
using Zaldaren.Design;

namespace ElbeLia.Ai.Import.Operations;

internal sealed class ImportAiQuestionDataOperation : ImportAiKnowledgeCheckDataOperation
{
    protected override string AiGeneratedContentType => "Question";

    public ImportAiQuestionDataOperation(string knowledgeCheckJson, string contextJson, string resultType, bool editingSlide = false) : 
        base(knowledgeCheckJson, contextJson, resultType, editingSlide)
    {
    }
}
