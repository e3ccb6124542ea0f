using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Zaldaren.History;

/// <summary>
/// The converter the serialization readers use (feature EnableCustomFormatterSerialization):
/// like the framework's, it converts with the invariant culture, and it also turns names and
/// numbers into enum values and converts to the underlying type of a nullable.
/// </summary>
public sealed class ZaldarenFormatterConverter : IFormatterConverter
{
    public object Convert(object value, Type type)
    {
        if (value == null)
            throw new ArgumentNullException(nameof(value));
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type.IsInstanceOfType(value))
            return value;
        if (type.IsEnum)
            return value is string name ? Enum.Parse(type, name, true) : Enum.ToObject(type, value);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    public object Convert(object value, TypeCode typeCode) =>
        System.Convert.ChangeType(value ?? throw new ArgumentNullException(nameof(value)), typeCode, CultureInfo.InvariantCulture);

    public bool ToBoolean(object value) => System.Convert.ToBoolean(value, CultureInfo.InvariantCulture);

    public char ToChar(object value) => System.Convert.ToChar(value, CultureInfo.InvariantCulture);

    public sbyte ToSByte(object value) => System.Convert.ToSByte(value, CultureInfo.InvariantCulture);

    public byte ToByte(object value) => System.Convert.ToByte(value, CultureInfo.InvariantCulture);

    public short ToInt16(object value) => System.Convert.ToInt16(value, CultureInfo.InvariantCulture);

    public ushort ToUInt16(object value) => System.Convert.ToUInt16(value, CultureInfo.InvariantCulture);

    public int ToInt32(object value) => System.Convert.ToInt32(value, CultureInfo.InvariantCulture);

    public uint ToUInt32(object value) => System.Convert.ToUInt32(value, CultureInfo.InvariantCulture);

    public long ToInt64(object value) => System.Convert.ToInt64(value, CultureInfo.InvariantCulture);

    public ulong ToUInt64(object value) => System.Convert.ToUInt64(value, CultureInfo.InvariantCulture);

    public float ToSingle(object value) => System.Convert.ToSingle(value, CultureInfo.InvariantCulture);

    public double ToDouble(object value) => System.Convert.ToDouble(value, CultureInfo.InvariantCulture);

    public decimal ToDecimal(object value) => System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);

    public DateTime ToDateTime(object value) => System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);

    public string ToString(object value) => System.Convert.ToString(value, CultureInfo.InvariantCulture);
}
