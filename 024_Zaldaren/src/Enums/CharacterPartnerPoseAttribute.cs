using System;

namespace Zaldaren.Enums;

/// <summary>
/// Names the pose that goes with a character expression.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class CharacterPartnerPoseAttribute : Attribute
{
    public CharacterPartnerPoseAttribute(CharacterPose pose)
    {
        Pose = pose;
    }

    public CharacterPose Pose { get; }
}
