/*
 * Supplies the update progress image at four DPI levels, 96, 120, 144 and 192. Each image is
 * loaded from resources, converted with ToBitmapImage, and the whole map is handed to the
 * MultiDpiImageSelector base.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class UpdateAppProgressImage : MultiDpiImageSelector, IUpdateAppProgressImage
    {
        public UpdateAppProgressImage()
            : base(new Dictionary<Dpi, BitmapSource>
            {
                [Dpi.NinetySix] = Properties.Resources.Update96Dpi.ToBitmapImage(),
                [Dpi.OneHundredTwenty] = Properties.Resources.Update120Dpi.ToBitmapImage(),
                [Dpi.OneHundredFortyFour] = Properties.Resources.Update144Dpi.ToBitmapImage(),
                [Dpi.OneHundredNinetyTwo] = Properties.Resources.Update192Dpi.ToBitmapImage()
            }) { }
    }
}
