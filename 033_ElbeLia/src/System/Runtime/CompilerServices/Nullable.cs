namespace System.Runtime.CompilerServices;

#nullable enable

/// <summary>
/// Records the nullability of a type reference.
/// </summary>
#if !EMBED
[AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
    AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
    AllowMultiple = false, Inherited = false)]
internal
#else
[EmbeddedAttribute]
[AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event |
    AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter,
    AllowMultiple = false, Inherited = false)]
#if COMPILERSERVICES_REMOVE_REQUIREDFEATUREATTRIBUTE
internal
#else
public
#endif
#endif
sealed partial class NullableAttribute : Attribute
{
    public NullableAttribute(byte a) => this.NullableFlags = new[] { a };
    public NullableAttribute(byte[] a) => this.NullableFlags = a;
}

/// <summary>
/// Specifies the default nullable context used in the current context.
/// </summary>
#if !EMBED
[AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Struct | 
    AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
    AllowMultiple = false, Inherited = false)]
internal
#else
[EmbeddedAttribute]
[AttributeUsage(
    AttributeTargets.Class | AttributeTargets.Struct |
    AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
    AllowMultiple = false, Inherited = false)]
public
#endif
sealed partial class NullableContextAttribute : Attribute
{
    public NullableContextAttribute(byte a) => this.Flag = a;
}
