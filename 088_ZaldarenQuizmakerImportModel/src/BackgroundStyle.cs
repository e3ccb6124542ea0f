/*
 * Extends Appearance with a background style's name and color scheme, read from the same source
 * object after the base constructor has read all the shared appearance settings.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class BackgroundStyle : Appearance
{
    public BackgroundStyle(object backgroundStyle, string tempFolder, object slide)
        : base(backgroundStyle, tempFolder, slide)
    {
        this.Name = GetProperty<string>(backgroundStyle, "Name");
        this.ColorScheme = GetProperty<int>(backgroundStyle, "ColorScheme");
    }

    public int ColorScheme { get; private set; }

    public string Name { get; private set; }
}
