/*
 * Named values for the one-byte flag and kind fields that the ActionScript records read and write.
 * The two Flags enums are bit sets tested with masks. MultinameKind and NamespaceKind are exact
 * tag bytes.
 */
using System;

namespace Zaldaren.SwfSource.ActionScript
{
    [Flags]
    public enum InstanceInfoFlags : int
    {
        None = 0,

        ClassSealed = 0x01,
        ClassFinal = 0x02,
        /// <summary>
        /// ClassProtectedNs decides whether InstanceInfo serializes its ProtectedNs number.
        /// </summary>
        ClassInterface = 0x04,
        ClassProtectedNs = 0x08
    }

    [Flags]
    public enum MethodInfoFlags : int
    {
        None = 0,

        NeedArguments = 0x01,
        NeedActivation = 0x02,
        NeedRest = 0x04,
        /// <summary>
        /// HasOptional and HasParamNames each gate an optional section of MethodInfo.
        /// </summary>
        HasOptional = 0x08,
        SetDxns = 0x40,
        HasParamNames = 0x80
    }

    /// <summary>
    /// Multiname.Read switches on these byte values, and any other byte throws
    /// NotImplementedException.
    /// </summary>
    public enum MultinameKind : int
    {
        QName = 0x07,
        QNameA = 0x0D,
        RTQName = 0x0F,
        RTQNameA = 0x10,
        RTQNameL = 0x11,
        RTQNameLA = 0x12,
        Multiname = 0x09,
        MultinameA = 0x0E,
        MultinameL = 0x1B,
        MultinameLA = 0x1C
    }

    public enum NamespaceKind : int
    {
        Namespace = 0x08,
        PackageNamespace = 0x16,
        PackageInternalNs = 0x17,
        ProtectedNamespace = 0x18,
        ExplicitNamespace = 0x19,
        StaticProtectedNs = 0x1A,
        PrivateNs = 0x05
    }
}
