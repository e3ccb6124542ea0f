/*
 * Holds a project's cursors in a model-backed collection, wrapping each child model in a
 * ProjectCursorImageInfo when the base asks for an item. Cursors can be found by id or by
 * comparing icon images, and removal also disposes the removed cursor. Asset replacement and usage
 * counting are passed on to every cursor in turn. As an asset consumer the collection itself
 * reports no name, no slide and no containment.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

using Zaldaren.Collections;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Media;
using Zaldaren.DataModel.Storyline;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.DataModel
{
	[Serializable]
	public sealed class ProjectCursors
		: ModelCollectionBase<ProjectCursorsModel, ProjectCursorImageInfoModel, IProjectCursorImageInfo>,
		IProjectCursors
	{
		public ProjectCursors()
		{ }

		public ProjectCursors(ProjectCursorsModel model)
			: base(model)
		{ }

		private ProjectCursors(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		
		/// <summary>
		/// The base collection calls this for each child model, so every item is a
		/// ProjectCursorImageInfo sharing that model.
		/// </summary>
		protected override IProjectCursorImageInfo CreateChildItem(ProjectCursorImageInfoModel childModel)
		{
			return new ProjectCursorImageInfo(childModel);
		}
		
		#region IProjectCursors Implementation

		public IProjectCursorImageInfo FindCursor(Guid id)
		{
			return Find(item => item.Id == id);
		}

		public void RemoveCursor(Guid guid)
		{
			// An unknown guid gives null and nothing happens; a found cursor is removed from the
			// collection before it is disposed.
			var cursor = FindCursor(guid);
			if (cursor != null)
			{
				Remove(cursor);
				cursor.Dispose();
			}
		}

		#endregion // IProjectCursors Implementation

		#region IAssetUser Implementation
		public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
		{
			ForEach(cursor => cursor.ReplaceAsset(replacementAssetInfo));
		}

		public void AddAssetReference(IAssetUsageCalculator calculator)
		{
			ForEach(cursor => cursor.AddAssetReference(calculator));
		}

		/// <summary>
		/// The collection names no consumer of its own; each cursor registers itself through
		/// AddAssetReference.
		/// </summary>
		string IAssetConsumer.ConsumerName => null;
		IndexPath IAssetConsumer.IndexPath => IndexPath.Empty;
		IAssetConsumerSlide IAssetConsumer.ConsumerSlide => null;
		bool IAssetConsumer.IsContainedWithinScene(object scene) => false;
		bool IAssetConsumer.IsContainedWithinSlide(object slide) => false;
		void IAssetConsumer.Navigate() { }

		#endregion

		public ICursorImageInfo FindCursor(Image icon)
		{
			// Each candidate's icon is loaded from its asset and compared by image content, so the
			// cost grows with the number of cursors.
			return Find(item =>
			{
				using (var container = item.GetIcon())
				{
					// The container is disposed after each comparison; a cursor with no asset
					// gives a null container here and never matches.
					return container != null && ImagingHelper.IsEqual(container.Image, icon);
				}
			});
		}
	}
}
