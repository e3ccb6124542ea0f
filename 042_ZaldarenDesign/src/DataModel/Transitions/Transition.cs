/*
 * Serves as the base for slide transitions. It wraps a TransitionModel and exposes it in two ways:
 * as an editable item whose Duration changes go through undo, and as an IAnimation for playback.
 * CreateTransition stamps an id, exit flag, publish duration and owning slide onto the same
 * instance and returns it, and after that call IAnimation.Duration prefers the publish duration
 * over the model's. Save and Restore round-trip the state through the history serialization, and
 * LegacySetObjectData reads the duration from older entries. Every other IAnimation member returns
 * a fixed value.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Transitions;
using Zaldaren.Design.Transitions;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Animations;
using Zaldaren.Model.Transitions;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Transitions
{
    public abstract class Transition<TModel> : ModelItem<TModel>, ITransition
        where TModel : TransitionModel, new()
    {
        /// <summary>
        /// Only the parameterless constructor assigns a generated key. The model, XML and
        /// serialization constructors leave it null until CreateTransition replaces it.
        /// </summary>
        private string id;
        /// <summary>
        /// Null until CreateTransition sets it. Once set, it takes precedence over the model
        /// duration for IAnimation.Duration.
        /// </summary>
        private TimeSpan? publishDuration;
        public abstract TransitionType TransitionType { get; }
        public abstract SlideTransition SlideTransition { get; }
        public abstract TimeSpan DefaultDuration { get; }
        public TimeSpan Duration
        {
            get => Model.Duration.Value;
            // Goes through RegisterUndo rather than writing the model directly, so each change is
            // recorded for undo under the name Duration.
            set => this.RegisterUndo(() => Model.Duration, value, nameof(Duration));
        }
        public bool Exit { get; private set; }
        protected ISlideBase Slide { get; private set; }
        private static class SerializationConstants
        {
            public const string Duration = "duration";
        }
        protected Transition()
        {
            id = CommonUtils.GetUniqueKey();
        }
        protected Transition(TModel model) : base(model)
        {
        }
        protected Transition(XElement xelement, IXContext context) : base(xelement, context)
        {
        }
        /// <summary>
        /// Does not take a model from a base constructor. The state is filled in from the
        /// serialized info by SetObjectData.
        /// </summary>
        protected Transition(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }
        /// <summary>
        /// Configures and returns this same instance rather than a copy. A second call overwrites
        /// the id, exit flag, publish duration and slide set by the first.
        /// </summary>
        public ISlideTransitionAnimation CreateTransition(string transitionId, TimeSpan duration,
            ISlideBase attachedToSlide, bool exit = false)
        {
            this.id = transitionId;
            this.Exit = exit;
            this.publishDuration = duration;
            this.Slide = attachedToSlide;

            return this;
        }
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter converter,
            StreamingContext context)
        {
            // The current duration is the starting value passed by ref. When GetTimeSpan returns
            // false, the model is left untouched and the entry is reported as not handled.
            var durationValue = Duration;
            if (!Serialization.GetTimeSpan(entry, converter, SerializationConstants.Duration, ref durationValue))
                return false;

            Model.Duration.Value = durationValue;

            return true;
        }
        
        public IHistoryState Save()
        {
            // Captures a snapshot through this object's own serialization. Restore feeds it back
            // through SetObjectData.
            return HistoryState.FromISerializable(this, true, false);
        }
        public void Restore(IHistoryState state)
        {
            // The history state travels along as the streaming context's additional data, with the
            // state flag Other.
            SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        }
        string IAnimation.Id => id;
        AnimationType IAnimation.AnimationType => AnimationType.Transition;
        /// <summary>
        /// For example, if CreateTransition was given 2 s and the model holds 1 s, playback sees 2
        /// s. Before that call, the model's value is used.
        /// </summary>
        TimeSpan IAnimation.Duration => publishDuration ?? Duration;
        bool IAnimation.RelativeStartPoint => false;
        /// <summary>
        /// Transitions use no easing, after-effect, text build or emphasis. These members therefore
        /// return constants instead of model values.
        /// </summary>
        EasingType IAnimation.EasingType => EasingType.None;
        EasingDirection IAnimation.EasingDirection => EasingDirection.EaseIn;

        bool IAnimation.ShowUntilEnd => false;
        AnimationAfterEffect IAnimation.AnimationAfterEffect => AnimationAfterEffect.None;
        bool IAnimation.AnimateTextInReverse => false;
        AnimateByLevel IAnimation.BuildByLevelEffect => AnimateByLevel.AllAtOnce;
        Color IAnimation.DimColor => Color.Black;
        bool IAnimation.IsEmphasis => false;
        bool IAnimation.IsMotionPath => false;
        AnimationTextUnitEffect IAnimation.AnimationTextUnitEffect => AnimationTextUnitEffect.None;
        bool IAnimation.AllowFullMaskUsage => false;
    }
}
