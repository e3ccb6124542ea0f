using System;

namespace Zaldaren.Doubles.Runtime.Serialization
{
    /// <summary>
    /// The values of an object being serialized, as <see cref="System.Runtime.Serialization.SerializationInfo" /> keeps them.
    /// </summary>
    public interface ISerializationInfo
    {
        void AddValue(string name, object value);

        object GetValue(string name, Type type);
    }
}
