using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reactive.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.ThreeSixty.Model;
using Autofac;
using System.Windows.Forms;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Provides a windows presentation visual for a <see cref="IThreeSixtyDegreeImageShape"/>
    /// </summary>
    public sealed class ThreeSixtyDegreeImageLayer : PictureLayer
    {
        #region Private Fields

        private const int OverlayButtonWidth = 120;

        private const int OverlayButtonHeight = 30;

        private static readonly Lazy<ThreeSixtyDegreeMediaPlaceholderAssetService> PlaceholderAssetService = new Lazy<ThreeSixtyDegreeMediaPlaceholderAssetService>(() => new ThreeSixtyDegreeMediaPlaceholderAssetService());
        private static readonly Brush StaleOverlayBrush = new SolidBrush(Color.FromArgb(200, Color.Gray));
        private static readonly Brush OverlayButtonBrush = new SolidBrush(Color.FromArgb(255, 49, 50, 49));
        private static readonly Brush OverlayButtonHoverBrush = new SolidBrush(Color.FromArgb(64, Color.White));

        private static readonly IDictionary<string, int> LocalizedTextWidthOverrides = new Dictionary<string, int>
        {
            { SupportedCultures.FrenchFrance.Name, 140 },
            { SupportedCultures.GermanGermany.Name, 135 }
        };

        #endregion

        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeSixtyDegreeImageLayer"/> class.
        /// </summary>
        /// <param name="layers">The <see cref="Layers"/> collection that owns the layer.</param>
        /// <param name="shape">The associated <see cref="IShape"/>.</param>
        public ThreeSixtyDegreeImageLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {

        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets a <see cref="Handles"/> value that determines how size handles
        /// are drawn for the current <see cref="Layer"/>.
        /// </summary>
        /// <remarks>
        /// Allows the default handles to be overridden. To determine the default handles,
        /// examine the value returned by the <see cref="BaseShape.DefaultResizeHandles"/> property.
        /// </remarks>
        protected override Handles DefaultSizeHandles => (Handles)(0x7FE);

        /// <summary>
        /// Gets the associated <see cref="IThreeSixtyDegreeImageShape"/> instance.
        /// </summary>
        /// <value>
        /// An <see cref="IThreeSixtyDegreeImageShape"/> representing the associated shape instance.
        /// </value>
        private IThreeSixtyDegreeImageShape Image => Shape as IThreeSixtyDegreeImageShape;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Only one button is offered: Remove when the shape, its asset or the asset's missing flag
        /// is null or the asset is missing, otherwise Edit.
        /// </summary>
        protected override IEnumerable<ShapeButton> ShapeButtons =>
            new[] { (Shape?.Asset?.IsMissing != false) ? ShapeButton.Remove : ShapeButton.Edit };

        protected override RectangleF GetScaledButtonBounds(ShapeButton button, RectangleF clipRect, Matrix transformToClipRect, float scale = 1)
        {
            // override for generating tweaked button
            if (button == ShapeButton.Edit)
            {
                var bounds = GetDrawBounds();

                // Cultures whose edit label does not fit the default width get a wider button; any
                // other culture falls back to OverlayButtonWidth.
                var overrideTextWidth = LocalizedTextWidthOverrides.ContainsKey(CultureInfo.CurrentUICulture.Name)
                    ? LocalizedTextWidthOverrides[CultureInfo.CurrentUICulture.Name]
                    : OverlayButtonWidth;

                // Center button in the middle of the image. SBY-911
                return new RectangleF(
                    bounds.Left + bounds.Width / 2 - (overrideTextWidth / 2f) / scale,
                    bounds.Top + bounds.Height / 2 - (OverlayButtonHeight / 2f) / scale,
                    overrideTextWidth / scale,
                    OverlayButtonHeight / scale);
            }
            return base.GetScaledButtonBounds(button, clipRect, transformToClipRect, scale);
        }

        protected override void OnPaintButton(PaintLayerEventArgs e, RectangleF bounds, ShapeButton button, float scale)
        {
            // custom paint for the edit button to match the overlay button. 
            if (button == ShapeButton.Edit)
                PaintOverlayIconButton(e.Graphics, bounds, HoverButton == button && !Locked, scale);
            else
                base.OnPaintButton(e, bounds, button, scale);
        }

        protected override string GetButtonTooltip(ShapeButton shapeButton)
        {
            // display a custom tool tip
            if (shapeButton == ShapeButton.Edit)
            {
                // A locked shape shows no tooltip for the edit button, matching the hover
                // highlight being suppressed when locked.
                if (Locked)
                    return string.Empty;
                 return Zaldaren.Design.Properties.Resources.EditThreeSixtyDegreeImageTooltip;
            }
            else
                return base.GetButtonTooltip(shapeButton);
        }

        #endregion


        #region Private Methods

        private void PaintOverlayIconButton(Graphics g, RectangleF bounds, bool hover, float scale)
        {
            // don't paint gigantic buttons... glitchy with extreme zoom.

            var drawBounds = GetDrawBounds();

            // At extreme zoom the scaled button can outgrow the image itself, so painting is
            // skipped rather than drawing an oversized pill.
            if (bounds.Width > drawBounds.Width || bounds.Height > drawBounds.Height)
                return;

            var rounded = Rectangle.Round(bounds);
            // Smoothing mode is changed below, so the graphics state is saved and restored in
            // finally to leave later painting unaffected.
            var state = g.Save();
            try
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var path = new GraphicsPath())
                {
                    // Two half-circle arcs of diameter equal to the height, joined by closing the
                    // figure, give a pill shape; this assumes the button is at least as wide as it
                    // is tall.
                    path.AddArc(rounded.Left, rounded.Top, rounded.Height, rounded.Height, 90, 180);
                    path.AddArc(rounded.Right - rounded.Height, rounded.Top, rounded.Height, rounded.Height, 270, 180);
                    path.CloseAllFigures();

                    g.FillPath(OverlayButtonBrush, path);

                    // The hover brush is translucent white drawn over the dark fill, lightening it
                    // rather than replacing it.
                    if (hover)
                        g.FillPath(OverlayButtonHoverBrush, path);
                }

                gdi32.DrawText(g, Zaldaren.Design.Properties.Resources.EditThreeSixtyDegreeImageCommandText.ToUpper(), MetroTheme.DefaultFont, rounded, Color.White, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine);
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>
        /// Paint the layers that belong on the slide layer.
        /// </summary>
        /// <param name="e">Paint event data.</param>
        protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
        {
            // The base image is painted first so the stale overlay is drawn on top of it.
            base.OnPaintShapeLayer(e);

            if (Image == null)
                return;

            // bail out for preview mode
            if ((e.PaintState & PaintState.Preview) != 0)
                return;

            if (Image.IsPlaceholderAssetStale)
                e.Graphics.FillRectangle(StaleOverlayBrush, e.Bounds);

            // The service is shared by all layers and created on first use; the shape decides when
            // an update should be queued.
            if (Image.ShouldQueuePlaceholderAssetUpdate)
                PlaceholderAssetService.Value.QueuePlaceholderAssetUpdate(Image);
        }

        #endregion

    }
}
