/*
 * Wraps one entry of the palette combo box in one of four forms: a text entry with a selection
 * callback, an entry backed by a custom ColorPalette, a text entry with a palette type, or the
 * shared divider. Text follows the palette's name when there is one, and UpdatePaletteName raises
 * a Text change so the combo box refreshes after a rename.
 */
using System;
using Zaldaren.Design.ColorPalettes;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

internal sealed class ColorPaletteComboItem : NotifyPropertyChangedSource
{
    private readonly Func<bool> selectedFunc;

    /// <summary>
    /// Created on first read of Divider and then reused for every caller.
    /// </summary>
    private static ColorPaletteComboItem divider;

    private string text;

    /// <summary>
    /// PaletteType is None for callback entries, so they are told apart from palette entries by
    /// selectedFunc being set.
    /// </summary>
    internal ColorPaletteComboItem(string text, Func<bool> selectedFunc)
        : this(text, ColorPaletteType.None) =>
        this.selectedFunc = selectedFunc;

    internal ColorPaletteComboItem(ColorPalette colorPalette)
    {
        Palette = colorPalette;
        PaletteType = ColorPaletteType.Custom;
    }

    internal ColorPaletteComboItem(string text, ColorPaletteType paletteType)
    {
        this.text = text;
        PaletteType = paletteType;
    }

    private ColorPaletteComboItem() => IsDivider = true;

    internal static ColorPaletteComboItem Divider => divider ?? (divider = new ColorPaletteComboItem());

    public string Text => Palette == null ? text : Palette.Name;

    public bool IsDivider { get; }

    internal ColorPalette Palette { get; }

    internal ColorPaletteType PaletteType { get; }

    /// <summary>
    /// Returns the callback's answer, or false for entries built without one.
    /// </summary>
    internal bool NotifySelected() => selectedFunc?.Invoke() ?? false;

    internal void UpdatePaletteName(string newName)
    {
        Palette.Rename(newName);
        NotifyPropertyChanged(nameof(Text));
    }

    public override string ToString() => Text ?? base.ToString();
}
