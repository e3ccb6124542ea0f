using System.Collections;

namespace Zaldaren.Design;

/// <summary>
/// The themes of a list kept in the order they were added (the user's custom themes), in the
/// form of ThemeColorsList and ThemeFontsList.
/// </summary>
public sealed class ThemesList : CollectionBase
{
    public int Add(ITheme theme)
    {
        return List.Add(theme);
    }

    public void Remove(ITheme theme)
    {
        List.Remove(theme);
    }

    public ITheme this[int index]
    {
        get => (ITheme)List[index];
        set => List[index] = value;
    }

    public int IndexOf(ITheme theme)
    {
        return List.IndexOf(theme);
    }

    public bool Contains(ITheme theme)
    {
        return List.Contains(theme);
    }

    public ITheme[] ToArray()
    {
        var array = new ITheme[Count];
        List.CopyTo(array, 0);
        return array;
    }
}
