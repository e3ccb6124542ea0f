/*
 * Serializable record with two AI caption flags: whether the result was modified and whether it
 * still needs approval.
 */
using System;
namespace Zaldaren.Design.Ai.Captions;

[Serializable]
public sealed record AiCaptionsGenerationData : IAiGenerationData
{
    public bool HasBeenModified { get; set; }
    public bool NeedsApproval { get; set; }

    public AiCaptionsGenerationData(bool hasBeenModified, bool needsApproval)
    {
        HasBeenModified = hasBeenModified;
        NeedsApproval = needsApproval;
    }

    /// <summary>
    /// copyOptions is not read; both flags come across through the record's copy constructor.
    /// </summary>
    public AiCaptionsGenerationData(AiCaptionsGenerationData other, CopyOptions copyOptions) : this(other) { }
}
