using System;
using System.ComponentModel;

namespace Zaldaren.Enums
{
    /// <summary>
    ///     Specifies the spread and offset of a shape reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ReflectionAttribute : DescriptionAttribute
    {
        /// <summary>
        ///     Gets the offset of the reflection.
        /// </summary>
        /// <value>
        ///     The offset of the reflection.
        /// </value>
        public Int32 Offset { get; }

        /// <summary>
        ///     Gets the spread of the reflection.
        /// </summary>
        /// <value>
        ///     The spread of the reflection.
        /// </value>
        public ReflectionSpreadType Spread { get; }


        /// <summary>
        /// The constructor takes the spread first and the offset second, which is the reverse of
        /// the property order above.
        /// </summary>
        public ReflectionAttribute(ReflectionSpreadType spread, Int32 offset)
        {
            Spread = spread;
            Offset = offset;
        }


        /// <summary>
        /// Returns null when the field has no ReflectionAttribute, for example for None. An
        /// undefined value throws at GetField.
        /// </summary>
        public static ReflectionAttribute GetReflection(ReflectionType reflectionType)
        {
            var attributes = (ReflectionAttribute[])reflectionType.GetType().GetField(reflectionType.ToString()).GetCustomAttributes(typeof(ReflectionAttribute), false);
            if (attributes.Length == 0)
            {
                return null;
            }
            return attributes[0];
        }
    }
}
