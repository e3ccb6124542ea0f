/*
 * Shows one color swatch in a palette and tracks whether it matches the picker's current color.
 * Selected is recomputed only when the owning palette forwards NotifySelectedColorChanged, and
 * ToolTip is re-raised on NotifyColorFormatChanged. Subclasses built through the protected
 * constructor supply their own ThemeColor, brush and tooltip, because the stored color stays at
 * its default.
 */
using System.Windows.Media;
using Zaldaren.Design.ColorPalettes;
using Zaldaren.Drawing;
using Zaldaren.Wpf;

namespace Zaldaren.Design.UI.Ribbon.Popups.ModernColorPicker;

internal class ColorPaletteItem : NotifyPropertyChangedSource, IThemeColorLivePreviewItem
{
    protected readonly ModernColorPickerControlViewModel viewModel;
    private readonly System.Drawing.Color color;
    private bool selected;

    /// <summary>
    /// UpdateSelected runs here only, so the protected constructor leaves Selected false until a
    /// later notification.
    /// </summary>
    internal ColorPaletteItem(System.Drawing.Color color, ModernColorPickerControlViewModel viewModel) : this(viewModel)
    {
        this.color = color;
        UpdateSelected();
    }

    protected ColorPaletteItem(ModernColorPickerControlViewModel viewModel) => this.viewModel = viewModel;

    public virtual Brush ColorBrush => Color.MakeFrozenBrush();
    /// <summary>
    /// The second format argument is the selected combo item, which formats through its ToString
    /// and so shows the palette's Text.
    /// </summary>
    public virtual string ToolTip => string.Format(Properties.Resources.ColorValueToolTipFormatString,
        Color.GetColorString(viewModel.ColorFormat), viewModel.SelectedPaletteComboItem);

    public bool Selected
    {
        get => selected;
        protected set
        {
            if (selected == value) return;
            selected = value;
            NotifyPropertyChanged("Selected");
        }
    }

    /// <summary>
    /// With opacity support the preview uses the picker's current opacity instead of the swatch's
    /// fixed value.
    /// </summary>
    ThemeColor IThemeColorLivePreviewItem.ThemeColor => viewModel.SupportOpacity
        ? ThemeColor.FromColor(ThemeColor, viewModel.CurrentOpacity)
        : ThemeColor;

    string IThemeColorLivePreviewItem.Context => viewModel.Context;

    internal virtual ThemeColor ThemeColor => ThemeColor.FromColor(color, 100000);
    internal System.Drawing.Color Color => color;

    internal void NotifySelectedColorChanged() => UpdateSelected();

    internal void NotifyColorFormatChanged() => NotifyPropertyChanged(nameof(ToolTip));

    /// <summary>
    /// Compares theme colors, so a swatch is selected only when the value passed to
    /// ThemeColor.FromColor matches too.
    /// </summary>
    protected virtual void UpdateSelected() => Selected = viewModel.CurrentThemeColor == ThemeColor;
}
