using System;
using System.Drawing;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing.Imaging;

using Zaldaren.Player;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Provides event data for painting the vector data of a shape.
    /// </summary>
    public sealed class VectorDataArgs : EventArgs
    {

        /// <summary>
        /// Identity members are fixed at construction, while the drawing members below stay
        /// settable so handlers can adjust how the shape is painted.
        /// </summary>
        public IPlayerService Service { get; }

        public IShapeStateInfo ShapeState { get; }

        public ShapeStateAdornment Adornment { get; }

        public string Text { get; }
        public string LinkId { get; }


        public ITextHyperlink HyperLink { get; }

        public bwStageObject StageObject { get; }

        /// <summary>
        /// The Paint State of the shape
        /// </summary>
        public PaintState PaintState { get; set; }

        /// <summary>
        /// Check if the paint state contains a particular state value
        /// </summary>
        public bool Contains(PaintState state)
        {
            // True only when every flag in state is set, not when any one of them is.
            return (PaintState & state) == state;
        }

        public bwVectorData VectorData { get; set; }

        public RectangleF Bounds { get; set; }

        public MetafileState MetafileState { get; set; }

        public IAppearance Appearance { get; set; }

        public AppearanceDrawState DrawState { get; set; }

        public bool BackgroundOnly { get; set; }

        /// <summary>
        /// Allows other classes to store arbitrary data in the vector data
        /// </summary>
        public object UserData { get; set; }

        public bwSlide Slide { get; }

        /// <summary>
        /// Initialize a vector data argument
        /// </summary>
        public VectorDataArgs(IPlayerService service, IShapeStateInfo shapeState, ShapeStateAdornment adornment, string text,
                              string linkId, ITextHyperlink link, bwStageObject stageObj, bwSlide slide, PaintState paintState)
        {
            Service = service;
            ShapeState = shapeState;
            Adornment = adornment;
            Text = text;
            LinkId = linkId;
            HyperLink = link;
            StageObject = stageObj;
            PaintState = paintState;
            // Everything is drawn by default; callers narrow DrawState or set BackgroundOnly to
            // paint less.
            DrawState = AppearanceDrawState.All;
            BackgroundOnly = false;
            Slide = slide;
        }
    }
}
