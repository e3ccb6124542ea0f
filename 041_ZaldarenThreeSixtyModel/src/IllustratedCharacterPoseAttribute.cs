using System;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// <see cref="Attribute" /> representing the pose an illustrated character is displayed in.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
internal sealed class IllustratedCharacterPoseAttribute : Attribute
{
    /// <summary>
    /// Set once by the constructor and never changed. AllowMultiple is false, so each field carries
    /// at most one pose.
    /// </summary>
    private readonly IllustratedCharacterPose pose;

    /// <summary>
    /// Gets the illustrated character pose
    /// </summary>
    public IllustratedCharacterPose Pose => pose;

    /// <summary>
    /// Initializes a new instance of the <see cref="IllustratedCharacterPoseAttribute" /> class, representing
    /// the <see cref="IllustratedCharacterPose" /> of an illustrated character
    /// </summary>
    /// <param name="pose"> The pose. </param>
    public IllustratedCharacterPoseAttribute(IllustratedCharacterPose pose) => this.pose = pose;
}
