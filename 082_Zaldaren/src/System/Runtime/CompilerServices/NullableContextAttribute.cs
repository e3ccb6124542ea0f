/*
 * Internal attribute holding one byte flag set by its constructor, applicable once to classes,
 * delegates, interfaces, methods or structs, not inherited.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Delegate |
    AttributeTargets.Interface |
    AttributeTargets.Method |
    AttributeTargets.Struct,
    AllowMultiple = false,
    Inherited = false)]
internal sealed class NullableContextAttribute : Attribute
{
    public readonly byte Flag;

    public NullableContextAttribute(byte p)
    {
        Flag = p;
    }
}
