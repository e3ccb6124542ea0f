using System;

namespace Zaldaren.Design.Ai.ThreeDObjects;

/// <summary>
/// Represents the input data required to generate a 3D model from a text prompt using AI services.
/// Contains a text prompt describing the content and characteristics desired for the generated ThreeD content.
/// </summary>
[Serializable]
public sealed record AiTextToThreeDGenerationData(string Prompt): IAiThreeDGenerationData
{
    /// <summary>
    /// Gets the text prompt used for generating ThreeD content via AI.
    /// This string describes the desired content characteristics for 3D model generation.
    /// </summary>
        public string Prompt { get; } = Prompt;
        
    /// <summary>
    /// Initializes a new instance of the <see cref="AiTextToThreeDGenerationData"/> class by copying properties from another instance.
    /// </summary>
    /// <param name="other">The instance to copy from.</param>
    /// <param name="copyOptions">Options controlling how the copy is performed.</param>
    public AiTextToThreeDGenerationData(AiTextToThreeDGenerationData other, CopyOptions copyOptions) : this(
        other)
    {
    }
}
