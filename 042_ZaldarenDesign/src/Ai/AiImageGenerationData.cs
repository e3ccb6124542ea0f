/*
 * Immutable request record for one AI image generation, holding the prompt description, style id,
 * custom style, format id and model id, all set once through the constructor and exposed
 * read-only.
 */
using System;

namespace Zaldaren.Design.Ai;

[Serializable]
public sealed record AiImageGenerationData : IAiGenerationData
{
    private readonly string description;

    private readonly string styleId;

    private readonly string customStyle;

    private readonly string formatId;

    private readonly string modelId;

    public string Description => description;

    public string StyleId => styleId;

    public string CustomStyle => customStyle;

    public string FormatId => formatId;

    public string ModelId => modelId;

    /// <summary>
    /// No argument is checked, so any field may end up null.
    /// </summary>
    public AiImageGenerationData(string description, string styleId, string customStyle, string formatId, string modelId)
    {
        this.description = description;
        this.styleId = styleId;
        this.customStyle = customStyle;
        this.formatId = formatId;
        this.modelId = modelId;
    }

    /// <summary>
    /// Creates a deep copy of the specified <see cref="IAiGenerationData"/> object.</summary>
    /// <param name="copyOptions">The copy options.</param>
    public AiImageGenerationData(AiImageGenerationData other, CopyOptions copyOptions) : this(other)
    { }
    
    /// <summary>
    /// Each access builds a new instance; record equality compares field values, so two Empty
    /// results still compare equal.
    /// </summary>
    public static AiImageGenerationData Empty => new(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
}
