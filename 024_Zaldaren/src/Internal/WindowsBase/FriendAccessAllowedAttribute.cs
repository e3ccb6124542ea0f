using System;

namespace Zaldaren.Internal.WindowsBase;

/// <summary>
/// Marks interop types that the framework's friend assemblies may use; it carries no behaviour.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property, Inherited = false)]
internal sealed class FriendAccessAllowedAttribute : Attribute
{
}
