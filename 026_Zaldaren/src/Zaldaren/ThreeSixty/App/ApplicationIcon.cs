/*
 * Supplies the application icon and its 256-pixel variant as WPF image sources. Each resource is
 * converted on first access only, and that result is reused afterwards because each conversion
 * sits behind a Lazy.
 */
using Zaldaren.Wpf;
using System;
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zaldaren.ThreeSixty.App
{
    internal sealed class ApplicationIcon : IApplicationIcon
    {
        public ImageSource Icon => icon.Value;
        public BitmapSource Icon256 => icon256.Value;

        private readonly Lazy<ImageSource> icon = new Lazy<ImageSource>(() => Properties.Resources.ApplicationIcon.ToImageSource());
        private readonly Lazy<BitmapSource> icon256 = new Lazy<BitmapSource>(() => ((Image)Properties.Resources.Application256).ToBitmapImage());
    }
}
