/*
 * Cover transition whose type code is chosen from the inherited Direction across the four edges
 * and the four corners. The default length is 1000 ms for every direction. The parameterless
 * constructor stores Right, so a new instance reports CoverRight. The other constructors pass
 * their source on to OffsetTransition.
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
    public sealed class CoverTransition : OffsetTransition<CoverTransitionModel>
    {
        /// <summary>
        /// Each of the eight compass directions has its own code; for example, DownLeft gives
        /// CoverDownLeft. Values such as None or Horizontal fall to the discard arm and throw
        /// NotImplementedException.
        /// </summary>
        public override TransitionType TransitionType => 
            Direction switch
            {
                DataModelEnums.Direction.Down => TransitionType.CoverDown,
                DataModelEnums.Direction.Left => TransitionType.CoverLeft,
                DataModelEnums.Direction.DownLeft => TransitionType.CoverDownLeft,
                DataModelEnums.Direction.UpLeft => TransitionType.CoverUpLeft,
                DataModelEnums.Direction.Right => TransitionType.CoverRight,
                DataModelEnums.Direction.DownRight => TransitionType.CoverDownRight,
                DataModelEnums.Direction.UpRight => TransitionType.CoverUpRight,
                DataModelEnums.Direction.Up => TransitionType.CoverUp,
                _ => throw new NotImplementedException()
            };

        public override SlideTransition SlideTransition => SlideTransition.Cover;

        public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1000);

        public CoverTransition() : base(DataModelEnums.Direction.Right)
        {
        }

        public CoverTransition(CoverTransitionModel model) : base(model)
        {
        }

        public CoverTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal CoverTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
