/*
 * Lists variable data types with values 2, 4 and 8. The enum is not marked Flags, and default 0
 * names no member.
 */
using System;
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(VariableDataTypeInfo))]
    public enum VariableDataType
    {
        [XmlEnum("bool")]
        Boolean = 2,
        [XmlEnum("text")]
        String = 4,
        [XmlEnum("num")]
        Number = 8,
    }
}
