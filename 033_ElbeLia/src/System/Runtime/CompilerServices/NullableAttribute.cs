#nullable enable

namespace System.Runtime.CompilerServices;

using System;

[AttributeUsage(
	AttributeTargets.Class |
	AttributeTargets.Property |
	AttributeTargets.Field |
	AttributeTargets.Event |
	AttributeTargets.Parameter |
	AttributeTargets.ReturnValue |
	AttributeTargets.GenericParameter,
	AllowMultiple = false,
	Inherited = false
    )]
internal sealed partial class NullableAttribute : Attribute
{
	/// <summary>
	/// Initializes a new instance of the <see cref="NullableAttribute"/> class.
	/// </summary>
    public NullableAttribute (byte flag)
    {
        // A single flag applies the same nullability to the whole type, including nested type
        // arguments.
        this.NullableFlags = new byte[1] { flag };
    }

	/// <summary>
	/// Initializes a new instance of the <see cref="NullableAttribute"/> class.
	/// </summary>
    public NullableAttribute (byte[] flags)
    {
        // One flag per type in a depth-first walk of the type and its type arguments; the array is
        // kept as passed.
        this.NullableFlags = flags;
    }
}
