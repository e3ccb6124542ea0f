#nullable enable
using System;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Limited to classes, fields and properties. It carries no data, so only its presence matters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class SerializationTestIgnore : Attribute
    {
    }
}
