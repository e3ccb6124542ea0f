namespace Zaldaren.Design.Ai.Audio;

/// <summary>
/// Result of applying AI-generated audio, with the
/// shape/asset ids that were updated.
/// </summary>
public sealed class AiAudioApplyResult
{
    /// <summary>
    /// One shared instance whose ids are null, so check Succeeded first.
    /// </summary>
    public static AiAudioApplyResult Failed { get; } = new(false, null, null);

    public bool Succeeded { get; }

    public string ShapeId { get; }

    public string AssetId { get; }

    /// <summary>
    /// Private, so only Failed and Success create results.
    /// </summary>
    private AiAudioApplyResult(bool succeeded, string shapeId, string assetId)
    {
        Succeeded = succeeded;
        ShapeId = shapeId;
        AssetId = assetId;
    }

    public static AiAudioApplyResult Success(string shapeId, string assetId) => new(true, shapeId, assetId);
}
