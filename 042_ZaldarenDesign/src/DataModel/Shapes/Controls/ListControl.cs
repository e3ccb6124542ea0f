/*
 * Gives list-style controls their shared defaults: a button-sized default size, left and middle
 * text alignment, and a ListControlLayer as their layer type, while both constructors pass
 * straight to Control<TModel>.
 */
using System;
using DrawingColor = System.Drawing.Color;
using System.Runtime.Serialization;
using System.Drawing;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    /// <summary>
    /// TModel must derive from ListControlShapeModel and have a public parameterless constructor.
    /// </summary>
    [Serializable]
    public abstract class ListControl<TModel> : Control<TModel> where TModel : Zaldaren.DataModel.Design.Shapes.Controls.ListControlShapeModel, new()
    {
        protected ListControl(TModel model) : base(model)
        { }
        /// <summary>
        /// Used when a serialized list control is read back.
        /// </summary>
        protected ListControl(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override System.Drawing.Size DefaultSize
        {
            get
            {
                // The default size reuses the button dimensions from ShapeDefaults.
                return new System.Drawing.Size(ShapeDefaults.ButtonWidth, ShapeDefaults.ButtonHeight);
            }
        }

        public override Zaldaren.DataModel.Enums.HorizontalAlign DefaultHorizontalAlign
        {
            get
            {
                return Zaldaren.DataModel.Enums.HorizontalAlign.Left;
            }
        }

        public override Zaldaren.DataModel.Enums.VerticalAlign DefaultVerticalAlign
        {
            get
            {
                return Zaldaren.DataModel.Enums.VerticalAlign.Middle;
            }
        }

        protected override System.Type LayerType
        {
            // Returned as a Type, not an instance.
            get { return typeof(Zaldaren.Design.Shapes.Controls.ListControlLayer); }
        }
    }
}
