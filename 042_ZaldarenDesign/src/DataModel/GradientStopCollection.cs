/*
 * Holds the stops of one gradient, keeps their count between 2 and 10, and forwards completed
 * changes to the gradient through Change. Edits record undo groups under a name chosen by the
 * gradient's effect type unless a copy is in progress. A copy counter, raised by BeginCopy and
 * lowered by EndCopy, and the base update state both silence change notifications, and CopyFrom
 * uses both while it replaces every stop. Save and Restore redirect history to a slide's
 * appearance when the gradient's appearance callback is a slide whose appearance differs, and
 * Restore then notifies the gradient with restore set.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using Zaldaren.Collections;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Appearance.Gradient;
using Zaldaren.DataModel.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel
{
    /// <summary>
    /// @internal This may be removed or changed in future versions.  Do not rely on this APIs.
    /// </summary>
    [Serializable]
    public sealed class GradientStopCollection : ModelCollectionBase<GradientStopsModel, GradientStopModel, IGradientStop>, IGradientStops
    {
        /// <summary>
        /// Owning gradient; when null, Change does nothing and CanRegisterUndo is false.
        /// </summary>
        public IGradient Gradient { get; set; }

        public override string UndoActionName => Gradient.EffectType != default(GradientEffectType) ? Resources.LineStyle : Resources.FillEffects;

        public override bool CanRegisterUndo => Gradient != null && Gradient.CanRegisterUndo;

        #region Serialization

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientStopCollection"/> class.
        /// </summary>
        /// <param name="gradient"></param>
        /// <param name="model">The model.</param>
        public GradientStopCollection(IGradient gradient,GradientStopsModel model) : base(model)
        {
            Gradient = gradient;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GradientStopCollection"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        internal GradientStopCollection(SerializationInfo info, StreamingContext context):base(info, context)
        {
        }


        public void Add(int position, ThemeColor color)
        {
            // The count limit from CanAdd applies, but the position is stored without clamping
            // because the constructor writes the model directly.
            Add(new GradientStop(position, color));
        }


        public IGradientStop Insert(int index, int position, ThemeColor color)
        {
            var gs = new GradientStop(position, color);
            Insert(index, gs);
            return gs;
        }
        #endregion


        public void Change(bool restore = false)
        {
            // Skipped during a batch update or copy so the gradient is not refreshed for each
            // intermediate step.
            if (IsUpdating||IsCopying) return;
            Gradient?.Change(restore);
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, IGradientStop value)
        {
            base.OnChangeComplete(reason, value);
            // Base completion runs first; the gradient is only notified outside an update.
            if (IsUpdating) return;
            Change();
        }



        protected override bool CanAdd(IGradientStop item)
        {
            // At most 10 stops: an add is refused once Count reaches 10.
            return base.CanAdd(item) && Count < 10;
        }

        protected override bool CanRemove(IGradientStop item)
        {
            // At least 2 stops: a removal is refused when Count is 2.
            return base.CanRemove(item) && Count > 2;
        }

        private void AddHistory()
        {
            // Records the whole collection as one undo group named by UndoActionName.
            using (var undoGroup = UndoManager.BeginUndoGrouping(UndoActionName))
            {
                undoGroup.Add(this);
            }
        }

        protected override void OnChange(CollectionChangeReason reason, IGradientStop value)
        {
            // Without an appearance callback, neither the base change handling nor history
            // recording happens.
            if (Gradient?.Appearance?.Callback == null) return;
            base.OnChange(reason, value);
            if (Gradient != null&&!IsCopying)
            {
                AddHistory();
            }
            
        }


        #region Runtime


        protected override IGradientStop CreateChildItem(GradientStopModel childModel)
        {
            return new GradientStop(childModel);
        }
        #endregion

        private int _copycount;

        public void BeginCopy()
        {
            // A counter rather than a flag, so nested copies stay in copy mode until each has
            // called EndCopy.
            Interlocked.Increment(ref _copycount);
        }

        public void EndCopy()
        {
            // An unbalanced EndCopy resets the counter to 0 instead of leaving it negative.
            if (Interlocked.Decrement(ref _copycount) < 0)
            {
                _copycount = 0;
                return;
            }

        }

        private bool IsCopying => _copycount > 0;
        internal void CopyFrom(IGradientStops stops)
        {
            BeginCopy();
            try
            {
                // Copy mode is entered before the update and both are released in reverse order by
                // the finally blocks, even if adding a stop throws.
                BeginUpdate();
                try
                {
                    using (WriteLock)
                    {
                        Clear();
                        foreach (var stop in stops.AsReadOnly())
                        {
                            // Each source stop is duplicated through the IGradientStop
                            // constructor, so this collection owns new instances.
                            Add(new GradientStop(stop));
                        }
                        return;
                    }
                }
                finally
                {
                    EndUpdate();
                }
            }
            finally
            {
                EndCopy();
            }


        }

        public override bool Equals(object obj)
        {
            if (obj is IGradientStops otherGradientStops)
            {
                if (ReferenceEquals(this, obj))
                    return true;

                // Snapshots the other collection before taking this collection's read lock.
                var list = otherGradientStops.AsReadOnly().ToList();

                using (ReadLock)
                {
                    if (list.Count == Count)
                    {
                        for (var i = 0; i < Count; i++)
                        {
                            // Comparison is positional, so the same stops in a different order
                            // make the collections unequal.
                            if (!list[i].Equals(this[i]))
                                return false;
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            var list = AsReadOnly();
            int initial = list.Count.GetHashCode();
            // XORs the count's hash with each stop's hash, so the result does not depend on stop
            // order.
            return list.Aggregate(initial, (current, stop) => current ^ stop.GetHashCode());
        }

        public override IHistoryState Save()
        {
            // History is redirected only when the callback is a slide with a non-null appearance
            // different from this gradient's.
            if (Gradient?.Appearance?.Callback is ISlideBase slide && slide.Appearance != null && !slide.Appearance.Equals(Gradient?.Appearance))
            {
                return ((IHistoryData)slide.Appearance).Save();
            }
            return base.Save();
        }
        public override void Restore(IHistoryState state)
        {
            if (Gradient?.Appearance?.Callback is ISlideBase slide && slide.Appearance != null && !slide.Appearance.Equals(Gradient?.Appearance))
            {
                ((IHistoryData)slide.Appearance).Restore(state);
            }
            else
            {
                base.Restore(state);
            }
            // Runs on both branches, notifying the gradient with restore set to true.
            Change(true);
        }
    }
}
