/*
 * Holds the swatches of one palette and forwards selection and color format changes to each of
 * them. Subclasses own adding, removing and clearing colors.
 */
using System.Linq;
using System.Collections.ObjectModel;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

internal abstract class ColorPaletteViewModel : NotifyPropertyChangedSource
{
    public ObservableCollection<ColorPaletteItem> Items { get; }
    /// <summary>
    /// Computed from Items, so changes are not raised by themselves; subclasses raise IsEmpty after
    /// each edit.
    /// </summary>
    public bool IsEmpty => !Items.Any();
    protected ModernColorPickerControlViewModel ViewModel { get; }

    protected ColorPaletteViewModel(ModernColorPickerControlViewModel viewModel)
    {
        Items = new ObservableCollection<ColorPaletteItem>();
        ViewModel = viewModel;
    }

    internal void NotifySelectedColorChanged()
    {
        foreach (var item in Items)
        {
            item.NotifySelectedColorChanged();
        }
    }

    internal void NotifyColorFormatChanged()
    {
        foreach (var item in Items)
        {
            item.NotifyColorFormatChanged();
        }
    }

    internal abstract void AddColor(System.Drawing.Color color);
    internal abstract void RemoveColor(ColorPaletteItem colorPaletteItem);
    internal abstract void ClearPalette();
}
