/*
 * Provides the split slide transition on the mask-transition base. Four in/out directions map to
 * entrance transition types, while the slide transition kind, the 1500 ms default duration and the
 * RadialWipe_Double mask type are fixed. New instances start at HorizontalOut, and the other
 * constructors load state from a model, XML or serialized data.
 */
using System;
using System.Runtime.Serialization;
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
    public sealed class SplitTransition : MaskTransition<SplitTransitionModel>
    {
        public override SlideTransition SlideTransition
        {
            get { return SlideTransition.Split; }
        }
        public override TransitionType TransitionType
        {
            get
            {
                // The orientation is crossed in this mapping. For example, Direction.VerticalIn
                // gives EntranceSplitHorizontalIn and Direction.HorizontalOut gives
                // EntranceSplitVerticalOut. Any direction other than these four throws
                // NotImplementedException.
                switch (Direction)
                {
                    case Direction.VerticalIn:
                        return TransitionType.EntranceSplitHorizontalIn;
                    case Direction.VerticalOut:
                        return TransitionType.EntranceSplitHorizontalOut;
                    case Direction.HorizontalIn:
                        return TransitionType.EntranceSplitVerticalIn;
                    case Direction.HorizontalOut:
                        return TransitionType.EntranceSplitVerticalOut;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        public override TimeSpan DefaultDuration
        {
            get { return TimeSpan.FromMilliseconds(1500); }
        }
        /// <summary>
        /// The HorizontalOut default maps to EntranceSplitVerticalOut through the switch above.
        /// </summary>
        public SplitTransition() : base(Direction.HorizontalOut)
        {
            
        }
        public SplitTransition(SplitTransitionModel model) : base(model)
        {
            
        }
        public SplitTransition(XElement xelement, IXContext context) : base(xelement, context)
        {
        }
        internal SplitTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// The mask stays the same for every direction; only TransitionType depends on the
        /// direction.
        /// </summary>
        public override MaskType MaskType
        {
            get { return MaskType.RadialWipe_Double; }
        }
    }
}
