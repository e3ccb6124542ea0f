/*
 * Clock transition that is a direction transition and also reports wheel settings. Its type code,
 * slide transition and 1000 ms default do not depend on direction, and its constructors forward to
 * DirectionTransition.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;
using DataModelEnums = Zaldaren.DataModel.Enums;

namespace Zaldaren.Design.DataModel.Transitions
{
    [Serializable]
    public sealed class ClockTransition : DirectionTransition<ClockTransitionModel>,
        IWheelAnimation
    {
        public override TransitionType TransitionType => TransitionType.Clock;

        public override SlideTransition SlideTransition => SlideTransition.Clock;

        public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

        public ClockTransition() : base(DataModelEnums.Direction.Clockwise)
        {
        }

        public ClockTransition(ClockTransitionModel model) : base(model)
        {
        }

        public ClockTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal ClockTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Only the getter is overridden, so reads always return Clockwise whatever the model
        /// holds, while assignments still go to the inherited setter.
        /// </summary>
        public override DataModelEnums.Direction Direction => DataModelEnums.Direction.Clockwise;

        /// <summary>
        /// Always reported as a single spoke.
        /// </summary>
        public int SpokeCount => 1;
    }
}
