/*
 * Represents the absence of a transition, with a 500 ms default and constructors that forward to
 * Transition.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Transitions
{
    [Serializable]
    public sealed class NoneTransition : Transition<NoneTransitionModel>
    {
        /// <summary>
        /// One instance is built when the type initializes and is returned by every read of Empty,
        /// so all users share that single object.
        /// </summary>
        public static readonly ITransition Empty = new NoneTransition();

        public override TransitionType TransitionType => TransitionType.None;

        public override SlideTransition SlideTransition => SlideTransition.None;

        public override TimeSpan DefaultDuration => TimeSpan.FromMilliseconds(500);

        public NoneTransition()
        {
        }

        public NoneTransition(NoneTransitionModel model) : base(model)
        {
        }

        public NoneTransition(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        internal NoneTransition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
