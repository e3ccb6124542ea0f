using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    ///     Specifies the most fields on a <see cref="ShadowPreset" /> value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ShadowPresetAttribute : DescriptionAttribute
    {
        /// <summary>
        ///     Gets the shadow angle direction.
        /// </summary>
        /// <value>
        ///     The shadow angle direction.
        /// </value>
        public Int32 Angle { get; }

        /// <summary>
        ///     Gets the shadow anchor.
        /// </summary>
        /// <value>
        ///     The shadow anchor.
        /// </value>
        public ShadowAnchor Anchor { get; } = ShadowAnchor.TopLeft;

        /// <summary>
        ///     Gets the shadow blur.
        /// </summary>
        /// <value>
        ///     The shadow blur.
        /// </value>
        public Int32 Blur { get; }

        /// <summary>
        /// The shadow distance stored for the preset.
        /// </summary>
        public Int32 Distance { get; }

        /// <summary>
        /// An index for the preset's image, passed in through the constructor.
        /// </summary>
        public Int32 ImageIndex { get; }

        /// <summary>
        ///     Gets the preset <see cref="ShadowPresetGroup" />.
        /// </summary>
        /// <value>
        ///     The preset <see cref="ShadowPresetGroup" />.
        /// </value>
        public ShadowPresetGroup Group { get; }

        /// <summary>
        ///     Gets the shadow size.
        /// </summary>
        /// <value>
        ///     The shadow size.
        /// </value>
        public Int32 Size { get; }

        /// <summary>
        ///     Gets the shadow transparency.
        /// </summary>
        /// <value>
        ///     The shadow transparency.
        /// </value>
        public Int32 Transparency { get; }


        /// <summary>
        /// Use this constructor when the preset keeps the default TopLeft anchor. The argument
        /// order must match the attribute usages on ShadowPreset fields.
        /// </summary>
        public ShadowPresetAttribute(ShadowPresetGroup group, Int32 transparency, Int32 size, Int32 blur, Int32 angle, Int32 distance, Int32 sortOrder)
        {
            Group = group;
            Transparency = transparency;
            Size = size;
            Blur = blur;
            Angle = angle;
            Distance = distance;
            ImageIndex = sortOrder;
        }

        /// <summary>
        /// Use this constructor to override the default anchor. It sets the shared fields first
        /// through the other constructor.
        /// </summary>
        public ShadowPresetAttribute(ShadowPresetGroup group, Int32 transparency, Int32 size, Int32 blur, Int32 angle, Int32 distance, Int32 sortOrder, ShadowAnchor anchorPoint)
            : this(group, transparency, size, blur, angle, distance, sortOrder)
        {
            Anchor = anchorPoint;
        }


        /// <summary>
        /// Returns null when the field has no attribute. A value that is not a defined member
        /// throws at GetField.
        /// </summary>
        public static ShadowPresetAttribute GetShadowPreset(ShadowPreset shadowPreset)
        {
            var attributes = (ShadowPresetAttribute[])shadowPreset.GetType().GetField(shadowPreset.ToString()).GetCustomAttributes(typeof(ShadowPresetAttribute), false);
            if (attributes.Length == 0)
            {
                return null;
            }
            return attributes[0];
        }
    }
}
