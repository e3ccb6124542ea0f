/*
 * Maps a shape-like element's preset geometry to a storyline shape type and that type's renderer
 * type, and builds a renderer for a given shape on request. Missing geometry and rectangles yield
 * no renderer.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Shapes;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    internal sealed class PictureShapeMeta
    {
        private PresetGeometry? PresetGeometry { get; }
        public Type? StorylineShapeType { get; }

        /// <summary>
        /// Evaluated on every access, and each evaluation creates and disposes a temporary shape.
        /// </summary>
        public Type? RendererType => StorylineShapeRendererFromStorylineShapeType(this.StorylineShapeType);

        public IShapeRenderer? ShapeRenderer(Zaldaren.Design.IShape rendererShape)
        {
            if (this.RendererType == null)
            {
                return null;
            }

            // The target shape is always the first constructor argument, followed by any
            // parameters derived from the preset, so the renderer type must accept that order.
            var args = new List<object?> { rendererShape };

            DocumentFormat.OpenXml.Drawing.ShapeTypeValues? presetShape = this.PresetGeometry?.Preset.Nullable();
            if (presetShape != null)
            {
                args.AddRange(ShapeImporter.ShapeParamsFromShapeType(presetShape));
            }
            return ShapeRendererCreator.Create(this.RendererType, args.ToArray());
        }

        public PictureShapeMeta(Shapelike shapelike)
        {
            this.PresetGeometry = shapelike.PresetGeometry;
            if (this.PresetGeometry != null)
            {
                // Geometry that is present but has no preset attribute throws, instead of leaving
                // the type null.
                ShapeTypeValues? presetShapeType = this.PresetGeometry.Preset.Nullable() ?? throw new Exception("Cannot get shape type");
                var (storylineShapeType, _) = ShapeImporter.StorylineShapeTypeFromPresetShapeType(presetShapeType);
                this.StorylineShapeType = storylineShapeType;
            }
        }

        private static Type? StorylineShapeRendererFromStorylineShapeType(Type? storylineShapeType)
        {
            // Rectangles are treated like absent geometry and get no renderer.
            if (storylineShapeType == null || storylineShapeType == typeof(Zaldaren.Design.Shapes.Simple.Rectangles.RectangleShape))
            {
                return null;
            }

            using Zaldaren.Design.IShape shape = Zaldaren.Design.ShapeFactory.Create(storylineShapeType);
            // The shape exists only so its renderer type can be read; it is disposed when the
            // method returns.
            return shape.RendererType;
        }
    }
}
