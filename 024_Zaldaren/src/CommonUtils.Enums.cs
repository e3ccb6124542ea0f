using System;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>The value's text in the user's language, as <see cref="EnumExtensions.GetLocalizedDescription"/> gives it.</summary>
    public static string GetLocalizedDescription(Enum value) => EnumExtensions.GetLocalizedDescription(value);

    /// <summary>The value's [Description] text, as <see cref="EnumExtensions.GetDescriptionAttribute"/> gives it.</summary>
    public static string GetDescriptionAttribute(Enum value) => EnumExtensions.GetDescriptionAttribute(value);
}
