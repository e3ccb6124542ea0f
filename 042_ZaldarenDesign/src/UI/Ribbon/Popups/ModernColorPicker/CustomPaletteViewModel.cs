/*
 * Shows the colors of one custom ColorPalette and keeps the swatch list and the palette in step on
 * every add, remove and clear. The list is filled from the palette when the view model is built,
 * and IsEmpty is raised after each change.
 */
using Zaldaren.Design.ColorPalettes;
using Zaldaren.Wpf;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

internal sealed class CustomPaletteViewModel : ColorPaletteViewModel
{
    private readonly ColorPalette colorPalette;

    public CustomPaletteViewModel(ColorPalette colorPalette, ModernColorPickerControlViewModel viewModel)
        : base(viewModel)
    {
        this.colorPalette = colorPalette;
        LoadColors();
    }

    internal override void AddColor(System.Drawing.Color color)
    {
        // A duplicate color is refused with an information message, leaving both the palette and
        // Items unchanged.
        if (colorPalette.ContainsColor(color))
        {
            Zaldaren.Windows.Forms.MessageBoxEx.ShowInformation(Properties.Resources.ColorAlreadyInPaletteMessage);
            return;
        }
        colorPalette.AddColor(color);
        Items.Add(new ColorPaletteItem(color, ViewModel));
        NotifyPropertyChanged(nameof(IsEmpty));
    }

    internal override void RemoveColor(ColorPaletteItem colorPaletteItem)
    {
        // Items that are null or belong to another palette are ignored, so the palette is never
        // asked to remove a color it was not shown with.
        if (colorPaletteItem == null || !Items.Contains(colorPaletteItem)) return;
        Items.Remove(colorPaletteItem);
        colorPalette.RemoveColor(colorPaletteItem.Color);
        NotifyPropertyChanged(nameof(IsEmpty));
    }

    internal override void ClearPalette()
    {
        Items.Clear();
        colorPalette.Clear();
        NotifyPropertyChanged(nameof(IsEmpty));
    }

    private void LoadColors()
    {
        // Clearing first keeps a reload from duplicating swatches.
        Items.Clear();
        foreach (var colorPaletteColor in colorPalette.Colors)
        {
            Items.Add(new ColorPaletteItem(colorPaletteColor.Color, ViewModel));
        }
        NotifyPropertyChanged(nameof(IsEmpty));
    }
}
