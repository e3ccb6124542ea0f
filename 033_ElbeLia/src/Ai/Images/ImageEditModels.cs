namespace ElbeLia.Ai.Images;

using System.Collections.Generic;
using System.Windows.Media;

/// <summary>Immutable colored mask region with its prompt.</summary>
internal sealed record AiImageEditRegion(Color Color, Geometry Mask, string Prompt);

/// <summary>Immutable image edit request composed of regions.</summary>
internal sealed record AiImageEditRequest(IReadOnlyList<AiImageEditRegion> Regions);

/// <summary>Bounded concurrent submissions and retries for image generation.</summary>
internal sealed record AiImageEditTries(int AtOnce, int Retries)
{
    /// <summary>Default bounded image-generation policy.</summary>
    public static AiImageEditTries Default { get; } = new(1, 2);
}
