using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Zaldaren.Design.ColorPalettes;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using DrawingColor = System.Drawing.Color;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

/// <summary>
/// The state of the modern colour picker, shared by the picker in the ribbon popup and by its
/// floating dialog: the current colour as hue, saturation, brightness and opacity (with the
/// positions of the spectrum, opacity and saturation-brightness markers), the palettes, the live
/// preview of a colour under the mouse, and the pick and close notifications of the picker that
/// created it.
/// </summary>
internal sealed class ModernColorPickerControlViewModel : NotifyPropertyChangedSource, IDisposable
{
    /// <summary>Full opacity on the theme colour alpha scale.</summary>
    private const int FullOpacity = 100000;

    /// <summary>Width of the spectrum and opacity bars, in pixels.</summary>
    private const int BarWidth = 216;

    private readonly Action notifyThemeColorPicked;
    private readonly Action requestClose;

    private ThemeColor currentThemeColor = ThemeColor.Empty;
    private double hue;
    private double saturation;
    private double brightness;
    private int currentOpacity = FullOpacity;
    private System.Drawing.Size saturationBrightnessImageSize = new System.Drawing.Size(BarWidth, 120);
    private ColorFormat colorFormat = LastColorFormat;
    private ColorPaletteComboItem selectedPaletteComboItem;
    private ColorPaletteViewModel selectedPalette;
    private bool customPaletteItemContextVisible;
    private bool livePreviewShown;

    public ModernColorPickerControlViewModel(Action notifyThemeColorPicked, Action requestClose, bool supportOpacity, bool supportLivePreview, string context)
    {
        this.notifyThemeColorPicked = notifyThemeColorPicked;
        this.requestClose = requestClose;
        SupportOpacity = supportOpacity;
        SupportLivePreview = supportLivePreview;
        Context = context;

        PaletteComboItems = new ObservableCollection<ColorPaletteComboItem>(
            ColorPalettesProvider.Current.Palettes.Select(palette => new ColorPaletteComboItem(palette)));
        SelectedPaletteComboItem = PaletteComboItems.FirstOrDefault();
    }

    public bool SupportOpacity { get; }

    public bool SupportLivePreview { get; }

    /// <summary>What the picked colour is for (one of the formatter context's colour contexts).</summary>
    public string Context { get; }

    /// <summary>The colour shown and picked.</summary>
    public ThemeColor CurrentThemeColor
    {
        get => currentThemeColor;
        private set
        {
            currentThemeColor = value;
            NotifyPropertyChanged(nameof(CurrentThemeColor));
            selectedPalette?.NotifySelectedColorChanged();
        }
    }

    /// <summary>The opacity of the current colour, 0 to 100000.</summary>
    public int CurrentOpacity => currentOpacity;

    /// <summary>The colour format last chosen in a picker; the next picker and the eyedropper start with it.</summary>
    public static ColorFormat LastColorFormat { get; private set; } = ColorFormat.Hex;

    /// <summary>How colours are written in the tooltips and the colour input.</summary>
    public ColorFormat ColorFormat
    {
        get => colorFormat;
        set
        {
            if (colorFormat == value)
            {
                return;
            }

            colorFormat = value;
            LastColorFormat = value;
            NotifyPropertyChanged(nameof(ColorFormat));
            selectedPalette?.NotifyColorFormatChanged();
        }
    }

    /// <summary>The palettes the user can choose from.</summary>
    public ObservableCollection<ColorPaletteComboItem> PaletteComboItems { get; }

    /// <summary>The palette chosen; its colours are <see cref="SelectedPalette"/>.</summary>
    public ColorPaletteComboItem SelectedPaletteComboItem
    {
        get => selectedPaletteComboItem;
        set
        {
            selectedPaletteComboItem = value;
            selectedPalette = value?.Palette != null ? new CustomPaletteViewModel(value.Palette, this) : null;
            NotifyPropertyChanged(nameof(SelectedPaletteComboItem));
            NotifyPropertyChanged(nameof(SelectedPalette));
            NotifyPropertyChanged(nameof(ProjectColorPaletteVisible));
        }
    }

    /// <summary>The colours of the chosen palette.</summary>
    public ColorPaletteViewModel SelectedPalette => selectedPalette;

    /// <summary>Whether the project's palette (which offers no per-colour menu) is shown.</summary>
    public bool ProjectColorPaletteVisible => selectedPaletteComboItem?.PaletteType == ColorPaletteType.Project;

    /// <summary>Size of the saturation-brightness square, in pixels.</summary>
    public System.Drawing.Size SaturationBrightnessImageSize
    {
        get => saturationBrightnessImageSize;
        set
        {
            saturationBrightnessImageSize = value;
            NotifyPropertyChanged(nameof(SaturationBrightnessPoint));
        }
    }

    /// <summary>The marker of the hue on the spectrum bar.</summary>
    public int HueX
    {
        get => (int)Math.Round(hue / 360d * BarWidth);
        set
        {
            hue = Clamp(value, 0, BarWidth) * 360d / BarWidth;
            UpdateColorFromHsb();
        }
    }

    /// <summary>The marker of the opacity on the opacity bar.</summary>
    public int OpacityX
    {
        get => (int)Math.Round((double)currentOpacity / FullOpacity * BarWidth);
        set
        {
            currentOpacity = (int)Math.Round((double)Clamp(value, 0, BarWidth) / BarWidth * FullOpacity);
            UpdateColorFromHsb();
        }
    }

    /// <summary>The marker in the saturation (left to right) and brightness (bottom to top) square.</summary>
    public Point SaturationBrightnessPoint
    {
        get => new Point(saturation * saturationBrightnessImageSize.Width, (1 - brightness) * saturationBrightnessImageSize.Height);
        set
        {
            saturation = Clamp(value.X, 0, saturationBrightnessImageSize.Width) / Math.Max(1, saturationBrightnessImageSize.Width);
            brightness = 1 - (Clamp(value.Y, 0, saturationBrightnessImageSize.Height) / Math.Max(1, saturationBrightnessImageSize.Height));
            UpdateColorFromHsb();
        }
    }

    /// <summary>Whether the menu of a colour of a custom palette is open.</summary>
    public bool CustomPaletteItemContextVisible
    {
        get => customPaletteItemContextVisible;
        set
        {
            if (customPaletteItemContextVisible == value)
            {
                return;
            }

            customPaletteItemContextVisible = value;
            NotifyPropertyChanged(nameof(CustomPaletteItemContextVisible));
        }
    }

    /// <summary>The colour the open palette-colour menu is for.</summary>
    public ColorPaletteItem CustomPaletteItemContext { get; private set; }

    /// <summary>Where the palette-colour menu stands in the palette grid.</summary>
    public Thickness CustomPaletteItemContextMargin { get; private set; }

    /// <summary>
    /// Shows <paramref name="themeColor"/> as the current colour. From the host (<paramref name="fromHost"/>)
    /// it is the selection's colour when the picker opens; otherwise the user chose it in a palette.
    /// </summary>
    public void SetThemeColor(ThemeColor themeColor, bool fromHost)
    {
        if (fromHost)
        {
            CancelLivePreview();
        }

        if (themeColor.IsEmpty)
        {
            CurrentThemeColor = themeColor;
            NotifyMarkersChanged();
            return;
        }

        var themeColors = ProjectProvider.CurrentThemeColors;
        DrawingColor color = themeColors != null ? themeColor.ToColor(themeColors, ProjectProvider.CurrentThemeColorScheme) : themeColor.Color;
        hue = color.GetHue();
        ToSaturationBrightness(color, out saturation, out brightness);
        currentOpacity = SupportOpacity ? Clamp(themeColor.A, 0, FullOpacity) : FullOpacity;
        CurrentThemeColor = themeColor;
        NotifyMarkersChanged();
    }

    /// <summary>Tells the picker that created this view model that a colour was picked (from the floating dialog).</summary>
    public void NotifyThemeColorPicked()
    {
        notifyThemeColorPicked?.Invoke();
    }

    /// <summary>Closes the ribbon popup and shows the picker in its own window, on the same state.</summary>
    public void FloatColorPicker()
    {
        CancelLivePreview();
        requestClose?.Invoke();
        FloatingColorPickerDialog.ShowFloatingColorPickerDialog(ZaldarenApplication.MainForm, Properties.Resources.ColorSelector, this);
    }

    /// <summary>Previews <paramref name="item"/>'s colour on the selection while the mouse is over it.</summary>
    public void ShowLivePreview(ILivePreviewItem item)
    {
        if (!SupportLivePreview || item == null)
        {
            return;
        }

        livePreviewShown = true;
        LivePreview.ShowLivePreview(item);
    }

    public void HideLivePreview(ILivePreviewItem item)
    {
        if (!SupportLivePreview || item == null)
        {
            return;
        }

        LivePreview.HideLivePreview(item);
    }

    /// <summary>Ends a preview without keeping it.</summary>
    public void CancelLivePreview()
    {
        if (!livePreviewShown)
        {
            return;
        }

        livePreviewShown = false;
        LivePreview.CancelLivePreview();
    }

    /// <summary>
    /// Opens the menu of <paramref name="item"/> beside its button (at <paramref name="position"/> in a
    /// grid of <paramref name="gridSize"/>), kept inside the grid for a menu of <paramref name="menuSize"/>.
    /// </summary>
    public void ShowCustomPaletteItemMenu(ColorPaletteItem item, Point position, Size gridSize, Size menuSize)
    {
        CustomPaletteItemContext = item;
        double left = Math.Max(0, Math.Min(position.X, gridSize.Width - menuSize.Width));
        double top = Math.Max(0, Math.Min(position.Y, gridSize.Height - menuSize.Height));
        CustomPaletteItemContextMargin = new Thickness(left, top, 0, 0);
        NotifyPropertyChanged(nameof(CustomPaletteItemContext));
        NotifyPropertyChanged(nameof(CustomPaletteItemContextMargin));
        CustomPaletteItemContextVisible = true;
    }

    /// <summary>Deletes <paramref name="colorPalette"/> and drops it from the palettes offered.</summary>
    public void DeletePalette(ColorPalette colorPalette)
    {
        if (colorPalette == null)
        {
            return;
        }

        ColorPalettesProvider.Current.DeletePalette(colorPalette);
        var item = PaletteComboItems.FirstOrDefault(comboItem => ReferenceEquals(comboItem.Palette, colorPalette));
        if (item != null)
        {
            PaletteComboItems.Remove(item);
        }

        if (ReferenceEquals(selectedPaletteComboItem, item))
        {
            SelectedPaletteComboItem = PaletteComboItems.FirstOrDefault();
        }
    }

    public void Dispose()
    {
        CancelLivePreview();
    }

    private void UpdateColorFromHsb()
    {
        CurrentThemeColor = ThemeColor.FromColor(FromHsb(hue, saturation, brightness), currentOpacity);
        NotifyMarkersChanged();
    }

    private void NotifyMarkersChanged()
    {
        NotifyPropertyChanged(nameof(HueX));
        NotifyPropertyChanged(nameof(OpacityX));
        NotifyPropertyChanged(nameof(SaturationBrightnessPoint));
        NotifyPropertyChanged(nameof(CurrentOpacity));
    }

    private static void ToSaturationBrightness(DrawingColor color, out double saturation, out double brightness)
    {
        int max = Math.Max(color.R, Math.Max(color.G, color.B));
        int min = Math.Min(color.R, Math.Min(color.G, color.B));
        brightness = max / 255d;
        saturation = max == 0 ? 0 : 1d - ((double)min / max);
    }

    private static DrawingColor FromHsb(double hue, double saturation, double brightness)
    {
        double chroma = brightness * saturation;
        double sector = (hue % 360) / 60d;
        double x = chroma * (1 - Math.Abs((sector % 2) - 1));
        double r = 0, g = 0, b = 0;
        switch ((int)sector)
        {
            case 0: r = chroma; g = x; break;
            case 1: r = x; g = chroma; break;
            case 2: g = chroma; b = x; break;
            case 3: g = x; b = chroma; break;
            case 4: r = x; b = chroma; break;
            default: r = chroma; b = x; break;
        }

        double m = brightness - chroma;
        return DrawingColor.FromArgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
    }

    private static int ToByte(double value) => (int)Math.Round(Clamp(value, 0, 1) * 255);

    private static double Clamp(double value, double min, double max) => Math.Max(min, Math.Min(max, value));

    private static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
}
