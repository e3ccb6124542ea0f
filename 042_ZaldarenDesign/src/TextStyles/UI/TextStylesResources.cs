/*
 * Theme-derived brushes and a color picker image for binding in the text style dialogs. All of
 * them are read once, when an instance is created.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Wpf;

namespace Zaldaren.Design.TextStyles.UI;

internal sealed class TextStylesResources : NotifyPropertyChangedSource
{
    public System.Windows.Media.Brush WindowColor { get; }
    public System.Windows.Media.Brush HeaderBorderColor { get; }
    public System.Windows.Media.Brush TabSelectedColor { get; }
    public System.Windows.Media.ImageSource ColorPickerImage { get; }
    public TextStylesResources()
    {
        // Frozen brushes are read-only and can be shared across threads. Being getter-only, they
        // do not follow a theme change made after construction.
        WindowColor = MetroTheme.ColorTable.WindowBottomPanelColor.MakeFrozenBrush();
        HeaderBorderColor = MetroTheme.ColorTable.WindowBorderColor.MakeFrozenBrush();
        TabSelectedColor = MetroTheme.ColorTable.BaseColor.MakeFrozenBrush();
        ColorPickerImage = StockResources.GetSharedImage(StockImages.ColorPicker16).ToBitmapImage();
    }
}
