/*
 * Push transition whose type code follows the inherited Direction across the four edges only. The
 * default length is 1000 ms. The parameterless constructor stores Down, so a new instance reports
 * PushDown; the other constructors forward to OffsetTransition.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;
using DataModelEnums = Zaldaren.DataModel.Enums;

namespace Zaldaren.Design.DataModel.Transitions
{
    [Serializable]
    public sealed class PushTransition : OffsetTransition<PushTransitionModel>
    {
        /// <summary>
        /// Unlike CoverTransition, diagonal directions such as DownLeft have no push code and throw
        /// NotImplementedException, as do None and any other value.
        /// </summary>
        public override TransitionType TransitionType => 
            Direction switch
            {
                DataModelEnums.Direction.Down => TransitionType.PushDown,
                DataModelEnums.Direction.Left => TransitionType.PushLeft,
                DataModelEnums.Direction.Right => TransitionType.PushRight,
                DataModelEnums.Direction.Up => TransitionType.PushUp,
                _ => throw new NotImplementedException()
            };

        public override SlideTransition SlideTransition => SlideTransition.Push;

        public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

        public PushTransition() : base(DataModelEnums.Direction.Down)
        {
        }

        public PushTransition(PushTransitionModel model) : base(model)
        {
        }

        public PushTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal PushTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
