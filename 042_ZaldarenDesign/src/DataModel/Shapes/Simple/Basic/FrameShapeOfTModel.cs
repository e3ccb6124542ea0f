/*
 * Provides the generic frame base used by FrameShape, over any FrameShapeModel with a
 * parameterless constructor. Initialization names the model and sets its foreground to theme
 * Color1, and default appearances get the same colour with a Fixed scheme. EmfVectored returns
 * false for every state, and margins are computed by the base and then handed to the renderer.
 * Group, icon, name, layer and renderer kind are fixed for all subclasses unless they override
 * them.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    /// <summary>
    /// Frame shape
    /// </summary>
    [Serializable]
    public abstract class FrameShape<TModel> : DrawingShape<TModel>
        where TModel : FrameShapeModel, new()
    {
        protected FrameShape(TModel model)
            : base(model)
        {
        }

        protected FrameShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The base runs first, then the name and live foreground are written so they end up as the
        /// final values.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
            Appearance.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
        }

        /// <summary>
        /// Returns false whatever the shape state.
        /// </summary>
        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            return false;
        }

        /// <summary>
        /// The base margins for the bounds are computed first and passed to the renderer, whose
        /// result is returned.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds)
        {
            return Renderer.GetMargins(bounds, base.GetMargins(bounds));
        }

        /// <summary>
        /// Base defaults first, then foreground Color1 and the Fixed scheme overwrite them on the
        /// given appearance.
        /// </summary>
        protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
            base.UpdateDefaultShapeAppearance(key, a);

            a.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
            a.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.Fixed;
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_frame;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheFrames;

        protected override string DefaultTypeName => Properties.Resources.Frame;

        protected override Type LayerType => typeof(FrameShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Frame;
    }
}
