/*
 * Internal attribute holding a byte array of nullable flags, applicable once per target and not
 * inherited; the single-byte constructor wraps its argument in a one-element array, while the
 * array constructor keeps the given array reference.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Event |
    AttributeTargets.Field |
    AttributeTargets.GenericParameter |
    AttributeTargets.Parameter |
    AttributeTargets.Property |
    AttributeTargets.ReturnValue,
    AllowMultiple = false,
    Inherited = false)]
internal sealed class NullableAttribute : Attribute
{
    public readonly byte[] NullableFlags;

    public NullableAttribute(byte p)
    {
        NullableFlags = new byte[1] { p };
    }

    public NullableAttribute(byte[] p)
    {
        NullableFlags = p;
    }
}
