using System;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// The pose shown on the partner character when a character shows this expression.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CharacterPartnerPoseAttribute : Attribute
    {
        public CharacterPose Pose { get; }

        public CharacterPartnerPoseAttribute(CharacterPose pose)
        {
            Pose = pose;
        }
    }
}
