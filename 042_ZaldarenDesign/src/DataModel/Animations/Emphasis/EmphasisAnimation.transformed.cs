/*
 * Wraps an emphasis animation model of type TModel as a history-tracked item whose duration,
 * amount and easing read straight from the model. Each setter returns early when the value is
 * unchanged. Otherwise it passes the change to RegisterUndo and then calls MakeDirty. MakeDirty
 * and Restore extend the base behaviour so that the current project is flagged dirty and
 * shape-animation listeners are notified after a restore.
 */
#region Imports

using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Animations.Emphasis;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.History;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Commands;
using Zaldaren.Globalization;
using Zaldaren.Model;
#endregion

namespace Zaldaren.Design.DataModel.Animations.Emphasis
{
    /// <summary>
    /// Emphasis Animation
    /// </summary>
    internal abstract class EmphasisAnimation<TModel> : HistoryCollectionItem
        <TModel>, IShapeEmphasisAnimation
        where TModel : EmphasisAnimationModel, new()
    {
        #region Private Fields

        /// <summary>
        /// Cached wrapper around the model's property bag; it stays null until AdditionalProperties
        /// is first read.
        /// </summary>
        private PropertyBag propertyBag;

        #endregion

        #region Public Properties

        public abstract ShapeEmphasisAnimation EmphasisType { get; }

        public TimeSpan Duration
        {
            get
            {
                return this.Model.Duration;
            }
            set
            {
                // An unchanged value exits here, so no undo entry is registered and nothing is
                // marked dirty; the other two setters use the same guard.
                if (Model.Duration == value) return;

                this.RegisterUndo(() => this.Model.Duration, value);
                // Goes through the override below, so the change also marks the current project
                // dirty.
                MakeDirty();
            }
        }

        public EmphasisAmount EmphasisAmount
        {
            get
            {
                return this.Model.EmphasisAmount;
            }
            set
            {
                if (Model.EmphasisAmount == value) return;

                this.RegisterUndo(() => this.Model.EmphasisAmount, value);
                MakeDirty();
            }
        }

        public EmphasisEasing Easing
        {
            get
            {
                return this.Model.Easing;
            }
            set
            {
                if (Model.Easing == value) return;

                this.RegisterUndo(() => this.Model.Easing, value);
                MakeDirty();
            }
        }

        protected IPropertyBag AdditionalProperties
        {
            get
            {
                // Created on first access and reused afterwards, so every caller shares one
                // wrapper over Model.PropertyBag.
                return this.propertyBag ?? (propertyBag = new PropertyBag(Model.PropertyBag));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmphasisAnimation{TModel}"  />  class.
        /// </summary>
        /// <param name="model">The model.</param>
        protected EmphasisAnimation(TModel model) : base(model)
        {
        }

        /// <summary>
        /// Deserializes an instance of <see cref="EmphasisAnimation{TModel}"  /> from the specified
        ///  serialization info, and streaming context.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected EmphasisAnimation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes the model with default values.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        #endregion

        #region Overridden Implementation

        public override void Restore(IHistoryState state)
        {
            base.Restore(state);
            // Called after the base restore, so listeners are notified once the restored model
            // state is in place.
            Command.NotifyShapeAnimationChanged();
        }

        public override void MakeDirty()
        {
            base.MakeDirty();
            // Null-conditional call: when there is no current project, only the item itself is
            // marked dirty.
            ProjectProvider.Current?.MakeDirty(false);
        }

        #endregion
    }
}
