/*
 * Two-corner rectangle models. The "dblCorner" base holds LeftCorner ("l") and RightCorner ("r"),
 * both 0.16666667 by default, and several rounded and snipped variants derive from it, most of
 * them zeroing one corner in their constructors.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles
{
    [Schema(@"dblCorner")]
    public class DoubleCornerRectangleShapeRendererModel : DrawingShapeRendererModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<DoubleCornerRectangleShapeRendererModel>(deep); 
        }

        /// <summary>
        /// Public, so code outside the class can read the starting corner values.
        /// </summary>
        public static class Defaults
        {
            public const float LeftCorner = 0.16666667f;

            public const float RightCorner = 0.16666667f;
        }

        [Schema(@"l")]
        public SingleValue LeftCorner
        {
            get;
            set;
        } = (SingleValue)Defaults.LeftCorner;

        [Schema(@"r")]
        public SingleValue RightCorner
        {
            get;
            set;
        } = (SingleValue)Defaults.RightCorner;
    }

    /// <summary>
    /// "roundDiagCorner" variant whose constructor runs after the base initializers and sets
    /// RightCorner to 0. LeftCorner stays at 0.16666667.
    /// </summary>
    [Schema(@"roundDiagCorner")]
    public sealed class RoundDiagonalCornerShapeRendererModel : DoubleCornerRectangleShapeRendererModel
    {
        public RoundDiagonalCornerShapeRendererModel()
        {
            this.RightCorner = (SingleValue)0f;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<RoundDiagonalCornerShapeRendererModel>(deep);
        }
    }
}
