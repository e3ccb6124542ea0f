/*
 * Newsflash transition. The parameterless constructor stores CounterClockwise, yet the type code,
 * slide transition and 1000 ms default are the same for every direction. Unlike Blinds or Push, no
 * direction value can make these getters throw. The other constructors pass their source straight
 * to DirectionTransition.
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
    public sealed class NewsflashTransition :
        DirectionTransition<NewsflashTransitionModel>
    {
        public override TransitionType TransitionType => TransitionType.Newsflash;

        public override SlideTransition SlideTransition => SlideTransition.Newsflash;

        public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

        public NewsflashTransition() : base(DataModelEnums.Direction.CounterClockwise)
        {
        }

        public NewsflashTransition(NewsflashTransitionModel model) : base(model)
        {
        }

        public NewsflashTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal NewsflashTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
