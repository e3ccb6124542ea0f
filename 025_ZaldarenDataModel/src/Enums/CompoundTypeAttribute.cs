using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// The name of a compound line type and, for the multi-line types, its compound pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CompoundTypeAttribute : DescriptionAttribute
    {
        public CompoundTypeAttribute(string desc)
            : this(desc, null)
        {
        }

        public CompoundTypeAttribute(string desc, float[] pattern) : base(desc)
        {
            Pattern = pattern;
        }

        public float[] Pattern { get; }
    }
}
