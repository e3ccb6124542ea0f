using System;
namespace Zaldaren.Design.Ai;

/// <summary>
/// A model object that holds on to how an ai generated the trigger conditions
/// </summary>
[Serializable]
public sealed record AiTriggerGenerationData : IAiGenerationData
{
    public AiTriggerGenerationData(string generatedJs)
    {
        GeneratedJs = generatedJs;
    }

    /// <summary>
    /// This only copies the record, so copyOptions has no effect and GeneratedJs is shared.
    /// </summary>
    public AiTriggerGenerationData(AiTriggerGenerationData other, CopyOptions copyOptions) : this(other)
    {
    }

    public string GeneratedJs { get; set; }
}
