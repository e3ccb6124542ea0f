/*
 * Kinds of dial, with None as 0; the enum is marked Serializable and has no XmlEnum names.
 */
using System;

namespace Zaldaren.DataModel.Enums
{
    [Serializable()]
    public enum DialType
    {
        None = 0,
        Dial = 1,
        BuiltInDial = 2
    }
}
