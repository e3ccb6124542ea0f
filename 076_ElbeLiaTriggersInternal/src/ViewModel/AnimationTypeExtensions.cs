/*
 * Maps each supported animation type to a fixed Guid. Entrance and Exit get the Guids that
 * IntToGuid builds from 1 and 2, and any other value throws ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    public static class AnimationTypeExtensions
    {
        public static Guid GetGuid(this AnimationType animationType)
        {
            switch (animationType)
            {
                case AnimationType.Entrance:
                    return EntranceAnimationGuid;
                case AnimationType.Exit:
                    return ExitAnimationGuid;
                default:
                    throw new ArgumentOutOfRangeException(nameof(animationType), animationType, null);
            }
        }

        static readonly Guid EntranceAnimationGuid = Zaldaren.CommonUtils.IntToGuid(1);
        static readonly Guid ExitAnimationGuid = Zaldaren.CommonUtils.IntToGuid(2);
    }
}
