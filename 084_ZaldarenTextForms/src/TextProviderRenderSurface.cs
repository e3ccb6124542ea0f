/*
 * Implements IRenderSurface by writing drawing calls into an ITextRecords store instead of
 * painting pixels. Text runs become TextElement entries with shared font records, and rectangles
 * and lines become RectangleRecord and LineRecord entries. Render sets a working transform.
 * Translate and ScaleXY change it only for the length of their callback and then restore the
 * previous matrix, so nested scopes act like a transform stack. When a clip rectangle is given,
 * shapes with less than half their height inside it are dropped.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Text.Platform;
using Zaldaren.Drawing.Imaging.Text;
using Records = Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Drawing.Imaging.Text.Records;
using System.Linq;
using FontRecordKey = Zaldaren.Model.Text.FontRecordKey;
using ITextRecords = Zaldaren.Model.Text.ITextRecords;

namespace Zaldaren.Text.Forms
{
    public class TextProviderRenderSurface : IRenderSurface, IDisposable
    {
        private readonly Graphics graphics;
        private readonly ITextRecords textRecords;
        /// <summary>
        /// In transformed coordinates; an empty rectangle turns filtering off so every shape is
        /// recorded.
        /// </summary>
        private readonly RectangleF provideTextBounds;
        /// <summary>
        /// Null until Render assigns it, so the scoping and painting methods need Render to have
        /// run first.
        /// </summary>
        private Matrix worldTransform;

        public TextProviderRenderSurface(Graphics graphics, ITextRecords textRecords, RectangleF provideTextBounds)
        {
            this.graphics = graphics;
            this.textRecords = textRecords;
            this.provideTextBounds = provideTextBounds;
            // The device context stays held until Dispose releases it.
            Hdc = graphics.GetHdc();
        }

        public void Render(Matrix transform, Action action)
        {
            // Cloned so Translate and ScaleXY never alter the caller's matrix.
            worldTransform = transform.Clone();
            action();
        }

        public void Translate(SizeF offset, Action action)
        {
            Matrix previousTransform = worldTransform.Clone();
            // Matrix.Translate prepends by default, so the offset is applied in the current local
            // frame, as in nested drawing scopes.
            worldTransform.Translate(offset.Width, offset.Height);
            action();
            worldTransform.Dispose();
            worldTransform = previousTransform;
        }

        public void ScaleXY(float x, float y, Action action)
        {
            Matrix previousTransform = worldTransform.Clone();
            worldTransform.Scale(x, y);
            action();
            worldTransform.Dispose();
            worldTransform = previousTransform;
        }

        public void PaintText(Run run, Color color, SizeF offset)
        {
            RectangleF bounds = FindBounds(run, offset);
            if (Exclude(bounds))
            {
                return;
            }

            LayoutFont fontInfo = run.RenderFont;
            // Font records are keyed by face, charset, size and style; each distinct key is added
            // only once.
            FontRecordKey key = new FontRecordKey(fontInfo.ManagedFaceName, fontInfo.CharSet, fontInfo.FontSize, fontInfo.Style);
            if(!textRecords.FontRecords.ContainsKey(key))
            {
                var fontRecord = new FontRecord(fontInfo.ManagedFaceName, fontInfo.CharSet, fontInfo.FontSize, fontInfo.Style);
                textRecords.FontRecords.Add(key, fontRecord);
            }
            // Advances are converted from pixels with PlayerUnits.PixelsToPlayerUnits and y
            // offsets are negated. Without glyph indices, the glyph array fills both glyph
            // arguments.
            textRecords.TextElements.Add(new TextElement(bounds, bounds.Location, run.Glyphs.GlyphsAsArray, run.UseGlyphIndices, run.UseGlyphIndices ? run.CharPerGlyphArray : run.Glyphs.GlyphsAsArray, run.Glyphs.PublishedAdvances.Select(i => PlayerUnits.PixelsToPlayerUnits(i)).ToArray(), run.Glyphs.PublishedYOffsets.Select(i => (float)-i).ToArray(), key, color, Color.Empty, null));
        }

        public void PaintRectangle(Color color, Rectangle rectangle)
        {
            RectangleF transformed = TransformBounds(rectangle);
            if (Exclude(transformed))
            {
                return;
            }
            textRecords.RectangleRecords.Add(new RectangleRecord(color, Rectangle.Round(transformed)));
        }

        public void PaintLine(Color color, Rectangle rectangle)
        {

            RectangleF transformed = TransformBounds(rectangle);
            if (Exclude(transformed))
            {
                return;
            }
            textRecords.LineRecords.Add(new LineRecord(color, Rectangle.Round(transformed)));
        }

        public void PaintWavyLine(Color color, int width, int height)
        {
            throw new NotImplementedException("We don't show spelling/grammar correction at publish time.");
        }

        public void PaintImage(Run run, Size offset)
        {
            throw new NotImplementedException("We don't include images in text.");
        }

        public void PaintInvertRectangle(Rectangle rectangle)
        {
            throw new NotImplementedException("We don't show selection at publish time.");
        }

        public IntPtr Hdc { get; private set; }

        private bool Exclude(RectangleF bounds)
        {
            // Example: for a clip from y 0 to 100, a run mapped to y 90 to 110 overlaps 10 of its
            // 20 units and is kept. At y 95 to 115 only 5 units overlap, so it is dropped.
            return !provideTextBounds.IsEmpty && (!provideTextBounds.IntersectsWith(bounds) || !ContainsMost(bounds));
        }

        private bool ContainsMost(RectangleF bounds)
        {
            RectangleF localBounds = bounds;
            localBounds.Intersect(provideTextBounds);
            return localBounds.Height >= bounds.Height / 2;
        }

        private RectangleF TransformBounds(RectangleF bounds)
        {
            // Only the top-left and bottom-right corners are mapped; the rectangle is rebuilt from
            // those two points.
            PointF[] pointf = {bounds.Location, new PointF(bounds.Right, bounds.Bottom)};
            worldTransform.TransformPoints(pointf);
            bounds = RectangleF.FromLTRB(pointf[0].X, pointf[0].Y, pointf[1].X, pointf[1].Y);
            return bounds;
        }

        private RectangleF FindBounds(Run run, SizeF offset)
        {
            // Uses run.Width, not JustifiedWidth, as the text's extent.
            return TransformBounds(new RectangleF(offset.Width, offset.Height, run.Width, run.Height));
        }

        public void Dispose()
        {
            // The device context must be released before the Graphics is disposed.
            graphics.ReleaseHdc(Hdc);
            graphics.Dispose();
        }
    }
}
