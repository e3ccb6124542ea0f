/*
 * Provides a serializable base for timeline items that sit directly under a slide: they cannot be
 * nested, cannot be moved to another row, and cannot be selected on their own. TimeParent returns
 * Slide, which only the two-argument constructor assigns, so the other constructors leave it null
 * until a derived class sets it. Selection is derived from the layer contexts. Hidden and Locked
 * are stored in the model, and their setters go through RegisterUndo. Legacy serialized data is
 * read by offering each entry to the base first, then matching the hidden and locked keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;

namespace Zaldaren.Timeline.DataModel.Model
{
    [Serializable]
    public abstract class FixedTime<TModel> : TimeCollectionItem<TModel>, IFixedTime where TModel : FixedTimeModel, new()
    {
        static class SerializationConstants
        {
            public const string Hidden = "hidden";
            public const string Locked = "locked";
        }

        public ITimeManager Slide { get; protected set; }

        public override bool CanMoveToDifferentRow => false;

        public override bool AcceptsChildren => false;

        public override ITimeManager RootTimeParent
        {
            get
            {
                ITimeManager parent = TimeParent;
                // Climbs through ITime parents until Slide is reached, returning the first
                // ISubSlideModel met and falling back to Slide when a parent is not an ITime. The
                // casts to object force a reference comparison. Because TimeParent is Slide here,
                // the loop ends at once unless a derived class overrides TimeParent.
                while ((object)parent != (object)Slide)
                {
                    if (parent is ISubSlideModel) return parent;

                    ITime time = parent as ITime;
                    if (time == null) break;

                    parent = time.TimeParent;
                }
                return Slide;
            }
        }

        public override ITimeManager TimeParent => Slide;

        /// <summary>
        /// True when any layer context is selected, and false when there is no context collection;
        /// Select and Deselect below do nothing, so selection changes only through the contexts.
        /// </summary>
        public override bool Selected => TimeLayerContexts == null ? false : TimeLayerContexts.Any(context => context.Selected);

        public override void Select(ulong reason) { }

        public override void Deselect(ulong reason) { }

        public override bool Hidden
        {
            get => Model.Hidden;
            set => this.RegisterUndo(() => Model.Hidden, value);
        }


        public override bool Locked
        {
            get => Model.Locked;
            set => this.RegisterUndo(() => Model.Locked, value);
        }

        public override IList<ITime> GetChildrenAsITime() => TimelineService.Empty;

        public override bool HasChildren => false;

        protected FixedTime(TModel model) : base(model)
        {
        }

        protected FixedTime(ITimeManager slide, TModel model) : base(model)
        {
            Slide = slide;
        }

        protected FixedTime(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // A true return means the entry was consumed, so later keys are not tried; false tells
            // the caller this class did not recognise it.
            if (base.LegacySetObjectData(entry, c, context)) return true;

            if (entry.GetBoolean(c, SerializationConstants.Hidden, Model.Hidden)) return true;
            if (entry.GetBoolean(c, SerializationConstants.Locked, Model.Locked)) return true;

            return false;
        }
    }
}
