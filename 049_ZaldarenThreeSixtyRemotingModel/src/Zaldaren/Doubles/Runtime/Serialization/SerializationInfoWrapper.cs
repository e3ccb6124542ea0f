using System;
using System.Runtime.Serialization;

namespace Zaldaren.Doubles.Runtime.Serialization
{
    /// <summary>
    /// Passes reads and writes straight through to the wrapped <see cref="SerializationInfo" />.
    /// </summary>
    public sealed class SerializationInfoWrapper : ISerializationInfo
    {
        private readonly SerializationInfo info;

        public SerializationInfoWrapper(SerializationInfo info)
        {
            this.info = info;
        }

        public void AddValue(string name, object value)
        {
            info.AddValue(name, value);
        }

        public object GetValue(string name, Type type)
        {
            return info.GetValue(name, type);
        }
    }
}
