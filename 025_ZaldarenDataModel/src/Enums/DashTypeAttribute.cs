using System;
using System.ComponentModel;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// The name of a dash type and, for the dashed types, its dash pattern.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DashTypeAttribute : DescriptionAttribute
    {
        public DashTypeAttribute(string desc)
            : this(desc, null)
        {
        }

        public DashTypeAttribute(string desc, float[] pattern) : base(desc)
        {
            Pattern = pattern;
        }

        public float[] Pattern { get; }
    }
}
