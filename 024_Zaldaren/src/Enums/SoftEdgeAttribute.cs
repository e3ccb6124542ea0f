namespace Zaldaren.Enums
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Marks soft-edge enum fields with a spread amount that can be read back by reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SoftEdgeAttribute : DescriptionAttribute
    {
        public SoftEdgeAttribute(float spread)
        {
            Spread = spread;
        }

        public float Spread{
            get;
        }

        /// <summary>
        /// Returns the attribute on the matching enum field, or null when that field carries none.
        /// </summary>
        public static SoftEdgeAttribute GetSoftEdge(SoftEdgeType softEdgeType)
        {
            Type softEdgeTypeType=softEdgeType.GetType();
            string valueTypeName=softEdgeType.ToString();
            // Looks up the field by the value's name, so a combined or undefined value finds no
            // field and yields null here.
            var memberInfo = softEdgeTypeType.GetField(valueTypeName);
            var attributes =
                (SoftEdgeAttribute[])
                memberInfo.GetCustomAttributes(typeof (SoftEdgeAttribute), false);

            if (attributes.Length == 0)
            {
                return null;
            }

            return attributes[0];
        }
    }
}
