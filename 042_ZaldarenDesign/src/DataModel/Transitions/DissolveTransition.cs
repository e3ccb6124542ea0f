/*
 * Dissolve transition that uses the Dissolve mask, with a fixed type code and a 1200 ms default.
 * It has no direction: the parameterless constructor stores None, and the Direction override
 * always reads None regardless of the model.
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
    public sealed class DissolveTransition : MaskTransition<DissolveTransitionModel>
    {
        public override TransitionType TransitionType => TransitionType.Dissolve;

        public override SlideTransition SlideTransition => SlideTransition.Dissolve;

        public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(1200);

        public DissolveTransition() : base(DataModelEnums.Direction.None)
        {
        }

        public DissolveTransition(DissolveTransitionModel model) : base(model)
        {
        }

        public DissolveTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal DissolveTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override DataModelEnums.MaskType MaskType => DataModelEnums.MaskType.Dissolve;

        /// <summary>
        /// Only the getter is overridden; assignments reach the inherited setter, but reads never
        /// reflect them.
        /// </summary>
        public override DataModelEnums.Direction Direction => DataModelEnums.Direction.None;
    }
}
