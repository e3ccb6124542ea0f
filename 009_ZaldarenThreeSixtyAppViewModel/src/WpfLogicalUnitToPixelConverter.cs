/*
 * Converts WPF logical-unit vectors to device pixels with the visual's device transform, read
 * once.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    using System.Windows;
    using System.Windows.Media;

    public sealed class WpfLogicalUnitToPixelConverter : IWpfLogicalUnitToPixelConverter
    {
        private Matrix matrix;

        public WpfLogicalUnitToPixelConverter(Visual visual)
        {
            // The visual must already be inside a presentation source.
            matrix = PresentationSource.FromVisual(visual).CompositionTarget.TransformToDevice;
        }

        public Vector Convert(Vector toConvert) => matrix.Transform(toConvert);
    }
}
