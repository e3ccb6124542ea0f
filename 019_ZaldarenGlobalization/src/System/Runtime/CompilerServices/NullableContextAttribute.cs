namespace System.Runtime.CompilerServices;

/// <summary>
/// Indicates that annotations should be interpreted as nullable
/// (reference types whose values may be null should be nullable)
/// within a certain block of code.
/// </summary>
[global::System.AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Delegate | AttributeTargets.Method | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
internal sealed class NullableContextAttribute : global::System.Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NullableContextAttribute"/> class.
    /// </summary>
    /// <param name="flag">
    /// A one byte value that indicates whether annotations within the applicable code are
    /// oblivious (0), not annotated (1), or annotated (2).
    /// </param>
    public NullableContextAttribute(byte flag)
    {
        // The value is stored as given. 0 means oblivious, 1 means not annotated and 2 means
        // annotated.
        Flag = flag;
    }

    /// <summary>
    /// A one byte value that indicates that annotations within the applicable code are
    /// oblivious (0),
    /// not annotated (1), or
    /// annotated (2).
    /// </summary>
    public byte Flag { get; }
}
