/*
 * Attribute that can be put on a field, several times over, to tag it with an
 * IllustratedCharacterPerspective value.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// AllowMultiple lets one field carry several perspectives, and Inherited = false keeps the tag
/// from passing to derived types.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
internal sealed class NativeIllustratedCharacterPerspectiveAttribute : Attribute
{
    private readonly IllustratedCharacterPerspective perspective;

    public IllustratedCharacterPerspective Perspective
    {
        get { return perspective; }
    }

    public NativeIllustratedCharacterPerspectiveAttribute(IllustratedCharacterPerspective perspective)
    {
        this.perspective = perspective;
    }
}
