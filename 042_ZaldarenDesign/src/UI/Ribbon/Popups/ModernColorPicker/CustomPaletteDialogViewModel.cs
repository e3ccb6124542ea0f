/*
 * Validates a palette name for the custom palette dialog through IDataErrorInfo and passes
 * deletion on to the color picker view model. A null palette means a new palette is being named,
 * which hides the delete command.
 */
using System;
using System.Linq;
using Zaldaren.Design.ColorPalettes;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

internal sealed class CustomPaletteDialogViewModel : NotifyPropertyChangedSource, System.ComponentModel.IDataErrorInfo
{
    private string nameError;
    private readonly ColorPalette colorPalette;
    private readonly ModernColorPickerControlViewModel colorPickerViewModel;

    public CustomPaletteDialogViewModel(ColorPalette colorPalette, ModernColorPickerControlViewModel colorPickerViewModel)
    {
        this.colorPalette = colorPalette;
        this.colorPickerViewModel = colorPickerViewModel;
    }

    public string PaletteName { get; set; }
    public string NameError
    {
        get => nameError;
        set
        {
            if (nameError == value) return;
            // CanCommitName depends on NameError, so both are raised together.
            nameError = value;
            NotifyPropertyChanged(nameof(NameError));
            NotifyPropertyChanged(nameof(CanCommitName));
        }
    }
    public bool CanCommitName => string.IsNullOrEmpty(NameError);

    public bool DeleteVisible => colorPalette != null;

    /// <summary>
    /// Every property query re-runs the name check regardless of columnName and returns the name
    /// error.
    /// </summary>
    public string this[string columnName]
    {
        get
        {
            CheckPaletteName();
            return NameError;
        }
    }

    public string Error { get; }

    public void Delete() => colorPickerViewModel.DeletePalette(colorPalette);

    /// <summary>
    /// Names are compared case-insensitively with the invariant culture, skipping the palette being
    /// edited: renaming "Brand" to "BRAND" passes, but a new palette called "brand" fails while
    /// "Brand" exists.
    /// </summary>
    private void CheckPaletteName()
    {
        var error = string.Empty;
        if (string.IsNullOrEmpty(PaletteName))
        {
            error = Properties.Resources.PaletteNameEmptyValidationText;
        }
        else if (ColorPalettesProvider.Current.Palettes
                 .Any(palette => !ReferenceEquals(palette, colorPalette) &&
                                 palette.Name.Equals(PaletteName, StringComparison.InvariantCultureIgnoreCase)))
        {
            error = Properties.Resources.PaletteNameExistsValidationText;
        }
        NameError = error;
    }
}
