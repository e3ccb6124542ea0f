/*
 * Gathers brushes, strings and an image for WPF wizard views, built once per instance from the
 * current Metro theme colour table and resource strings. The constructor turns each theme colour
 * into a brush through MakeFrozenBrush and upper-cases the OK and Cancel captions for the current
 * culture. It also converts a shared GDI+ image into a WPF image source. Every property is
 * get-only, so the values reflect the theme as it stood at construction, and a theme change needs
 * a new instance.
 */
namespace Zaldaren.Triggers.Internal.View
{
    using System;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Zaldaren.Resources;
    using Zaldaren.Triggers.Internal.ViewModel;
    using Zaldaren.Windows.Forms.Metro;
    using Zaldaren.Wpf;
    using Drawing=System.Drawing;
    using View=System.Windows.Media;
    using Resources = Wpf.Properties.Resources;

    public class StorylineWizardStyleResources
    {
        public StorylineWizardStyleResources()
        {
            WindowContrastBottomColor = MetroTheme.ColorTable.WindowContrastBottomColor.MakeFrozenBrush();
            // The caption colours are declared on ICaptionColors, so the colour table is cast to
            // reach them; the cast throws InvalidCastException if the table does not implement
            // that interface.
            CaptionGlyphHoverBackgroundColor = ((ICaptionColors)MetroTheme.ColorTable).CaptionButtonPushedColor.MakeFrozenBrush();
            CaptionGlyphHoverColor = ((ICaptionColors)MetroTheme.ColorTable).CaptionGlyphHoverColor.MakeFrozenBrush();
            CaptionGlyphNormalColor = ((ICaptionColors)MetroTheme.ColorTable).CaptionGlyphNormalColor.MakeFrozenBrush();
            // Pressed and hover caption text are derived from the label text colour through
            // Down(0.2f) and Hover() rather than read from the table.
            CaptionTextDown = MetroTheme.ColorTable.LabelTextColor.Down(0.2f).MakeFrozenBrush();
            CaptionTextHover = MetroTheme.ColorTable.LabelTextColor.Hover().MakeFrozenBrush();
            CaptionText = MetroTheme.ColorTable.LabelTextColor.MakeFrozenBrush();
            Grey = MetroTheme.ColorTable.WindowBorderColor.MakeFrozenBrush();
            NumericUpDownButtonColor = MetroTheme.ColorTable.NumericUpDownButtonColor.MakeFrozenBrush();
            NumericUpDownButtonHoverColor = MetroTheme.ColorTable.NumericUpDownButtonHoverColor.MakeFrozenBrush();
            NumericUpDownButtonDownColor = MetroTheme.ColorTable.NumericUpDownButtonDownColor.MakeFrozenBrush();
            NumericUpDownButtonBorderColor = Wpf.Colors.DarkGray;
            NumericUpDownButtonArrowColor = MetroTheme.ColorTable.LabelTextColor.MakeFrozenBrush();
            CheckBoxBorderColor = MetroTheme.ColorTable.CheckBoxInactiveColor.MakeFrozenBrush();
            CheckBoxCheckColor = MetroTheme.ColorTable.CheckBoxActiveColor.MakeFrozenBrush();
            CheckBoxBackgroundColor = MetroTheme.ColorTable.CheckBoxBackground.MakeFrozenBrush();
            BaseColor = MetroTheme.ColorTable.BaseColor.MakeFrozenBrush();
            OkText = Resources.OK.ToUpper(CultureInfo.CurrentCulture);
            CancelText = Resources.Cancel.ToUpper(CultureInfo.CurrentCulture);
            // The converted image is frozen right after creation, making it immutable so WPF can
            // share it across threads and bindings.
            StateMissingFlagImageSource = GetImageSourceFromImage(StockResources.GetSharedImage(StockImages.TriggerMissing));
            StateMissingFlagImageSource.Freeze();
        }

        /// <summary>
        /// Property initialisers such as this one run before the constructor body; these few take
        /// fixed values or TriggersListStyles colours rather than the theme table.
        /// </summary>
        public Brush BorderGrey { get; } = Wpf.Colors.MakeFrozenBrush(Color.FromRgb(172, 172, 172));

        public Brush Grey { get; }

        public Brush NormalText { get; } = TriggersListStyles.ItemFontColor.MakeFrozenBrush();

        public Brush AddButtonText { get; } = TriggersListStyles.WizardCreateColor.MakeFrozenBrush();

        public Brush CaptionText { get; }

        public Brush CaptionTextHover { get; }

        public Brush CaptionTextDown { get; }

        public Brush CaptionGlyphNormalColor { get; }

        public Brush CaptionGlyphHoverColor { get; }

        public Brush CaptionGlyphHoverBackgroundColor { get; }

        public Brush WindowContrastBottomColor { get; }

        public Brush NumericUpDownButtonColor { get; }

        public Brush NumericUpDownButtonHoverColor { get; }

        public Brush NumericUpDownButtonDownColor { get; }

        public Brush NumericUpDownButtonBorderColor { get; }

        public Brush NumericUpDownButtonArrowColor { get; }

        public Brush CheckBoxBorderColor { get; }

        public Brush CheckBoxCheckColor { get; }

        public Brush CheckBoxBackgroundColor { get; }

        public Brush BaseColor { get; }

        public ImageSource StateMissingFlagImageSource { get; }

        public Double FontSize { get; } = 14;

        public string OkText { get; }

        public string CancelText { get; }

        /// <summary>
        /// Copies a GDI+ image into a WPF BitmapImage by writing it to an in-memory PNG; the stream
        /// is disposed on return, so decoding must finish before then.
        /// </summary>
        private static ImageSource GetImageSourceFromImage(Drawing::Image sourceImage)
        {
            using (var memory = new MemoryStream())
            {
                // Save leaves the stream position at the end of the written data, which is why the
                // stream is rewound before the bitmap reads it.
                sourceImage.Save(memory, ImageFormat.Png);

                // BitmapImage.StreamSource must be set in a BeginInit/EndInit block
                memory.Seek(0, SeekOrigin.Begin);
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad makes EndInit read the whole stream into memory; with deferred loading
                // the image would later read from the already disposed MemoryStream.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memory;
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }
    }
}
