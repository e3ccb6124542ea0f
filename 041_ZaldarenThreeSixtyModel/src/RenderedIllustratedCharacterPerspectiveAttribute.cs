using System;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Marks a field as containing information relevant to rendering illustrated
/// characters. Rendered illustrated characters depend on both the
/// head position as well as the hotspot positions to apply the correct illustration.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
sealed class RenderedIllustratedCharacterPerspectiveAttribute: Attribute
{
    /// <summary>
    /// AllowMultiple lets one field carry several perspectives, so each attribute instance holds
    /// exactly one; Inherited is false, so fields in derived types do not pick these up.
    /// </summary>
    private readonly IllustratedCharacterPerspective perspective;

    public IllustratedCharacterPerspective Perspective => perspective;

    public RenderedIllustratedCharacterPerspectiveAttribute(IllustratedCharacterPerspective perspective)
    {
        this.perspective = perspective;
    }
}
