/*
 * Provides the zoom slide transition on the direction-transition base rather than a mask base.
 * Direction In or Out picks the entrance transition type, while the slide transition kind and the
 * 900 ms default duration are fixed. It also presents itself as a zoom animation that never fades.
 */
using System;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Transitions
{
    [Serializable]
    public sealed class ZoomTransition : DirectionTransition<ZoomTransitionModel>, IZoomAnimation
    {
        public override SlideTransition SlideTransition
        {
            get { return SlideTransition.Zoom; }
        }
        public override TransitionType TransitionType
        {
            get
            {
                // Only In and Out are mapped; any other direction throws NotImplementedException.
                switch (Direction)
                {
                    case Direction.In:
                        return TransitionType.EntranceZoomIn;
                    case Direction.Out:
                        return TransitionType.EntranceZoomOut;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        public override TimeSpan DefaultDuration
        {
            get { return TimeSpan.FromMilliseconds(900); }
        }
        /// <summary>
        /// In is the starting direction and maps to EntranceZoomIn.
        /// </summary>
        public ZoomTransition() : base(Direction.In)
        {
        }
        public ZoomTransition(ZoomTransitionModel model) : base(model)
        {
        }
        public ZoomTransition(XElement xelement, IXContext context) : base(xelement, context)
        {
        }
        internal ZoomTransition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// Explicit implementation, visible only through IZoomAnimation, and always false, so this
        /// transition zooms without fading.
        /// </summary>
        bool IZoomAnimation.Fade => false;
    }
}
