/*
 * Provides the random-bars slide transition on top of the mask-transition base. The stored
 * direction chooses the entrance transition type. The slide transition kind, the 1000 ms default
 * duration and the Barn mask type are fixed. Instances come from four sources: a fresh default, an
 * existing model, an XML element or serialized data.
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
    public sealed class RandomBarsTransition : MaskTransition<RandomBarsTransitionModel>
    {
        public override TransitionType TransitionType
        {
            get
            {
                // Only LeftToRight and TopToBottom are mapped. Any other stored direction makes
                // this getter throw NotImplementedException.
                switch (Direction)
                {
                    case Direction.LeftToRight:
                        return TransitionType.EntranceRandomBarsLeftToRight;
                    case Direction.TopToBottom:
                        return TransitionType.EntranceRandomBarsTopToBottom;
                    default:
                        throw new NotImplementedException();
                }
            }
        }
        public override SlideTransition SlideTransition
        {
            get { return SlideTransition.RandomBars; }
        }
        public override TimeSpan DefaultDuration
        {
            get { return TimeSpan.FromMilliseconds(1000); }
        }
        /// <summary>
        /// New instances start at TopToBottom, one of the two directions that TransitionType can
        /// map.
        /// </summary>
        public RandomBarsTransition() : base(Direction.TopToBottom)
        {
            
        }
        public RandomBarsTransition(RandomBarsTransitionModel model) : base(model)
        {
            
        }
        /// <summary>
        /// Reads its state from XML through the base class and the supplied context.
        /// </summary>
        public RandomBarsTransition(XElement xelement, IXContext context) : base(xelement, context)
        {
        }
        internal RandomBarsTransition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
        /// <summary>
        /// The mask is Barn for both directions; only TransitionType reacts to the direction.
        /// </summary>
        public override MaskType MaskType
        {
            get { return MaskType.Barn; }
        }
    }
}
