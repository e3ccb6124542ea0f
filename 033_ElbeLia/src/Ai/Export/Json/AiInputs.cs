/*
 * Two immutable holders meant for JSON serialization: AiInputs pairs an import context with the
 * exported text chunks, and AiQuestionExportData pairs a context with question data from a service
 * response model.
 */
using ElbeLia.Ai.Import;
using System.Runtime.Versioning;
using Zaldaren.Design.Ai;

namespace ElbeLia.Ai.Export.Json;

[SupportedOSPlatform("windows")]
internal sealed class AiInputs
{
    public AiImportContext Context { get; }
    public AiInputChunk[] Inputs { get; }

    public AiInputs(AiImportContext context, AiInputChunk[] inputs)
    {
        Context = context;
        // The array reference is stored as passed in, not copied.
        Inputs = inputs;
    }
}

[SupportedOSPlatform("windows")]
internal sealed class AiQuestionExportData
{
    public AiImportContext Context { get; }
    public Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData QuestionData { get; }

    public AiQuestionExportData(AiImportContext context, Zaldaren.ThreeSixty.Model.AiConnectQuestionsResponseOutputData questionData)
    {
        Context = context;
        QuestionData = questionData;
    }
}
