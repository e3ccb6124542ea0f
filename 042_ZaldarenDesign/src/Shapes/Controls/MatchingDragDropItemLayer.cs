/*
 * Layer for the matching item that keeps its own selection flag, paints no appearance of its own,
 * and refuses both moving and sizing.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Controls
{
    public sealed class MatchingDragDropItemLayer : ShapeLayer
    {

        #region Constructors

        public MatchingDragDropItemLayer(Layers layers, IShape shape) : base(layers, shape)
        {
        }

        #endregion

        #region Selected


        /// <summary>
        /// Written by SetSelectedCore before the base call and returned by GetSelectedCore, so the
        /// reported selection is whatever was last set here.
        /// </summary>
        private bool selected;

        protected override void SetSelectedCore(LayerSelectionEventArgs e)
        {
            selected = e.Select;
            base.SetSelectedCore(e);
        }

        protected override bool GetSelectedCore()
        {
            return selected;
        }

        #endregion

        #region Paint

        protected override void OnPaintAppearance(PaintLayerEventArgs e)
        {
        }

        #endregion

        public override bool CanMove => false;

        public override bool CanSize => false;
    
    }
}
