namespace System.Runtime.CompilerServices;

/// <summary>
/// Indicates that reference types should be interpreted as nullable
/// (regardless of any other nullable annotation context) within a certain block of code.
/// </summary>
[global::System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
internal sealed class NullableAttribute : global::System.Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NullableAttribute"/> class.
    /// </summary>
    /// <param name="flag">
    /// A one byte value that indicates whether the annotated construct is
    /// oblivious (0), not annotated (1), or annotated (2).
    /// </param>
    public NullableAttribute(byte flag)
    {
        // A single flag is stored as a one-element array, so NullableFlags is never null through
        // this constructor.
        NullableFlags = new[] { flag };
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NullableAttribute"/> class.
    /// </summary>
    /// <param name="flags">
    /// An array of one byte values that indicate whether the annotated construct is
    /// oblivious (0), not annotated (1), or annotated (2).
    /// </param>
    public NullableAttribute(byte[] flags)
    {
        // The array is stored as given, not copied.
        NullableFlags = flags;
    }

    /// <summary>
    /// An array of one byte values that indicate whether annotated constructs
    /// within the targeted code region are
    /// oblivious (0), not annotated (1), or annotated (2).
    /// </summary>
    public byte[] NullableFlags { get; }
}
