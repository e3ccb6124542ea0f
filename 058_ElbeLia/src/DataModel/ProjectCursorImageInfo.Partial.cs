/*
 * Represents a cursor image whose icon is stored as a project asset, with only the asset's guid
 * kept in the model. The copy constructor takes the id and hotspot from another cursor and turns
 * its icon into a new asset through SetIcon. The Asset property resolves the stored guid against
 * the current project's assets on first read and caches the result, and assigning it rewrites the
 * guid. GetIcon and SetIcon both run under SyncRoot. The asset-tracking members report the single
 * guid, or swap the asset when a replacement names the guid this cursor holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.DataModel.Storyline;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.DataModel
{
	[Serializable]
	public sealed class ProjectCursorImageInfo :
		CursorImageInfo<ProjectCursorImageInfoModel>,
		IProjectCursorImageInfo
	{
		/// <summary>
		/// Cache of the resolved asset; it stays null until the Asset getter finds a match or the
		/// setter assigns one.
		/// </summary>
		private IAsset asset;

		public ProjectCursorImageInfo() { }
		
		public ProjectCursorImageInfo(ICursorImageInfo cursor)
		{
			// Id and Hotspot are copied before the icon, so the new asset is created for a cursor
			// that already has its identity.
			Id = cursor.Id;
			Hotspot = cursor.Hotspot;
			
			// The source's SyncRoot is held while its icon is read, and the container is disposed
			// once SetIcon has used its image; a source with no icon passes null and leaves this
			// cursor without an asset.
			lock (((ICollectionItem)cursor).SyncRoot)
			{
				using (var container = cursor.GetIcon())
				{
					this.SetIcon(container == null ? null : container.Image);
				}
			}
		}

		public ProjectCursorImageInfo(ICursorImageInfo cursor, bool addedByUser)
			: this(cursor)
		{
			// Runs after the chained constructor, so AddedByUser is set on a model that already
			// holds the copied icon.
			Model.AddedByUser = addedByUser;
		}

		public ProjectCursorImageInfo(ProjectCursorImageInfoModel model)
			: base(model)
		{ }

		protected override void Write(IXWriter writer)
		{
			base.Write(writer);
			// The media reference is written after the base data, so the asset guid travels with
			// the serialized cursor.
			writer.AddMediaReference(AssetGuid);
		}

		#region Legacy

		private static class SerializationConstants
		{
			public const string AssetGuid = "assetguid";
			public const string AddedByUser = "addedByUser";
		}
		
		#region Legacy deserialization

		private ProjectCursorImageInfo(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
		
		/// <summary>
		/// The base class gets each entry first; true means the entry was consumed here, and false
		/// leaves an unrecognised entry unhandled.
		/// </summary>
		protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			if (base.LegacySetObjectData(entry, c, context)) return true;
			
			object value;
			if ((value = entry.GetValue(SerializationConstants.AssetGuid)) != null)
			{
				Model.AssetGuid = (Guid)value;
				return true;
			}

			if (entry.GetBoolean(c, SerializationConstants.AddedByUser, Model.AddedByUser)) return true;

			return false;
		}
		#endregion // Legacy deserialization
		#endregion // Legacy
		

		#region IProjectCursorImageInfo Implementation

		public bool AddedByUser
		{
			get => Model.AddedByUser;
			set => Model.AddedByUser = value;
		}

		public IAssets Assets => ProjectProvider.Current?.Assets;

		public IAsset Asset
		{
			get
			{
				// A failed lookup leaves the cache null, so the search is repeated on the next
				// read, for example once the asset exists.
				if (asset == null && Assets != null)
				{
					asset = Assets.FindAsset(AssetGuid);
				}
				return asset;
			}
			set
			{
				// The comparison goes through the getter, which may first run the lookup;
				// assigning null stores Guid.Empty in the model.
				if (Asset != value)
				{
					asset = value;
					Model.AssetGuid = asset?.Guid ?? Guid.Empty;
				}
			}
		}
		
		public Guid AssetGuid => Model.AssetGuid;

		public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
		{
			// Cursors whose stored guid differs from the old asset's guid are left unchanged.
			if (Model.AssetGuid == replacementAssetInfo.OldAsset.Guid)
			{
				Asset = replacementAssetInfo.NewAsset;
			}
		}

		public void AddAssetReference(IAssetUsageCalculator calculator)
		{
			calculator.AddWeakReference(this, AssetGuid);
		}

		#endregion // IProjectCursorImageInfo Implementation

		
		#region IAssetConsumer Implementation
		
		public string ConsumerName => CaptureResources.Resources.CursorMediaLibraryConsumerName;
		public IndexPath IndexPath => IndexPath.Empty;
		public IAssetConsumerSlide ConsumerSlide => ProjectFile.Current.Project as IAssetConsumerSlide;

		public bool IsContainedWithinScene(object scene) => false;
		public bool IsContainedWithinSlide(object slide) => false;

		void IAssetConsumer.Navigate() { }
		#endregion // IAssetConsumer Implementation

		#region ICursorImageInfo Members

		public override IImageContainer GetIcon()
		{
			lock (SyncRoot)
			{
				// Returns null when no asset resolves; callers dispose the returned container, as
				// the copy constructor and ProjectCursors.FindCursor do.
				return Asset?.GetImage(0, false);
			}
		}

		public override void SetIcon(Image value)
		{
			lock (SyncRoot)
			{
				// A null image clears both the cached asset and the stored guid instead of
				// creating an asset.
				if (value == null)
				{
					Asset = null;
					return;
				}

				// Every non-null image creates a new asset named from ConsumerName; Assets is used
				// without a null check, so a current project must exist here.
				Asset = Assets.CreateAsset(value, mutableAsset =>
				{
					mutableAsset.CalculateDisplayName(ConsumerName);
					
				});
			}
		}

		#endregion

		public IProject Project => (IProject)Assets.Project;

		public List<Guid> GetAssetGuids()
		{
			var guids = new List<Guid>();

			// An unset guid yields an empty list; otherwise the list holds exactly one guid.
			if (this.AssetGuid != Guid.Empty)
				guids.Add(this.AssetGuid);

			return guids;
		}

		public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
		{
			// Matches by guid alone, unlike ReplaceAsset, which takes the guid from the
			// replacement info.
			if (this.AssetGuid == oldAssetGuid)
				this.Asset = newAsset;
		}
	}
}
