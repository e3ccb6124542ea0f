/*
 * Keeps a cursor's image as an asset in the current project's asset library, storing only the
 * asset Guid and a user-added flag and resolving the asset on demand. Setting an icon creates an
 * asset from the image, and reading the icon asks that asset for its image; both happen under the
 * base SyncRoot lock. Asset replacement, usage counting and GetAssetGuids all work from the stored
 * Guid, so changes go through the Asset setter, which keeps the Guid and the cached asset in step.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;

namespace ElbeLia
{
    [Serializable]
    public sealed class ProjectCursorImageInfo : CursorImageInfo, IProjectCursorImageInfo, IAssetUser, IAssetConsumer
    {
        #region fields

        private bool addedByUser;

        /// <summary>
        /// Persisted identity of the image asset; Guid.Empty means the cursor has no image.
        /// </summary>
        private Guid assetguid = Guid.Empty;
        /// <summary>
        /// Cache filled from assetguid on the first read of Asset; only the Guid is serialized.
        /// </summary>
        private IAsset asset;

        #endregion

        #region ctor's

        public ProjectCursorImageInfo()
        { }

        /// <summary>
        /// Copies the id, hotspot and image from another cursor. The image becomes a new asset in
        /// the current project, so a project must be current.
        /// </summary>
        public ProjectCursorImageInfo(ICursorImageInfo cursor)
        {
            Id = cursor.Id;
            Hotspot = cursor.Hotspot;
            // Holds the source's lock while reading its icon. The container is disposed as soon as
            // SetIcon returns, so the image is used only during that call.
            lock (cursor.SyncRoot)
            {
                using (IImageContainer image = cursor.GetIcon())
                {
                    SetIcon(image?.Image);
                }
            }
        }

        public ProjectCursorImageInfo(ICursorImageInfo cursor, bool addedByUser)
            : this(cursor)
        {
            this.addedByUser = addedByUser;
        }

        public ProjectCursorImageInfo(XElement xelement, IXContext context)
            : base(xelement, context)
        { }

        #endregion

        #region IXSerializable Members

        protected override XName XName
        {
            get { return (XName)"projCur"; }
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xe = base.CreateXElement(writer);

            // Attribute names must match the ones ReadXElement reads. The Guid is also passed to
            // the writer as a media reference, even when it is Guid.Empty.
            xe.Add(new XAttribute((XName)"assetG", assetguid), new XAttribute((XName)"user", addedByUser));

            writer.AddMediaReference(assetguid);
            

            return xe;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            
            // Both attributes are required, because the explicit conversions throw when an
            // attribute is missing.
            assetguid = (Guid)xelement.Attribute((XName)"assetG");
            addedByUser = (bool)xelement.Attribute((XName)"user");
        }

        #endregion

        #region ISerializable members
        private ProjectCursorImageInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("assetguid", assetguid);
            info.AddValue("addedByUser", addedByUser);
        }

        /// <summary>
        /// Called once per serialization entry. Returns true when the base class or one of the two
        /// names here consumes the entry, and false otherwise.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            object o;

            if ((o = Serialization.GetValue(entry, "assetguid")) != null)
            {
                assetguid = (Guid)o;
                return true;
            }

            if (Serialization.GetBoolean(entry, c, "addedByUser", ref addedByUser))
                return true;

            return false;
        }

        #endregion

        public bool AddedByUser
        {
            get { return addedByUser; }
            set { addedByUser = value; }
        }

        public IAssets Assets
        {
            get
            {
                var project = ProjectProvider.Current;
                return project?.Assets;
            }
        }

        public IAsset Asset
        {
            get
            {
                // While no project is current, Assets is null and nothing is cached. A null
                // FindAsset result is not cached either, so a later read tries again.
                if (asset == null && Assets != null)
                {
                    asset = Assets.FindAsset(assetguid);
                }
                return asset;
            }

            set
            {
                // Compares against the resolved asset, not the raw field, so assigning the asset
                // already referenced does nothing. Assigning null resets the Guid to Guid.Empty.
                if (Asset != value)
                {
                    asset = value;
                    assetguid = asset ?.Guid ?? Guid.Empty;
                }
            }
        }

        public Guid AssetGuid { get { return assetguid; } }

        #region IUsesAssets Members

        /// <summary>
        /// Swaps in the new asset only when this cursor references the old one by Guid.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            if (assetguid == replacementAssetInfo.OldAsset.Guid)
            {
                Asset = replacementAssetInfo.NewAsset;
            }
        }

        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            calculator.AddWeakReference(this, assetguid);
        }

        #endregion

        #region IAssetConsumer Members

        public string ConsumerName
        {
            get
            {
                return CaptureResources.Resources.CursorMediaLibraryConsumerName;
            }
        }

        public IndexPath IndexPath
        {
            get
            {
                return IndexPath.Empty;
            }
        }

        public IAssetConsumerSlide ConsumerSlide
        {
            get
            {
                var cursors = ProjectFile.Current.Project as IAssetConsumerSlide;
                return cursors;
            }
        }


        public bool IsContainedWithinScene(object scene)
        {
            return false;
        }

        public bool IsContainedWithinSlide(object slide)
        {
            return false;
        }

        void IAssetConsumer.Navigate()
        { }

        #endregion

        public override IImageContainer GetIcon()
        {
            lock (SyncRoot)
            {
                // Returns null when no asset resolves. Callers dispose the returned container, as
                // the copy constructor and ProjectCursors.FindCursor do.
                var result = Asset?.GetImage(0, false);

                return result;
            }
        }

        public override void SetIcon(Image value)
        {
            lock (SyncRoot)
            {
                // A null image only clears the reference. A non-null one needs Assets, and
                // therefore a current project, and replaces the reference with whatever
                // CreateAsset returns.
                if (value == null)
                {
                    Asset = null;
                    return;
                }
                Asset = Assets.CreateAsset(value, asset => asset.CalculateDisplayName(ConsumerName));
            }
        }

        public IProject Project
        {
            get { return Assets.Project as IProject; }
        }

        public System.Collections.Generic.List<Guid> GetAssetGuids()
        {
            var guids = new System.Collections.Generic.List<Guid>();
            // Yields an empty list when no asset is referenced, and otherwise exactly one Guid.
            if (AssetGuid != Guid.Empty)
            {
                guids.Add(AssetGuid);
            }

            return guids;
        }

        /// <summary>
        /// The same Guid-matched swap as ReplaceAsset, but taking the old Guid directly.
        /// </summary>
        public void UpdateAsset(Guid oldAssetGuid, IAsset newAsset)
        {
            if (AssetGuid == oldAssetGuid)
            {
                Asset = newAsset;
            }
        }
    }
}
