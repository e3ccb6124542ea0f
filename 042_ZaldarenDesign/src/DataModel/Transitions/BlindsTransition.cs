/*
 * Maps a blinds transition's direction to its type code and default length, and supplies the
 * Blinds mask. Only Horizontal and Vertical are handled. The parameterless constructor stores
 * Vertical, so a new instance reports BlindsVertical and 1600 ms. The other constructors hand the
 * model, XML element or serialization data to MaskTransition unchanged.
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
    public sealed class BlindsTransition : MaskTransition<BlindsTransitionModel>
    {
        public override TransitionType TransitionType
        {
            get
            {
                // Any Direction other than Horizontal or Vertical, such as one loaded from a
                // model, makes this getter throw NotImplementedException.
                switch (this.Direction)
                {
                    case DataModelEnums.Direction.Horizontal:
                        return TransitionType.BlindsHorizontal;
                    case DataModelEnums.Direction.Vertical:
                        return TransitionType.BlindsVertical;
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public override SlideTransition SlideTransition => SlideTransition.Blinds;

        public override TimeSpan DefaultDuration
        {
            get
            {
                // Horizontal runs 1400 ms and Vertical 1600 ms. Other directions throw here as
                // well, so any new direction has to be added to both switches together.
                switch (this.Direction)
                {
                    case DataModelEnums.Direction.Horizontal:
                        return TimeSpan.FromMilliseconds(1400);
                    case DataModelEnums.Direction.Vertical:
                        return TimeSpan.FromMilliseconds(1600);
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public BlindsTransition() : base(DataModelEnums.Direction.Vertical)
        {
        }

        public BlindsTransition(BlindsTransitionModel model) : base(model)
        {
        }

        public BlindsTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal BlindsTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override DataModelEnums.MaskType MaskType => DataModelEnums.MaskType.Blinds;
    }
}
