using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design
{
    /// <summary>
    /// The catalog layer of a master or layout in the theme's catalog views: a layout has no thumbnail
    /// image of its own (its catalog thumbnail is null), so the layer draws the layout's rendered
    /// thumbnail, fitted into the cell, over the catalog's cell background.
    /// </summary>
    internal sealed class ThemeCatalogViewLayer : CatalogViewLayer
    {
        private readonly BaseLayout layout;

        public ThemeCatalogViewLayer(BaseLayout layout)
            : base(layout)
        {
            this.layout = layout;
        }

        protected override void OnPaint(PaintLayerEventArgs e)
        {
            base.OnPaint(e);

            // The same margins as the catalog keeps around item thumbnails.
            var bounds = Rectangle.Truncate(e.Bounds);
            bounds.Inflate(-3, -5);
            if (bounds.Width <= 0 || bounds.Height <= 0 || layout.IsDisposed)
            {
                return;
            }

            var thumbnail = layout.CreateThumbnail(Math.Max(bounds.Width, bounds.Height));
            try
            {
                var image = thumbnail?.Image;
                if (image == null)
                {
                    return;
                }
                var ratio = Math.Min((float)bounds.Width / image.Width, (float)bounds.Height / image.Height);
                var width = (int)(image.Width * ratio);
                var height = (int)(image.Height * ratio);
                var imageBounds = new Rectangle(bounds.Left + (bounds.Width - width) / 2, bounds.Top + (bounds.Height - height) / 2, width, height);
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                e.Graphics.DrawImage(image, imageBounds);
                using var pen = new Pen(Selected ? Color.FromArgb(98, 108, 129) : Color.FromArgb(141, 148, 157));
                e.Graphics.DrawRectangle(pen, imageBounds);
            }
            finally
            {
                (thumbnail as IDisposable)?.Dispose();
            }
        }
    }
}
