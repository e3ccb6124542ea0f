using System;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// <see cref="Attribute" /> representing the stance an illustrated character is in.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
internal sealed class IllustratedCharacterStanceAttribute : Attribute
{
    /// <summary>
    /// Set once by the constructor. AllowMultiple is true, but GetStance only ever reads the first
    /// stance attribute found on a pose.
    /// </summary>
    private readonly IllustratedCharacterStance stance;

    /// <summary>
    /// Gets the illustrated character stance.
    /// </summary>
    public IllustratedCharacterStance Stance => stance;

    /// <summary>
    /// Initializes a new instance of the <see cref="IllustratedCharacterStanceAttribute" /> class, representing
    /// the stance of an illustrated character used with an illustrated character's <see cref="IllustratedCharacterPose" />
    /// </summary>
    /// <param name="stance"> The stance. </param>
    public IllustratedCharacterStanceAttribute(IllustratedCharacterStance stance) => this.stance = stance;
}
