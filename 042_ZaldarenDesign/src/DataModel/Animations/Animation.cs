/*
 * Wraps an animation model of type TModel so the designer can edit it with undo and the player can
 * read it through IAnimation. Setters for easing, duration and level go through RegisterUndo, but
 * legacy loading and Restore write the model directly. CreateAnimation stamps an id, an exit flag
 * and a publish duration onto this same instance before it is handed out as IAnimation, so it must
 * run before IAnimation.Id or IAnimation.Duration is read. Save and Restore work as a pair and
 * take a history snapshot of the serialized state.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Commands;
using Zaldaren.Drawing;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Model.Animations;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Animations
{
    public abstract class Animation<TModel> : ModelItem<TModel>, IShapeAnimation, IAnimation
        where TModel : AnimationModel, new()
    {
        /// <summary>
        /// Null until CreateAnimation runs, except that the parameterless constructor sets it to
        /// empty.
        /// </summary>
        private string id;
        /// <summary>
        /// Set only by CreateAnimation; while it is null, IAnimation.Duration falls back to the
        /// model's Duration.
        /// </summary>
        private TimeSpan? publishDuration;

        public abstract AnimationType AnimationType { get; }
        public abstract ShapeAnimation ShapeAnimation { get; }

        public EasingType EasingType
        {
            get => (EasingType)Model.EasingType;
            protected set => this.RegisterUndo(() => Model.EasingType, value);
        }

        public EasingDirection EasingDirection
        {
            get => (EasingDirection)Model.EasingDirection;
            protected set => this.RegisterUndo(() => Model.EasingDirection, value);
        }

        public bool RelativeStartPoint { get; protected set; }

        public bool Exit { get; private set; }

        public virtual bool IsMotionPath => false;

        bool IAnimation.AllowFullMaskUsage => true;

        public TimeSpan Duration
        {
            get => Model.Duration;
            set => this.RegisterUndo(() => Model.Duration, value);

        }

        public AnimateByLevel Level
        {
            get => (AnimateByLevel)Model.Level;
            set => this.RegisterUndo(() => Model.Level, value);
        }

        string IAnimation.Id => id;

        /// <summary>
        /// Example: with Model.Duration at 750 ms and CreateAnimation called with 2 s, this returns
        /// 2 s while the public Duration still reads 750 ms.
        /// </summary>
        TimeSpan IAnimation.Duration => publishDuration ?? Duration;

        bool IAnimation.ShowUntilEnd => true;

        AnimationAfterEffect IAnimation.AnimationAfterEffect => AnimationAfterEffect.None;

        bool IAnimation.AnimateTextInReverse => false;

        AnimateByLevel IAnimation.BuildByLevelEffect => Level;
        Color IAnimation.DimColor => Color.Empty;
        bool IAnimation.IsEmphasis => false;

        AnimationTextUnitEffect IAnimation.AnimationTextUnitEffect => AnimationTextUnitEffect.None;

        /// <summary>
        /// Changes and returns this same object rather than a copy, so a second call overwrites the
        /// id, exit flag and publish duration set by the first.
        /// </summary>
        public IAnimation CreateAnimation(string animationId, TimeSpan duration, bool exit = false)
        {
            id = animationId;
            Exit = exit;
            publishDuration = duration;
            return this;
        }

        void IShapeAnimation.WriteToElement(XElement element)
        {
            // Appends the model's own XML as a child of the given element.
            element.Add(((IModelElement)Model).CreateXElement());
        }

        protected Animation()
        {
            id = string.Empty;
            // These defaults go through the undo-registering setters: 750 ms, animated all at
            // once.
            Duration = TimeSpan.FromMilliseconds(750);
            Level = AnimateByLevel.InAsOne;
        }

        protected Animation(TModel model) : base(model)
        {
        }

        public override void PropertyRestored(params NotifyPropertyRestoredArgs[] properties)
        {
            base.PropertyRestored(properties);
            // Raises the shape-animation change notification after the base class restores the
            // values, so listeners see the restored state.
            Command.NotifyShapeAnimationChanged();
        }

        protected Animation(XElement xelement, IXContext context) : base(xelement, context) { }
        protected Animation(SerializationInfo info, StreamingContext context) : base(info, context) { }
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,
            StreamingContext context)
        {
            // Each legacy entry carries one named value. The checks run in order, the first
            // matching name takes the entry and returns true, and unmatched entries go to the base
            // class.
            TimeSpan d = Duration;
            if (Runtime.Serialization.Serialization.GetTimeSpan(entry, c, SerializationConstants.Duration, ref d))
            {
                // Writes the model directly, so legacy loading registers no undo step.
                Model.Duration = d;
                return true;
            }

            object v = Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.Level);
            if (v != null)
            {
                Model.Level = (AnimateByLevel)v;
                return true;
            }

            v = Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.EasingDirection);
            if (v != null)
            {
                Model.EasingDirection = (EasingDirection)v;
                return true;
            }

            v = Runtime.Serialization.Serialization.GetValue(entry, SerializationConstants.EasingType);
            if (v != null)
            {
                Model.EasingType = (EasingType)v;
                return true;
            }

            return base.LegacySetObjectData(entry, c, context);
        }


        public IHistoryState Save()
        {
            // Captures this object's serialized data in a history state that Restore can apply
            // later.
            return HistoryState.FromISerializable(this, true);
        }

        public void Restore(IHistoryState state)
        {
            // Passes the history state itself as the StreamingContext's additional context, with
            // the Other state flag.
            SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
        }

        private static class SerializationConstants
        {
            public const string Duration = "duration";
            public const string Level = "level";
            public const string EasingDirection = "easingDir";
            public const string EasingType = "easingType";
        }

    }
}
