namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Brushes for WPF views made from the forms' colours: a frozen brush is read-only and can be
    /// used from any thread.
    /// </summary>
    public static class Colors
    {
        public static System.Windows.Media.Brush MakeFrozenBrush(System.Drawing.Color color)
        {
            return MakeFrozenBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        public static System.Windows.Media.Brush MakeFrozenBrush(System.Windows.Media.Color color)
        {
            var brush = new System.Windows.Media.SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
