using Zaldaren.Enums;
using System;

namespace ElbeLia.Shapes;

/// <summary>
/// Gives each mouse effect a fixed identifier, so the effect gallery's items and the selected
/// cursor's effect compare equal.
/// </summary>
public static class CursorLookup
{
    /// <summary>
    /// Never Guid.Empty (which stands for "no cursor selected"), so effect None has an id too.
    /// </summary>
    public static Guid GetEffectId(MouseEffect effect)
    {
        byte[] bytes = new byte[16];
        BitConverter.GetBytes((int)effect + 1).CopyTo(bytes, 0);
        return new Guid(bytes);
    }
}
