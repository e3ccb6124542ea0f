namespace Zaldaren.Design.DataModel.Shapes
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Zaldaren.Collections;
	using Zaldaren.Collections.Generic;
	using Zaldaren.DataModel.Collections;
	using Zaldaren.DataModel.Design.Shapes;
	using Zaldaren.Design.Shapes;
	using Zaldaren.Design.Shapes.Layout;
	using Zaldaren.Runtime.Serialization;
	using Zaldaren.Timeline.Interfaces.Model;

	/// <summary>
	/// Maps between the design-time <see cref="ChildItemModel"/> model
	/// and the <see cref="IShape"/> objects
	/// </summary>
	[Serializable]
	public sealed class ChildCollection : ModelCollectionBase<ChildListModel, ChildItemModel, IShape>, IChildCollection
	{
		/// <summary>
		/// Creates an instance of a <see cref="ChildCollection"/>
		/// </summary>
		/// <param name="shape"></param>
		/// <param name="model"></param>
		public ChildCollection(IShape shape, ChildListModel model) : base(model)
		{
			// Children are resolved through this shape's slide, so it must be set before the list
			// is read.
			this.Shape = shape;
		}

		/// <summary>
		/// Used by serialization; the parent shape is not restored here and stays null until
		/// assigned.
		/// </summary>
		private ChildCollection(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
		: base(info, context)
		{
		}

		/// <summary>
		/// Sets the owner of the item to the shapes of the parent shape.
		/// </summary>
		protected override void SetOwner(ICollectionItem childItem)
		{
			// Items are owned by the parent's shape collection, not by this list; with no parent
			// shape the owner becomes null.
			childItem.Owner = this.Shape?.Shapes;
		}

		/// <inheritdoc/>
		protected override bool AllowDups { get { return false; } }

		/// <inheritdoc/>
		protected override void OnInsertComplete(int index, IShape value)
		{
			// The parent link is set before the notification so handlers see the shape already
			// attached.
			value.Parent = this.Shape;

			this.Shape.NotifyChildAdded(value);
		}

		/// <inheritdoc/>
		protected override void OnRemoveComplete(int index, IShape value)
		{
			base.OnRemoveComplete(index, value);

			var shape = value;

			// A shape already moved under another parent keeps that parent and raises no removal
			// notice here.
			if (shape.Parent == this.Shape)
			{
				shape.Parent = null;

				this.Shape.NotifyChildRemoved(shape);
			}
		}

		/// <inheritdoc/>
		public override IReadOnlyList<IShape> AsReadOnly()
		{
			return new ReadOnlyCollection<IShape>(List);
		}

		/// <inheritdoc/>
		public override int Count
		{
			// Counts model entries, so a guid whose shape cannot be resolved still counts, while
			// List skips it.
			get { return Model.ChildElements.OfType<ChildItemModel>().Count(); }
		}

		/// <inheritdoc/>
		public override void Add(IShape item)
		{
			if (item != null)
			{
				// Shapes not yet on a slide are kept as transient so List can still resolve them
				// by guid before the slide knows them.
				if (item.Slide == null ||
					!item.Shapes.Contains(item))
				{
					if (!transientShapes.Contains(item))
					{
						this.transientShapes.Add(item);

						item.SetParent(this.Shape);
					}
				}
			}
			else
			{
				this.transientShapes.Remove(item);
			}

			// Duplicates are refused by guid; adding a shape already present changes nothing.
			if (item != null && IndexOf(item) == -1)
			{
				// Appending always puts the new item at the current end of the model list.
				var index = Count;

				OnChange(CollectionChangeReason.Add, item);
				OnInsert(index, item);

				OnInsertComplete(index, item);
				OnChangeComplete(CollectionChangeReason.Add, item);
			}
		}

		/// <inheritdoc/>
		public override bool Remove(IShape item)
		{
			// A transient shape loses its parent as soon as it is removed, even when the model
			// holds no entry for it.
			if (item != null &&
				transientShapes.Contains(item))
			{
				this.transientShapes.Remove(item);

				item.SetParent(null);
			}

			var index
				= IndexOf(item);

			if (index > -1)
			{
				OnChange(CollectionChangeReason.Remove, item);

				OnRemove(index, item);
				OnRemoveComplete(index, item);

				OnChangeComplete(CollectionChangeReason.Remove, item);
			}

			// Returns false when the item was not found.
			return index > -1;
		}

		/// <inheritdoc/>
		public override int IndexOf(IShape shape)
		{
			if (shape == null)
			{
				return -1;
			}

			return IndexOf(shape.Guid);
		}

		/// <inheritdoc/>
		public override int IndexOf(Guid guid)
		{
			// Lookup is by guid in model order, so the index matches the model rather than
			// resolved shapes.
			return Model.ChildElements.OfType<ChildItemModel>().Select(child => child.Value.Value).ToList().IndexOf(guid);
		}

		/// <inheritdoc/>
		public override bool Contains(IShape shape)
		{
			if (shape == null)
				return false;

			var result
				= Model.ChildElements.OfType<ChildItemModel>().Any(child => child.Value == shape.Guid);

			return result;
		}

		/// <inheritdoc/>
		protected override IEnumerable<IShape> LoadList(IEnumerable<IShape> children = null)
		{
			// Layout is suspended so each loaded child does not trigger its own layout pass;
			// finally makes sure it resumes even on failure.
			Shape.SuspendLayout();

			try
			{
				return base.LoadList(children);
			}
			finally
			{
				Shape.ResumeLayout(false);
			}
		}

		/// <inheritdoc/>
		protected override LightweightList<IShape> List
		{
			get
			{
				// Each model guid is looked up on the slide first, then among transient shapes;
				// guids found in neither are dropped.
				var child = Model.ChildElements.OfType<ChildItemModel>()
					.Select(child => Shape.Slide?.GetShape(child.Value) ?? transientShapes.Find(transientShape => transientShape.Guid == child.Value))
					.Where(child => child != null).ToArray();

				// Reading the list also reattaches every resolved child to this parent.
				child.ForEach(child => child.SetParent(Shape));

				return new LightweightList<IShape>(child);
			}
		}

		/// <inheritdoc/>
		protected override bool IsUsingGuidLookupFromLockedContext => false;

		/// <inheritdoc/>
		protected override IShape CreateChildItem(ChildItemModel childModel)
		{
			// Returns null when there is no parent, no slide or no shape with that guid.
			var result = this.Shape?.Slide?.GetShape(childModel.Value);

			result?.SetParent(this.Shape);

			return result;
		}

		/// <summary>
		/// on change event
		/// </summary>
		/// <param name="reason"></param>
		/// <param name="value"></param>
		protected override void OnChange(CollectionChangeReason reason, IShape value)
		{
			base.OnChange(reason, value);

			// Paired with the ResumeLayout in OnChangeComplete; both are skipped during batch
			// updates.
			if (!IsUpdating)
				Shape?.SuspendLayout();
		}

		/// <inheritdoc/>
		public override void MakeDirty()
		{
			base.MakeDirty();

			Shape?.Shapes?.MakeDirty();
		}

		/// <inheritdoc/>
		protected override void OnChangeComplete(CollectionChangeReason reason, IShape value)
		{
			base.OnChangeComplete(reason, value);

			if (!IsUpdating)
			{
				// Marks this list and the parent's shape collection dirty before layout runs.
				MakeDirty();

				var shape = this.Shape;

				if (shape != null)
				{
					(shape.Shapes?.Layers as ShapeLayers)?.MakeDirty();
					// Layout is initialised and resumed before DoLayout so the arrange pass sees
					// the new child set.
					shape.InitLayout();
					shape.ResumeLayout(false);

					LayoutTransaction.DoLayout
					(
						shape as IArrangedElement,
						value as IArrangedElement,
						"Parent");
				}
			}
		}

		/// <summary>
		/// The parent shape of the child list
		/// </summary>
		public IShape Shape { get; set; }

		/// <summary>
		/// Convenience property for design-time model
		/// </summary>
		public Guid[] Guids
		{
			get
			{
				return Model.ChildElements.OfType<ChildItemModel>().Select(child => child.Value.Value).ToArray();
			}
		}

		/// <summary>
		/// Retrieves the first shape contained in this collection.
		/// </summary>
		public IShape First
		{
			get
			{
				// Guards against an empty list so the indexer is never called with 0 or -1.
				if (Count != 0)
					return this[0];

				return null;
			}
		}

		/// <summary>
		/// Retrieves the last shape contained in this collection.
		/// </summary>
		public IShape Last
		{
			get
			{
				if (Count != 0)
					return this[Count - 1];

				return null;
			}
		}

		/// <summary>
		/// Shapes added before they belong to a slide, kept so guid lookups in List can still find
		/// them.
		/// </summary>
		private List<IShape> transientShapes = new List<IShape>();

		#region ITime

		int IList<ITime>.IndexOf(ITime item)
		{
			return IndexOf(item as IShape);
		}

		void IList<ITime>.Insert(int index, ITime item)
		{
			Insert(index, item as IShape);
		}

		void IList<ITime>.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		ITime IList<ITime>.this[int index]
		{
			get { return this[index] as ITime; }
			// A value that is not an IShape is passed on as null.
			set { this[index] = value as IShape; }
		}

		void ICollection<ITime>.Add(ITime item)
		{
			Add(item as IShape);
		}

		void ICollection<ITime>.Clear()
		{
			Clear();
		}

		bool ICollection<ITime>.Contains(ITime item)
		{
			return Contains(item as IShape);
		}

		void ICollection<ITime>.CopyTo(ITime[] array, int arrayIndex)
		{
			var items = this.ToArray();

			Array.Copy(items, 0, array, arrayIndex, items.Length);
		}

		int ICollection<ITime>.Count
		{
			get { return Count; }
		}

		bool ICollection<ITime>.IsReadOnly
		{
			// Reported as read-only through the ITime view even though Add and Remove still work.
			get { return true; }
		}

		bool ICollection<ITime>.Remove(ITime item)
		{
			return Remove(item as IShape);
		}

		IEnumerator<ITime> IEnumerable<ITime>.GetEnumerator()
		{
			return new ITimeEnumerator(AsReadOnly().OfType<ITime>().ToList());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new ITimeEnumerator(AsReadOnly().OfType<ITime>().ToList());
		}

		#endregion

		/// <summary>
		/// Deserialization ends up here after XmlFromChildClass/FromXmlString
		/// </summary>
		public override void OnModelChanged()
		{
			// OnModelChanged called here is in 'client' state.
		}

		/// <summary>
		/// When pasting in Rapid, a new ChildListModel gets set for the root slide
		/// </summary>
		/// <param name="newModel"></param>
		protected override void SetModel(ChildListModel newModel)
		{
			// Captured before the swap, because List reads from whichever model is current.
			var oldListMinusLocks = List;

			// this will update Model reference, implicitly calling OnModelChanged and mutating our list
			base.SetModel(newModel);

			// rather than create a 'transaction log' when using the childmodels, we can just compare
			// the lists and raise events based on what changed
			// remove things in our old lost that aren't in the new list
			// OnRemove and OnRemoveComplete

			var newListMinusLocks = List;

			foreach (var currentItem in oldListMinusLocks)
			{
				// Index is taken from the old list so removal events report the position the item
				// had.
				var oldIndex = oldListMinusLocks.IndexOf(currentItem);

				if (!newListMinusLocks.Contains(currentItem))
				{
					OnRemove(oldIndex, currentItem);
					OnRemoveComplete(oldIndex, currentItem);
				}
				else
				{
					var newIndex = newListMinusLocks.IndexOf(currentItem);

					// Moves are reported only when the lengths match; otherwise adds and removals
					// account for the shift.
					if (oldIndex != newIndex &&
						oldListMinusLocks.Count == newListMinusLocks.Count)
					{
						// we don't want to invoke this if only one thing changed
						// only relevant to multi-options for a legacy reason
						// we may have removed and added something in a transactional
						// fashion so the index changed, but it's actually still the
						// same length at the end of the day

						OnMove(oldIndex, newIndex, currentItem);

						// CollectionChangeReason.Move
						OnMoveComplete(oldIndex, newIndex, currentItem);
					}
				}
			}

			// things that were in new list but not old list
			foreach (var newItem in newListMinusLocks)
			{
				// dont want location to change if already there (gets cleared below)
				if (!oldListMinusLocks.Contains(newItem))
				{
					// Added items are reported at their position in the new model.
					var newIndex = newListMinusLocks.IndexOf(newItem);

					// simulate an 'add'. this 'insert' implies that it was
					// part of a transaction were records were removed then added
					OnInsert(newIndex, newItem);
					OnInsertComplete(newIndex, newItem);
				}
			}

			// we keep the invariant that each collection item has corresponding model item
			MakeDirty();
		}

		/// <summary>
		/// Mandate - though you may not always use
		/// </summary>
		/// <param name="child"></param>
		/// <returns></returns>
		protected override ChildItemModel ChildModelFromChildClass(IShape child)
		{
			// Reuses an existing model entry for the guid so the model never holds two entries for
			// one shape.
			var childItemModel = Model.ChildElements.OfType<ChildItemModel>().FirstOrDefault(childItemModel => childItemModel.Value == child.Guid);

			if (childItemModel == null)
			{
				childItemModel = new ChildItemModel();
				childItemModel.Value = child.Guid;
			}

			return childItemModel;
		}

		/// <summary>
		/// Removes all items
		/// </summary>
		public void Paste()
		{
			// Clears the model directly, so no per-item removal events are raised.
			Model.RemoveAllChildren();
		}

		/// <inheritdoc/>
		public override void OnDeserializationComplete(EventArgs e)
		{
			// since we may not have been in 'update' state during deserializationn
			MakeDirty();
		}
	}
}
