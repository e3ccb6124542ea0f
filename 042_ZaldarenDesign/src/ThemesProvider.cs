namespace Zaldaren.Design;

/// <summary>
/// The program's theme library (built-in, custom and template themes, colours and fonts), set once
/// at start by the program that loads the themes; null until then.
/// </summary>
public static class ThemesProvider
{
    public static IThemes Current { get; set; }
}
