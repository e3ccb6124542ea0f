using System;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>The value's text in the user's language, as <see cref="EnumExtensions.GetLocalizedDescription"/> gives it.</summary>
    public static string GetLocalizedDescription(Enum value) => EnumExtensions.GetLocalizedDescription(value);
}
