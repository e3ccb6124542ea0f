/*
 * Provides the uncover slide transition on the offset-transition base. Eight edge and corner
 * directions map to entrance transition types, while the slide transition kind and the 1000 ms
 * default duration are fixed. New instances start at Top, and the other constructors load state
 * from a model, XML or serialized data.
 */
using System;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Transitions
{
    [Serializable]
    public sealed class UncoverTransition : OffsetTransition<UncoverTransitionModel>
    {
        public override TransitionType TransitionType
        {
            get
            {
                // Only the four edges and the four corners are mapped. Any other direction, such
                // as In or Out, throws NotImplementedException. For example, BottomLeft gives
                // EntranceUncoverBottomLeft.
                switch (Direction)
                {
                    case Direction.Bottom:
                        return TransitionType.EntranceUncoverBottom;
                    case Direction.BottomLeft:
                        return TransitionType.EntranceUncoverBottomLeft;
                    case Direction.BottomRight:
                        return TransitionType.EntranceUncoverBottomRight;
                    case Direction.Left:
                        return TransitionType.EntranceUncoverLeft;
                    case Direction.Right:
                        return TransitionType.EntranceUncoverRight;
                    case Direction.Top:
                        return TransitionType.EntranceUncoverTop;
                    case Direction.TopLeft:
                        return TransitionType.EntranceUncoverTopLeft;
                    case Direction.TopRight:
                        return TransitionType.EntranceUncoverTopRight;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        public override SlideTransition SlideTransition
        {
            get { return SlideTransition.Uncover; }
        }
        /// <summary>
        /// The same default is used for every direction.
        /// </summary>
        public override TimeSpan DefaultDuration
        {
            get { return TimeSpan.FromMilliseconds(1000); }
        }
        /// <summary>
        /// Top maps to EntranceUncoverTop through the switch above.
        /// </summary>
        public UncoverTransition() : base(Direction.Top)
        {
            
        }
        /// <summary>
        /// The direction comes from the wrapped model, so it must be one of the eight mapped values
        /// for TransitionType to succeed.
        /// </summary>
        public UncoverTransition(UncoverTransitionModel model) : base(model)
        {
            
        }
        public UncoverTransition(XElement xelement, IXContext context) : base(xelement, context)
        {
        }
        /// <summary>
        /// Internal deserialization constructor that hands the stored data to the base class.
        /// </summary>
        internal UncoverTransition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
