using System;
using System.Collections.Generic;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai.ThreeDObjects;

/// <summary>
/// Represents the input data required to generate a 3D model from image files using AI services.
/// Contains a list of image file paths that serve as source material for ThreeD generation.
/// </summary>
[Serializable]
public sealed record AiImageToThreeDGenerationData(List<string> ImagePaths): IAiThreeDGenerationData
{
    /// <summary>
    /// Gets the list of file paths pointing to images used for generating 3D content.
    /// These images are analyzed by AI services to create corresponding 3D representations.
    /// </summary>
    public List<string> ImagePaths { get; } = ImagePaths;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="AiImageToThreeDGenerationData"/> class by copying properties from another instance.
    /// </summary>
    /// <param name="other">The instance to copy from.</param>
    /// <param name="copyOptions">Options controlling how the copy is performed.</param>
    public AiImageToThreeDGenerationData(AiImageToThreeDGenerationData other, CopyOptions copyOptions) : this(
        ObjectCloner.CloneMember<List<string>>(other.ImagePaths, copyOptions, null!))
    {
    }
}
