/*
 * Checkerboard transition whose type code follows the inherited Direction, while its default
 * length stays at 2500 ms whatever the direction. The parameterless constructor stores Horizontal,
 * so a new instance reports CheckerboardHorizontal. The other constructors pass their source
 * straight to DirectionTransition.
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
    public sealed class CheckerboardTransition : DirectionTransition<CheckerboardTransitionModel>
    {
        /// <summary>
        /// Only Horizontal and Vertical have a type code; any other stored direction throws
        /// NotImplementedException when the type is read.
        /// </summary>
        public override TransitionType TransitionType => 
            Direction switch
            {
                DataModelEnums.Direction.Horizontal => TransitionType.CheckerboardHorizontal,
                DataModelEnums.Direction.Vertical => TransitionType.CheckerboardVertical,
                _ => throw new NotImplementedException()
            };

        public override SlideTransition SlideTransition => SlideTransition.Checkerboard;

        public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(2500);

        public CheckerboardTransition() : base(DataModelEnums.Direction.Horizontal)
        {
        }

        public CheckerboardTransition(CheckerboardTransitionModel model) : base(model)
        {
        }

        public CheckerboardTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal CheckerboardTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
