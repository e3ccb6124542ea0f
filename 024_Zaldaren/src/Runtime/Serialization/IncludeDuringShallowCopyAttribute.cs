using System;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Names the serialized members of a class that its copy constructor copies even for a
    /// shallow copy (CopyOptions.ShallowCopy), where other members are shared with the source.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class IncludeDuringShallowCopyAttribute : Attribute
    {
        public IncludeDuringShallowCopyAttribute(params string[] memberNames)
        {
            MemberNames = memberNames ?? new string[0];
        }

        public string[] MemberNames { get; }
    }
}
