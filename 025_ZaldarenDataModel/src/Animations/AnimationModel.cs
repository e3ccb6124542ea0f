/*
 * Base for the shape animation kinds: a 750 ms duration, no level, no easing direction and linear
 * easing, each tagged with a Schema name. Subclasses add their own options and cloning.
 */
using System;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Animations
{
    public class AnimationModel : ModelLeafElement
    {
        private static class Defaults
        {
            // ms
            public static readonly TimeSpan Duration = TimeSpan.FromMilliseconds(750);
        }

        public AnimationModel()
        {
            Duration = Defaults.Duration;
        }

        /// <summary>
        /// Property initializers run before the base call, so a parsed element starts from the same
        /// defaults before the base constructor sees it.
        /// </summary>
        public AnimationModel(XElement element) : base(element) { }

        [Schema("dur")]
        public TimeSpanValue Duration { get; set; } = TimeSpan.FromMilliseconds(750);

        [Schema("lvl")]
        public EnumValue<AnimateByLevel> Level { get; set; } = AnimateByLevel.AnimateLevelNone;

        [Schema("easingDir")]
        public EnumValue<EasingDirection> EasingDirection { get; set; } = Enums.EasingDirection.None;

        [Schema("easingType")]
        public EnumValue<EasingType> EasingType { get; set; } = Enums.EasingType.Linear;
    }
}
