/*
 * Base class for appearance sub-parts that wrap a model element and report to an owning
 * IAppearance. Undo registrations and restores call Change on the owner, and with no owner those
 * calls do nothing. History Save and Restore are redirected to the slide's appearance when the
 * owner belongs to a slide whose appearance is a different object. Otherwise this part's own
 * serialized state is used. A copy operation serializes a model from CreateModelForCopy instead of
 * the live one. The context constructor defers work until the context raises Deserialized.
 */
using System;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Experiments;
using Zaldaren.Design.Properties;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel
{
    [Serializable]
    public abstract class AppearanceExtenderProvider<TModel> : ModelItem<TModel>, IModelCompositeElementProvider
        where TModel : ModelElement, new()
    {
        // ReSharper disable once MemberCanBePrivate.Global
        [XmlIgnore]
        public virtual IAppearance Appearance
        {
            get => appearance;
            set => appearance = value;
        }

        /// <summary>
        /// A part with no owner reports false, so no undo is registered for it.
        /// </summary>
        public override bool CanRegisterUndo => Appearance?.CanRegisterUndo ?? false;

        /// <summary>
        /// When the owner is an AppearanceExperiment, defaults come from its Candidate. Otherwise
        /// they come from the owner, or null when there is none.
        /// </summary>
        protected internal IAppearance GetDefaultAppearance(AppearanceDefault prop)
        {
            var experiment = Appearance as AppearanceExperiment;
            if (experiment != null)
            {
                return experiment.Candidate.GetDefaultAppearance(prop);
            }

            return Appearance?.GetDefaultAppearance(prop);
        }

        protected internal abstract TModel CreateModelForCopy();

        protected abstract override void LegacySetObjectData(SerializationInfo info, StreamingContext context);

        /// <summary>
        /// Falls back to the project's current theme scheme when there is no owner or the owner's
        /// scheme is null.
        /// </summary>
        [XmlIgnore]
        protected internal ThemeColorScheme ColorScheme => Appearance?.ColorScheme ?? ProjectProvider.CurrentThemeColorScheme;

        /// <summary>
        /// Copies a fresh model into the existing Model instance, so references to Model stay valid
        /// after the reset.
        /// </summary>
        public virtual void Reset()
        {
            Model.CopyFrom(CreateModel());
            OnModelChanged();
        }

        public virtual void Change(bool restore = false)
        {
            Appearance?.Change(restore);
        }

        /// <summary>
        /// Records the undo entry first, then notifies the owner. The compiler fills propertyName
        /// with the caller's member name.
        /// </summary>
        protected void RegisterChange<T>(
            Func<Zaldaren.DataModel.SimpleTypes.SimpleValue<T>> propertyFunc,
            T value,
            [CallerMemberName] string propertyName = null)
            where T : struct
        {
            this.RegisterUndo(propertyFunc, value, propertyName);
            Change();
        }

        protected void RegisterChange(
            Func<Zaldaren.DataModel.SimpleModels.RectangleFModel> propertyFunc,
            System.Drawing.RectangleF value,
            [CallerMemberName] string propertyName = null)
        {
            this.RegisterUndo(propertyFunc, value, propertyName);
            Change(false);
        }

        public override string UndoActionName => Resources.ShapeStyle;

        ModelCompositeElement IModelCompositeElementProvider.Model => Model as ModelCompositeElement;

        protected AppearanceExtenderProvider()
        {
        }

        protected AppearanceExtenderProvider(IAppearance appearance)
        {
            this.appearance = appearance;
        }

        protected AppearanceExtenderProvider(TModel model, IAppearance appearance)
            : base(model)
        {
            this.appearance = appearance;
        }

        /// <summary>
        /// This constructor sets no owner. The subscription is kept in a field, and
        /// OnDeserialization disposes it, so the handler detaches after its first run.
        /// </summary>
        protected AppearanceExtenderProvider(TModel model, IXContext context)
            : base(model)
        {
            observeDeserializationCompleteEvent = Observable.FromEventPattern<EventHandler, EventArgs>(handler => context.Deserialized += handler, handler => context.Deserialized -= handler).Subscribe(_ =>
            {
                OnDeserialization(context);
            });
        }

        public void CopyFrom(TModel source)
        {
            // A null source leaves the model unchanged.
            if (source == null)
                return;
            Model.CopyFrom((TModel)source.Clone(true));
            OnModelChanged();
        }

        protected AppearanceExtenderProvider(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        /// <summary>
        /// During a copy operation, a model from CreateModelForCopy is serialized instead of the
        /// live one. With no owner this is never treated as a copy.
        /// </summary>
        protected override TModel ModelForContext(StreamingContext context)
        {
            var copyOperation = Appearance?.IsCopyOperation(context) ?? false;
            var model = Model;
            if (copyOperation) model = CreateModelForCopy();

            return model;
        }

        protected virtual void SetModelForMasterSlide(TModel model)
        {
        }

        /// <summary>
        /// The master-slide hook runs only for the Other context state with a master-slide
        /// callback. Restore uses that state, so history restores on a master slide reach it.
        /// </summary>
        protected virtual void SetModelForContextState(TModel model, StreamingContext context)
        {
            if (context.State == StreamingContextStates.Other)
            {
                if (Appearance?.Callback is IMasterSlide)
                {
                    SetModelForMasterSlide(model);
                }
            }
        }

        protected override TModel ModelFromXElement(XElement element, StreamingContext context)
        {
            var model = base.ModelFromXElement(element, context);
            SetModelForContextState(model, context);
            return model;
        }

        /// <summary>
        /// Set only by the context constructor, and null after OnDeserialization.
        /// </summary>
        IDisposable observeDeserializationCompleteEvent;
        IAppearance appearance;

        /// <summary>
        /// Disposing unsubscribes from Deserialized, and setting the field to null makes repeated
        /// calls harmless.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            observeDeserializationCompleteEvent?.Dispose();
            observeDeserializationCompleteEvent = null;
        }

        /// <summary>
        /// If the owner's callback is a slide whose appearance is not the owner, the whole slide
        /// appearance is saved instead of this part. Otherwise this part's own state is captured.
        /// </summary>
        public virtual IHistoryState Save()
        {
            if (Appearance is {} appearance && appearance.Callback is ISlideBase slide && slide.Appearance is {} slideAppearance && !slideAppearance.Equals(appearance))
            {
                return slideAppearance.Save();
            }

            return HistoryState.FromISerializable(this, true, false);
        }

        public virtual void Restore(IHistoryState state)
        {
            // Matches Save: a state taken from the slide's appearance has to be restored there.
            // Appearance may be null here.
            if (Appearance?.Callback is ISlideBase slide && slide.Appearance is {} slideAppearance && !slideAppearance.Equals(Appearance))
            {
                slideAppearance.Restore(state);
                return;
            }

            // The Other state tags this as a history restore for SetModelForContextState.
            // Change(true) then tells the owner the values were restored.
            var streamingContext = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, streamingContext);
            OnDeserialization(state);
            Change(true);
        }

        public virtual IHistoryState CopyData() => Save();

        /// <summary>
        /// Restores this part first, then each child state, passing false to each.
        /// </summary>
        public virtual void AssignData(IHistoryState state)
        {
            Restore(state);

            foreach (var childState in state.ChildStates)
            {
                childState.Restore(false);
            }
        }

        /// <summary>
        /// After the base handling, the owner is notified so it can react to the restored values.
        /// </summary>
        public override void PropertyRestored(params NotifyPropertyRestoredArgs[] properties)
        {
            base.PropertyRestored(properties);
            Change();
        }
    }
}
