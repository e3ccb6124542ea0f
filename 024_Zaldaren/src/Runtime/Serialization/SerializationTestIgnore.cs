#nullable enable
using System;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// Limited to classes and fields. It carries no data, so only its presence matters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public sealed class SerializationTestIgnore : Attribute
    {
    }
}
