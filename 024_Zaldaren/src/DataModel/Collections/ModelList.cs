/*
 * Keeps a list of child objects in step with the child elements of a model composite element, so
 * each insert, remove, move or clear on the list is mirrored in the model. Each of these mutations
 * first registers an undo action that reverses it and then updates the base list and the model.
 * The list is lazy and, when first loaded, is built from the model's child elements, reusing
 * existing children whose model matches. Serialization writes the model for clone contexts and the
 * child list otherwise, and deserialization rebuilds the other side, then re-parents the children
 * in OnDeserializationComplete.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;

using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Collections
{
    public abstract class ModelList<TModel, TChildModel, TChildClass> :
        HistoryCollectionBase<TChildClass>
        , IModelItem
        , IModelElementProvider
        where TChildModel : ModelElement
        where TModel : ModelCompositeElement, new()
        where TChildClass : class
    {
        /// <summary>
        /// Null until Model is first read or a constructor or deserialization assigns it.
        /// </summary>
        [SerializationTestIgnore]
        TModel model;

        /// <summary>
        /// Called by LoadList for each model element that no existing child wraps; a null result is
        /// dropped from the list.
        /// </summary>
        protected abstract TChildClass CreateChildItem(TChildModel childModel);

        /// <summary>
        /// A null result means the item has no model element, and the model is then left untouched
        /// for that item.
        /// </summary>
        protected abstract TChildModel ChildModelFromChildClass(TChildClass child);

        /// <summary>
        /// Creates an empty model on first access, so callers never see null.
        /// </summary>
        public TModel Model => model ?? (model = new TModel());

        ModelElement IModelElementProvider.Model => Model;

        protected override bool IsUndoManagerAvailable => true;

        protected override bool IsLazyList => true;

        public override bool CanRegisterUndo => true;

        protected override bool AutoCommitOnChange => false;

        /// <summary>
        /// Both flags are true in this class, so recording depends only on UndoManager being
        /// non-null. UndoActionName, when set, wins over the caller's name; otherwise a call from
        /// OnInsert is recorded as "OnInsert".
        /// </summary>
        protected internal void RegisterUndo<TValue>(Action<TValue> action, TValue value, [CallerMemberName] string actionName = null)
        {
            if (IsUndoManagerAvailable && CanRegisterUndo)
            {
                UndoManager?.RegisterUndo(this, action, value, UndoActionName ?? actionName);
            }
        }

        protected ModelList()
        {

        }

        /// <summary>
        /// The model must be non-null because its participant is set straight away.
        /// </summary>
        protected ModelList(TModel model)
        {
            this.model = model;

            model.Participant = CreatePersistenceParticipant();
        }

#pragma warning disable IDE1006 // Naming Styles
        protected ModelList(SerializationInfo info, StreamingContext context)
#pragma warning restore IDE1006 // Naming Styles
            : base(info, context)
        {
        }

        /// <summary>
        /// Gives the model a new persistence participant, then, only if the list has been
        /// materialized, resets it and reloads it through LazyLoadList, passing the current
        /// children so LoadList can reuse those whose model still matches.
        /// </summary>
        public virtual void OnModelChanged()
        {
            Model.Participant = CreatePersistenceParticipant();

            if (HasList)
            {
                var currentList = this.AsReadOnly().OfType<TChildClass>();

                ResetList();

                LazyLoadList(currentList);
            }
        }

        /// <summary>
        /// Uses the item's own model through IModelElementProvider rather than
        /// ChildModelFromChildClass, and appends it to the model before the base list adds the
        /// item.
        /// </summary>
        protected override void AddFromWriteLock(TChildClass item)
        {
            var childModelElementProvider = item as IModelElementProvider;
            if (childModelElementProvider != null)
            {
                Model.AppendChild(childModelElementProvider.Model);
            }
            base.AddFromWriteLock(item);
        }

        /// <summary>
        /// The collection is materialized once so the undo count and the loop see the same items.
        /// Model positions advance only for items that have a model, so inserting [a, b, c] at 2
        /// where b has none puts a at 2 and c at 3 in the model.
        /// </summary>
        protected override void OnInsertRange(int index, IEnumerable<TChildClass> collection)
        {
            var items = collection.ToArray();

            RegisterUndo(undoValue =>
            {
                RemoveRange(undoValue.index, undoValue.count);
            }, (index, count: items.Length));

            base.OnInsertRange(index, items);

            foreach (var item in items)
            {
                var childModel = ChildModelFromChildClass(item);

                if (childModel != null)
                {
                    Model.InsertAt(childModel, index);
                    index++;
                }
            }
        }

        /// <summary>
        /// The range is captured before the base removal because the items are gone from the list
        /// afterwards; the undo reinserts a separate array copy of them at the same index.
        /// </summary>
        protected override void OnRemoveRange(int index, int count)
        {
            var rangeToDelete = this.GetRange(index, count);

            RegisterUndo(undoValue =>
            {
                InsertRange(undoValue.index, undoValue.collection);
            }, (index, collection: this.GetRange(index, count).ToArray()));

            base.OnRemoveRange(index, count);

            foreach (var item in rangeToDelete)
            {
                var childModel = ChildModelFromChildClass(item);

                if (childModel != null)
                {
                    Model.RemoveChild(childModel);
                }
            }
        }

        /// <summary>
        /// Unlike the insert paths, no undo is registered here; items are appended to the model in
        /// list order.
        /// </summary>
        protected override void AddRangeFromWriteLock(IEnumerable<TChildClass> collection)
        {
            var items = collection.ToArray();
            base.AddRangeFromWriteLock(items);

            foreach (var item in items)
            {
                var childModel = ChildModelFromChildClass(item);
                if (childModel != null)
                {
                    Model.AppendChild(childModel);
                }
            }
        }

        /// <summary>
        /// The snapshot is taken before clearing so the undo can reinsert all items at index 0.
        /// Only model children of type TChildModel are removed, so other element types stay in the
        /// model.
        /// </summary>
        protected override void OnClear()
        {
            RegisterUndo(undoValue =>
            {
                InsertRange(undoValue.index, undoValue.collection);
            }, (index: 0, collection: this.ToArray()));

            base.OnClear();

            Model.RemoveAllChildren<TChildModel>();
        }

        /// <summary>
        /// The undo removes whatever is at the insert index. A child model still attached to a
        /// different parent is detached first so it does not end up with two parents.
        /// </summary>
        protected override void OnInsert(int index, TChildClass value)
        {
            RegisterUndo(undoValue =>
            {
                RemoveAt(undoValue);
            }, index);

            base.OnInsert(index, value);
            TChildModel t = ChildModelFromChildClass(value);
            if (t != null)
            {
                if (t.Parent != null && t.Parent != Model)
                {
                    t.Remove();
                }
                Model.InsertAt(t, index);
            }
        }

        /// <summary>
        /// When the element is not a direct child, the code searches for a model child whose
        /// GetXElementFunc points to the removed value by reference and removes that element
        /// instead.
        /// </summary>
        protected override void OnRemove(int index, TChildClass value)
        {
            RegisterUndo(undoValue =>
            {
                Insert(undoValue.index, undoValue.value);
            }, (index, value));

            base.OnRemove(index, value);

            ModelElement element = ChildModelFromChildClass(value);
            if (element != null)
            {
                if (ReferenceEquals(element.Parent, Model))
                {
                    Model.RemoveChild(element);
                }
                else if (element.GetXElementFunc != null)
                {
                    element = Model.ChildElements.FirstOrDefault(
                        child => child.GetXElementFunc != null &&
                                 ReferenceEquals(child.GetXElementFunc.Value.Item1, value));
                    if (element != null)
                    {
                        Model.RemoveChild(element);
                    }
                }
            }
        }

        /// <summary>
        /// The undo moves the value back to its old index. The model is changed only when the index
        /// really changes, by removing the element and reinserting it at newIndex.
        /// </summary>
        protected override void OnMove(int oldIndex, int newIndex, TChildClass value)
        {
            RegisterUndo(undoValue =>
            {
                Move(undoValue.index, undoValue.value);
            }, (index: oldIndex, value));

            base.OnMove(oldIndex, newIndex, value);

            if (oldIndex != newIndex)
            {
                TChildModel t = ChildModelFromChildClass(value);
                if (t != null)
                {
                    Model.RemoveChild(t);
                    Model.InsertAt(t, newIndex);
                }
            }
        }

        /// <summary>
        /// Completes deserialization only when the base reports that it loaded the list, and it
        /// always returns false to its callers.
        /// </summary>
        protected override bool LazyLoadList(IEnumerable<TChildClass> children = null)
        {
            if (base.LazyLoadList(children))
            {
                OnDeserializationComplete(EventArgs.Empty);
            }

            return false;
        }

        /// <summary>
        /// When the history state holds model XML, the XML is copied into the existing model and
        /// the list rebuilt, and the base restore is skipped.
        /// </summary>
        protected override void RestoreObjectState(IHistoryState state)
        {
            var modelXml = state.Info.TryGetXElement(SerializationConstants.Model);

            if (modelXml != null)
            {
                Model.CopyFrom(modelXml);
                OnModelChanged();
                return;
            }

            base.RestoreObjectState(state);
        }

        /// <summary>
        /// Three cases: the same instance has the serialized data copied into it; a different
        /// existing model is overwritten through SetModel so its identity is kept; with no model
        /// yet the serialized one is adopted.
        /// </summary>
        private void SetModelObjectData(
            ModelSerializer<TModel> modelSerializer,
            SerializationInfo info,
            StreamingContext context)
        {
            var serializedModel = modelSerializer.Model;

            if (model == serializedModel)
            {
                modelSerializer.CopyTo(serializedModel);
                return;
            }

            if (model != null)
            {
                SetModel(serializedModel);
            }
            else
            {
                model = serializedModel;
            }
        }

        /// <summary>
        /// The extra Guid lookup check runs only when the Scientist feature is available.
        /// </summary>
        public override void Restore(IHistoryState state)
        {
            base.Restore(state);

            if (Configuration.FeatureExtensions.IsAvailable(Configuration.Features.Scientist))
            {
                CheckGuidLookupFromWriteLock();
            }
        }

        /// <summary>
        /// Builds children from model elements of type TChildModel; AsOrdered keeps model order
        /// despite the parallel Select. A child already wrapping the same element is reused and
        /// told OnModelChanged. The search for it is linear for each element, and an empty model
        /// defers to the base loader.
        /// </summary>
        protected override IEnumerable<TChildClass> LoadList(IEnumerable<TChildClass> children = null)
        {
            var childModels = Model.ChildElements;

            if (childModels.Any())
            {
                return childModels.OfType<TChildModel>()
                    .AsParallel()
                    .AsOrdered()
                    .Select(childModel =>
                    {
                        var existingChild = children?.FirstOrDefault(child => (child as IModelElementProvider)?.Model == childModel);
                        if (existingChild != null)
                        {
                            (existingChild as IModelItem)?.OnModelChanged();
                            return existingChild;
                        }
                        return CreateChildItem(childModel);
                    })
                    .Where(childItem => childItem != null)
                    .ToList();
            }

            return base.LoadList(children);
        }

        /// <summary>
        /// The context is ignored, and the current model is always returned.
        /// </summary>
        protected TModel ModelForContext(StreamingContext context)
        {
            return Model;
        }

        /// <summary>
        /// The new model wraps the given element as its inner element.
        /// </summary>
        protected virtual TModel ModelFromXElement(XElement element, StreamingContext context)
        {
            return new TModel
            {
                InnerElement = element
            };
        }

        /// <summary>
        /// Returns null by default; subclasses supply a participant that constructors and
        /// OnModelChanged attach to the model.
        /// </summary>
        protected virtual IModelElementPersistenceParticipant CreatePersistenceParticipant()
        {
            return null;
        }

        /// <summary>
        /// The writer must be a Zaldaren.Package.IModelWriter, or the cast throws
        /// InvalidCastException; name is not used.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer, XName name)
        {
            return Model.CreateXElement((Zaldaren.Package.IModelWriter)writer);
        }

        protected XElement LegacyCreateXElement(IXWriter writer, XName name)
        {
            return base.CreateXElement(writer, name);
        }

        private void GetModelObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialization.AddModel(info, SerializationConstants.Model, ModelForContext(context), context);
        }

        /// <summary>
        /// Clone contexts store the model under "model"; all other contexts store the children that
        /// are ICollectionItem as a list under "children".
        /// </summary>
        public sealed override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (context.State.HasFlag(StreamingContextStates.Clone))
            {
                GetModelObjectData(info, context);
                return;
            }

            info.AddValue(SerializationConstants.Children, this.AsReadOnly().OfType<ICollectionItem>().ToList());
        }

        /// <summary>
        /// nameof(model) is "model", the same key GetModelObjectData writes, so a clone round trip
        /// takes the model path.
        /// </summary>
        public sealed override void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            var newModel = info.TryGetModel<TModel>(nameof(model));

            if (newModel != null)
            {
                SetModelObjectData(newModel, info, context);
                return;
            }

            var children = (List<ICollectionItem>)info.TryGetValue(SerializationConstants.Children, typeof(List<ICollectionItem>));

            if (children != null)
            {
                // Under the write lock the list is cleared and refilled lazily, the model's
                // TChildModel children are dropped, and each child is then re-owned if needed and
                // its model appended in list order.
                using (WriteLock)
                {
                    ClearFromWriteLock(true);

                    AddLazyListFromWriteLock(children.OfType<TChildClass>());

                    Model.RemoveAllChildren<TChildModel>();

                    foreach (var child in children)
                    {
                        if (child is ICollectionItem childItem && !ReferenceEquals(childItem.Owner, this))
                        {
                            SetOwner(childItem);
                            childItem.NotifyOwnerChanged(OwnerChangeReason.Deserialized);
                        }

                        if (child is TChildClass tChild)
                        {
                            Model.AppendChild(ChildModelFromChildClass(tChild));
                        }
                    }

                    OnDeserializationComplete(EventArgs.Empty);
                }
            }
            else
            {
                // Data with neither key goes through the base collection's deserialization.
                LegacySetObjectData(info, context);
                LegacyDeserialization();
                OnDeserializationComplete(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Overridable so subclasses can change how a deserialized child is attached.
        /// </summary>
        protected virtual void SetOwner(ICollectionItem childItem)
        {
            childItem.Owner = this;
        }

        /// <summary>
        /// Looks up each item's Guid in GuidLookup and takes the first entry, which throws
        /// InvalidOperationException if that Guid maps to an empty sequence.
        /// </summary>
        void CheckGuidLookupFromWriteLock()
        {
            var guidLookup = this.GuidLookup;
            if (guidLookup != null && this.IsUsingGuidLookupFromLockedContext)
            {
                var childList = this.List.ToList();
                var childModels = childList.Select(ChildModelFromChildClass).ToList();
                var childElements = Model.ChildElements.ToList();
                var enumerableList = childList.OfType<ICollectionItem>().ToList();
                for (int i = 0; i < enumerableList.Count; i++)
                {
                    ICollectionItem item = enumerableList[i];
                    var index = guidLookup[item.Guid].First();
                }
            }
        }

        /// <summary>
        /// Copies into the existing model instead of swapping the reference, so anything holding
        /// Model keeps the current instance.
        /// </summary>
        protected virtual void SetModel(TModel newModel)
        {
            Model.CopyFrom(newModel);
            OnModelChanged();
        }

        protected virtual void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.SetObjectData(info, context);
        }

        protected virtual bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            return base.SetObjectData(entry, c, context);
        }

        /// <summary>
        /// Calls the base handler directly because this class overrides OnDeserialization with an
        /// empty body.
        /// </summary>
        void LegacyDeserialization()
        {
            base.OnDeserialization(this);
        }

        /// <summary>
        /// Left empty so completion runs only through OnDeserializationComplete.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
        }

        /// <summary>
        /// Takes an array snapshot under the write lock, sets owners internally, notifies that the
        /// children were deserialized, then gives any child whose Owner is still not this list this
        /// owner and calls NotifyAdded on it.
        /// </summary>
        public virtual void OnDeserializationComplete(EventArgs e)
        {
            using (WriteLock)
            {
                var childArray = List.ToArray();

                if (childArray.Any())
                {
                    foreach (var child in childArray)
                    {
                        var childItem = child as ICollectionItem;

                        if (childItem != null)
                        {
                            childItem.SetOwnerInternal(this);
                        }
                    }

                    NotifyChildItemsDeserialized(this);

                    foreach (var child in childArray)
                    {
                        var childItem = child as ICollectionItem;

                        if (childItem != null && !ReferenceEquals(childItem.Owner, this))
                        {
                            childItem.Owner = this;
                            childItem.NotifyAdded();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Children are disposed only when the list is loaded, so an unloaded lazy list is not
        /// built just to be disposed.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (IsLoaded)
            {
                foreach (var child in this.AsReadOnly().OfType<IDisposable>())
                {
                    child.Dispose();
                }
            }

            base.DisposeManagedResources();
        }

        static class SerializationConstants
        {
            public const string Model = "model";
            public const string Children = "children";
        }
    }
}
