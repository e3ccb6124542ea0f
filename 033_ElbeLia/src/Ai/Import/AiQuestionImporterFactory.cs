/*
 * Picks the question importer from the response's Type string, passing it the context and the
 * slide to edit, or null for a new slide. "multiple-choice" and "multiple-response" each map to
 * their own importer. Any other value, including null, throws ArgumentOutOfRangeException.
 */
using System;

namespace ElbeLia.Ai.Import;

static class AiQuestionImporterFactory
{
    public static AiQuestionImporter GetQuestionImporter(
        Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData questionData, 
        AiImportContext context, 
        Zaldaren.Design.ISlide editedSlide)
    {
        AiQuestionImporter importer = questionData.Type switch
        {
            "multiple-choice" => new AiMultipleChoiceQuestionImporter(context, editedSlide),
            "multiple-response" => new AiMultipleResponseQuestionImporter(context, editedSlide),
            _ => throw new ArgumentOutOfRangeException()
        };
        return importer;
    }
}
