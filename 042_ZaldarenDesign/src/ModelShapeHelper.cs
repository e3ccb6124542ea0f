using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Imported;
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Enums;
using ModelArrowType = Zaldaren.Drawing.Imaging.Shapes.Model.ArrowType;
using ModelFillType = Zaldaren.Drawing.Imaging.Shapes.Model.FillType;
using ModelLineType = Zaldaren.Drawing.Imaging.Shapes.Model.LineType;
using MetafileRecord = Zaldaren.Drawing.Imaging.Shapes.Records.MetafileRecord;

namespace Zaldaren.Design
{
    /// <summary>
    /// Makes slide shapes from the shapes parsed out of a metafile picture (see
    /// <see cref="ModelShapes"/>): rectangles, lines and paths become imported vector shapes with the
    /// parsed fill and outline, embedded images pictures, and the runs of records that could not be
    /// parsed pictures of a metafile that replays them. The parsed coordinates (within the bounds the
    /// parser calculated) are mapped onto the picture's location.
    /// </summary>
    internal static class ModelShapeHelper
    {
        private const int FullAlpha = 100000;
        private const float PixelsPerInch = 96f;

        /// <summary>
        /// The shapes come in the parsed order (back to front); a model that gives no shape (an image
        /// that is not encoded, an empty path) is skipped.
        /// </summary>
        public static List<IShape> GetShapesFromModelShapes(ISlideBase slide, ModelShapes modelShapes, RectangleF location, RectangleF calculatedBounds)
        {
            var shapes = new List<IShape>();
            using (var transform = CreateTransform(location, calculatedBounds))
            {
                var scale = (float)Math.Sqrt(Math.Abs(transform.Elements[0] * transform.Elements[3]));
                foreach (var model in modelShapes.BasicShapes.Values)
                {
                    var shape = model switch
                    {
                        RectangleShapeModel rectangle => CreateRectangle(slide, rectangle, transform, scale),
                        LineShapeModel line => CreateVector(slide, line, line.Path, transform, scale),
                        PathShapeModel path => CreateVector(slide, path, path.Path, transform, scale),
                        ImageShapeModel image => CreateImage(slide, image, transform),
                        MetafileImageModel metafile => CreateMetafilePicture(slide, metafile),
                        _ => null
                    };

                    if (shape != null)
                    {
                        shapes.Add(shape);
                    }
                }
            }

            return shapes;
        }

        /// <summary>
        /// Maps the calculated bounds onto the location; empty bounds only move the shapes.
        /// </summary>
        private static Matrix CreateTransform(RectangleF location, RectangleF calculatedBounds)
        {
            var matrix = new Matrix();
            matrix.Translate(location.Left, location.Top);
            if (calculatedBounds.Width > 0 && calculatedBounds.Height > 0)
            {
                matrix.Scale(location.Width / calculatedBounds.Width, location.Height / calculatedBounds.Height);
            }

            matrix.Translate(-calculatedBounds.Left, -calculatedBounds.Top);
            return matrix;
        }

        private static RectangleF TransformRectangle(RectangleF rectangle, Matrix transform)
        {
            var corners = new[] { rectangle.Location, new PointF(rectangle.Right, rectangle.Bottom) };
            transform.TransformPoints(corners);
            return RectangleF.FromLTRB(Math.Min(corners[0].X, corners[1].X), Math.Min(corners[0].Y, corners[1].Y),
                Math.Max(corners[0].X, corners[1].X), Math.Max(corners[0].Y, corners[1].Y));
        }

        /// <summary>
        /// The rectangle keeps its own (unrotated) bounds and turns by the parsed rotation.
        /// </summary>
        private static IShape CreateRectangle(ISlideBase slide, RectangleShapeModel model, Matrix transform, float scale)
        {
            var bounds = TransformRectangle(model.Location, transform);
            var path = new GraphicsPath();
            path.AddRectangle(bounds);
            return ShapeFactory.Create<ImportedVectorShape>(slide, shape =>
            {
                shape.ImportedPath = path;
                shape.Location = bounds;
                shape.Rotation = model.Rotation;
                ApplyAppearance(shape.Appearance, model, scale);
            });
        }

        private static IShape CreateVector(ISlideBase slide, ShapeBase model, GraphicsPath modelPath, Matrix transform, float scale)
        {
            if (modelPath == null || modelPath.PointCount < 2)
            {
                return null;
            }

            var path = (GraphicsPath)modelPath.Clone();
            path.Transform(transform);
            var bounds = path.GetBounds();
            return ShapeFactory.Create<ImportedVectorShape>(slide, shape =>
            {
                shape.ImportedPath = path;
                shape.Location = bounds;
                ApplyAppearance(shape.Appearance, model, scale);
            });
        }

        private static IShape CreateImage(ISlideBase slide, ImageShapeModel model, Matrix transform)
        {
            if (model.Image?.Data == null || !model.Image.IsEncoded)
            {
                return null;
            }

            var bounds = TransformRectangle(model.Metrics.Location, transform);
            // The picture copies the image into its asset, so the decoded image goes afterwards.
            using (var stream = new MemoryStream(model.Image.Data))
            using (var image = model.Image.IsMetafile ? new Metafile(stream) : Image.FromStream(stream))
            {
                return ShapeFactory.CreateShape<IPictureShape>(picture =>
                {
                    picture.Initialize(slide, image);
                    picture.Location = bounds;
                    picture.Rotation = model.Metrics.Rotation;
                });
            }
        }

        /// <summary>
        /// The records are replayed, in order, into a new metafile the size of the source picture,
        /// which the picture then covers exactly.
        /// </summary>
        private static IShape CreateMetafilePicture(ISlideBase slide, MetafileImageModel model)
        {
            if (model.Records == null || model.Records.Count == 0 || model.SourceBounds.Width <= 0 || model.SourceBounds.Height <= 0)
            {
                return null;
            }

            using (var metafile = ReplayRecords(model.Records, model.SourceBounds.Size))
            {
                return ShapeFactory.CreateShape<IPictureShape>(picture =>
                {
                    picture.Initialize(slide, metafile);
                    picture.Location = model.SourceBounds;
                });
            }
        }

        /// <summary>
        /// Metafile.PlayRecord plays a record onto the graphics that enumerates that metafile: so an
        /// empty metafile is enumerated onto the new one, and its first record plays the given records
        /// there. Their own header and end records are left out, the new metafile has its own.
        /// </summary>
        private static Metafile ReplayRecords(IEnumerable<MetafileRecord> records, SizeF size)
        {
            Metafile metafile;
            Metafile player;
            using (var reference = new Bitmap(1, 1))
            using (var referenceGraphics = Graphics.FromImage(reference))
            {
                var hdc = referenceGraphics.GetHdc();
                try
                {
                    metafile = new Metafile(hdc, new RectangleF(PointF.Empty, size), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                    player = new Metafile(hdc, new RectangleF(0, 0, 1, 1), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                }
                finally
                {
                    referenceGraphics.ReleaseHdc(hdc);
                }
            }

            using (player)
            {
                using (var playerGraphics = Graphics.FromImage(player))
                {
                    playerGraphics.Flush();
                }

                using (var graphics = Graphics.FromImage(metafile))
                {
                    var played = false;
                    graphics.EnumerateMetafile(player, PointF.Empty, (recordType, flags, dataSize, data, callbackData) =>
                    {
                        if (!played)
                        {
                            played = true;
                            foreach (var record in records.Where(record => !IsFrameRecord(record.RecordType)))
                            {
                                player.PlayRecord(record.RecordType, record.Flags, record.Data?.Length ?? 0, record.Data);
                            }
                        }

                        return true;
                    });
                }
            }

            return metafile;
        }

        private static bool IsFrameRecord(EmfPlusRecordType recordType) =>
            recordType is EmfPlusRecordType.EmfHeader or EmfPlusRecordType.EmfEof or EmfPlusRecordType.Header or EmfPlusRecordType.EndOfFile;

        private static void ApplyAppearance(IAppearance appearance, ShapeBase model, float scale)
        {
            ApplyFill(appearance, model.Fill);

            var border = model.Border;
            if (border == null || border.Type == ModelLineType.None || border.Fill == null || border.Fill.IsTransparent)
            {
                appearance.LineType = Enums.LineType.None;
                return;
            }

            appearance.LineType = Enums.LineType.Solid;
            appearance.SolidLine.Color = ToThemeColor(border.Fill.Type == ModelFillType.Gradient && border.Fill.GradientColors?.Length > 0
                ? border.Fill.GradientColors[0]
                : border.Fill.SolidColor);
            appearance.LineStyle.LineWidth = (border.WidthUnitIsInches ? border.Width * PixelsPerInch : border.Width) * scale;
            appearance.LineStyle.LineDashType = MapByName(border.DashType, Enums.DashType.Solid);
            appearance.LineStyle.LineJoinType = MapByName(border.JoinType, Enums.JoinType.Default);
            appearance.LineStyle.LineCapType = MapByName(border.CapType, Enums.CapType.Default);
            appearance.LineStyle.ArrowBeginType = MapArrow(border.BeginArrowType);
            appearance.LineStyle.ArrowEndType = MapArrow(border.EndArrowType);
            appearance.LineStyle.ArrowBeginSize = MapByName(border.BeginArrowSize, Enums.ArrowSize.Default);
            appearance.LineStyle.ArrowEndSize = MapByName(border.EndArrowSize, Enums.ArrowSize.Default);
        }

        private static void ApplyFill(IAppearance appearance, FillModel fill)
        {
            if (fill == null || fill.IsTransparent)
            {
                appearance.FillType = Enums.FillType.None;
            }
            else if (fill.Type == ModelFillType.Gradient && fill.GradientColors?.Length > 1)
            {
                appearance.FillType = Enums.FillType.Gradient;
                var gradient = appearance.GradientFill;
                gradient.Type = GradientType.Linear;
                gradient.Stops.Add(0, ToThemeColor(fill.GradientColors[0]));
                gradient.Stops.Add(FullAlpha, ToThemeColor(fill.GradientColors[fill.GradientColors.Length - 1]));
            }
            else
            {
                appearance.FillType = Enums.FillType.Solid;
                appearance.SolidFill.Color = ToThemeColor(fill.SolidColor);
            }
        }

        private static ThemeColor ToThemeColor(Color color) =>
            ThemeColor.FromColor(Color.FromArgb(color.R, color.G, color.B), color.A * FullAlpha / 255);

        /// <summary>
        /// The parsed line settings share their names with the shapes' own; one that has no match
        /// takes the fallback.
        /// </summary>
        private static TTarget MapByName<TSource, TTarget>(TSource value, TTarget fallback)
            where TSource : struct, Enum where TTarget : struct, Enum =>
            Enum.TryParse(value.ToString(), out TTarget target) ? target : fallback;

        private static Enums.ArrowType MapArrow(ModelArrowType arrowType) => arrowType switch
        {
            ModelArrowType.NoArrow => Enums.ArrowType.None,
            ModelArrowType.StelthArrow => Enums.ArrowType.StealthArrow,
            _ => MapByName(arrowType, Enums.ArrowType.None)
        };
    }
}
