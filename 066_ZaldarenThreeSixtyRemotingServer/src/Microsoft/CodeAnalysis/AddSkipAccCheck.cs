/*
 * Defines internal attribute types in the Microsoft.CodeAnalysis and
 * System.Runtime.CompilerServices namespaces. These attributes carry nullable-annotation and
 * ref-safety metadata on this assembly's own types, members and module. Each type is a plain
 * attribute holding the values passed to its constructor.
 */
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// The attribute is applied to its own declaration.
    /// </summary>
    [global::Microsoft.CodeAnalysis.EmbeddedAttribute]
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Property |
        global::System.AttributeTargets.Field |
        global::System.AttributeTargets.Event |
        global::System.AttributeTargets.Parameter |
        global::System.AttributeTargets.ReturnValue |
        global::System.AttributeTargets.GenericParameter,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : global::System.Attribute
    {
        /// <summary>
        /// Holds one flag per annotated type position. A single flag applies to the whole type.
        /// </summary>
        public readonly byte[] NullableFlags;

        /// <summary>
        /// The one-byte form is stored as a one-element array, so readers always find an array.
        /// </summary>
        public NullableAttribute(byte flag) => NullableFlags = new byte[] { flag };
        public NullableAttribute(byte[] flags) => NullableFlags = flags;
    }

    /// <summary>
    /// Gives a default flag for a type or member, so its parts need no NullableAttribute of their
    /// own.
    /// </summary>
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Struct |
        global::System.AttributeTargets.Method |
        global::System.AttributeTargets.Interface |
        global::System.AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : global::System.Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag) => Flag = flag;
    }

    [global::System.AttributeUsage(
        global::System.AttributeTargets.Module,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : global::System.Attribute
    {
        /// <summary>
        /// The version number passed at construction, applied once per module.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(int version) => this.Version = version;
    }
}
