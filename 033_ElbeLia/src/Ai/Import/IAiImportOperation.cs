#nullable enable

using System.Threading.Tasks;

using ElbeLia.Ai.Import.Operations;

namespace ElbeLia.Ai.Import;

/// <summary>
/// One import of generated content into the project, chosen by the result type.
/// </summary>
internal interface IAiImportOperation
{
    Task<AiImportOperationResult> DoWorkAsync();
}
