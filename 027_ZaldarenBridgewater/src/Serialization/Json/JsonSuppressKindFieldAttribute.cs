using System;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    /// <summary>
    /// A marker on a property that asks for its kind field to be left out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class JsonSuppressKindFieldAttribute : Attribute
    {
    }
}
