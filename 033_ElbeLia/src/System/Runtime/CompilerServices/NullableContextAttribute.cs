#nullable enable

namespace System.Runtime.CompilerServices;

using System;

[AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Struct |
    AttributeTargets.Method | 
    AttributeTargets.Interface |
    AttributeTargets.Delegate,
    AllowMultiple = false,
    Inherited = false
    )]
internal sealed partial class NullableContextAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NullableContextAttribute"/> class.
    /// </summary>
    public NullableContextAttribute (byte flag)
    {
        // Default nullability for members in this scope that carry no NullableAttribute of their
        // own.
        this.Flag = flag;
    }
}
