using System;
using System.Runtime.Serialization;

namespace Zaldaren.Runtime.Serialization
{
    /// <summary>
    /// The framework's converter, but an enum also converts from its number or its name and a Guid
    /// from its text, so values stored by older versions still read.
    /// </summary>
    internal sealed class ZaldarenFormatterConverter : IFormatterConverter
    {
        private readonly FormatterConverter converter = new FormatterConverter();

        public object Convert(object value, Type type)
        {
            if (type.IsEnum)
            {
                return value is string name ? Enum.Parse(type, name, true) : Enum.ToObject(type, value);
            }

            if (type == typeof(Guid) && value is string text)
            {
                return Guid.Parse(text);
            }

            return converter.Convert(value, type);
        }

        public object Convert(object value, TypeCode typeCode) => converter.Convert(value, typeCode);
        public bool ToBoolean(object value) => converter.ToBoolean(value);
        public char ToChar(object value) => converter.ToChar(value);
        public sbyte ToSByte(object value) => converter.ToSByte(value);
        public byte ToByte(object value) => converter.ToByte(value);
        public short ToInt16(object value) => converter.ToInt16(value);
        public ushort ToUInt16(object value) => converter.ToUInt16(value);
        public int ToInt32(object value) => converter.ToInt32(value);
        public uint ToUInt32(object value) => converter.ToUInt32(value);
        public long ToInt64(object value) => converter.ToInt64(value);
        public ulong ToUInt64(object value) => converter.ToUInt64(value);
        public float ToSingle(object value) => converter.ToSingle(value);
        public double ToDouble(object value) => converter.ToDouble(value);
        public decimal ToDecimal(object value) => converter.ToDecimal(value);
        public DateTime ToDateTime(object value) => converter.ToDateTime(value);
        public string ToString(object value) => converter.ToString(value);
    }
}
