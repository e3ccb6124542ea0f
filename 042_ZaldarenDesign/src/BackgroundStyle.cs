/*
 * Defines a background style: an appearance with a name, a Guid identity and a light or dark
 * colour scheme that never registers undo.
 */
using Zaldaren.Enums;
using System;
namespace Zaldaren.Design;

internal sealed class BackgroundStyle : Appearance, IBackgroundStyle
{
    public BackgroundStyle()
    {
    }

    /// <summary>
    /// Passes a null callback to the base, then fixes the identity that the Guid indexer in
    /// BackgroundStyles searches by.
    /// </summary>
    public BackgroundStyle(Guid g) : base((IAppearanceCallback)null)
    {
        Guid = g;
    }

    public ThemeColorScheme ColorScheme { get; set; }

    public override bool CanRegisterUndo => false;

    public string Name { get; set; } = string.Empty;
    public Guid Guid { get; set; } = Guid.Empty;
}
