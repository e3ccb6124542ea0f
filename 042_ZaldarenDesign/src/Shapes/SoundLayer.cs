using System.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// The stage visual of a <see cref="Sound"/>: the sound's icon, centred in its bounds at its own
    /// size. Kinds of sound show other icons by overriding <see cref="GetSharedImage"/>.
    /// </summary>
    public class SoundLayer : ShapeLayer
    {
        public SoundLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }

        /// <summary>
        /// The icon drawn on the stage; by default the icon the sound has on the timeline.
        /// </summary>
        protected virtual Image GetSharedImage() => Shape?.TimeLayerImage;

        protected override void OnPaintContent(PaintLayerEventArgs e)
        {
            var image = GetSharedImage();
            if (image is null)
            {
                return;
            }

            var bounds = GetDrawBounds();
            e.Graphics.DrawImage(image,
                bounds.X + (bounds.Width - image.Width) / 2f,
                bounds.Y + (bounds.Height - image.Height) / 2f,
                image.Width, image.Height);
        }
    }
}
