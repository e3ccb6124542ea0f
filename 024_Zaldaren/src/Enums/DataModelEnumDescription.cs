using System;

namespace Zaldaren.Enums;

/// <summary>
/// The enums here repeat those of Zaldaren.DataModel.Enums member for member; their labels come
/// from the DataModel's describing classes through the member of the same name.
/// </summary>
internal static class DataModelEnumDescription
{
    public static string Describe<TDataModelEnum>(Enum value, Func<TDataModelEnum, string> describe) where TDataModelEnum : struct
    {
        return describe((TDataModelEnum)Enum.Parse(typeof(TDataModelEnum), value.ToString()));
    }
}
