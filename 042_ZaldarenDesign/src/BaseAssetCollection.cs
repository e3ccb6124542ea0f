/*
 * Holds a history-tracked list of assets of one kind for an owner object. When the list is written
 * out, GetListToPersist keeps only the assets that an AssetPersistenceCalculator reports as in
 * use, unless Fixup is set. That calculator is handed to the current project provider through
 * IAssetUser.AddAssetReference. Lookups scan the read-only view by Guid or by asset type, and
 * disposal detaches and disposes every asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    [Serializable]
    abstract class BaseAssetCollection<T> : HistoryCollectionBase<T>, IAssetList where T : class, IAsset
    {
        /// <summary>
        /// Set only by the owner constructor or the setter, so copied and XML-loaded collections
        /// start with it null.
        /// </summary>
        object owner;

        public object Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }

        public IAssets Assets
        {
            get
            {
                return owner as IAssets;
            }
        }

        /// <summary>
        /// Depends on the owner implementing IAssets, since Assets is null otherwise.
        /// </summary>
        public IProjectFile ProjectFile
        {
            get
            {
                return Assets.ProjectFile;
            }
        }

        internal bool Fixup { get; set; }

        protected override List<T> GetListToPersist(IXWriter writer)
        {
            var listToPersist = base.GetListToPersist(writer);

            // With Fixup set, every asset from the base list is kept unfiltered.
            if (Fixup)
            {
                return listToPersist;
            }

            // Only save assets being used
            if (listToPersist != null && listToPersist.Count > 0)
            {
                // A null calculator means no current project provider, and the list is saved
                // unfiltered.
                var calculator = CreateAssetPersistenceCalculator(writer);

                if (calculator != null)
                {
                    listToPersist = listToPersist
                        .Where(asset => calculator.AssetIsInUse(asset))
                        .ToList();
                }
            }

            return listToPersist;
        }

        private int reentrancyCount = 0;

        private AssetPersistenceCalculator<T> CreateAssetPersistenceCalculator(IXWriter writer)
        {
            if(ProjectProvider.Current == null)
            {
                return null;
            }

            var calculator = new AssetPersistenceCalculator<T>(writer);
            try
            {
                // Only the outermost call registers its calculator. A call that reenters while
                // AddAssetReference runs sees 2 and gets an unregistered calculator. The finally
                // block lowers the count even if registration throws.
                if (Interlocked.Increment(ref reentrancyCount) == 1)
                {
                    ((IAssetUser)ProjectProvider.Current).AddAssetReference(calculator);
                }
            }
            finally
            {
                Interlocked.Decrement(ref reentrancyCount);
            }

            return calculator;
        }

        protected T FindBaseAsset(Guid guid)
        {
            // Linear scan that returns the first asset with a matching Guid, or null.
            foreach (var item in AsReadOnly())
            {
                Guid itemGuid = item.Guid;

                if (itemGuid.Equals(guid))
                {
                    return item;
                }
            }

            return null;
        }

        public T FindAssetByGuid(Guid guid)
        {
            return FindBaseAsset(guid);
        }

        /// <summary>
        /// Gets the assets of the given types.
        /// </summary>
        public IList<T> GetAssets(params AssetType[] assetType)
        {
            var shapes = AsReadOnly();
            var list = new List<T>();
            foreach (var shape in shapes)
            {
                // An asset is added once per matching entry, so passing (A, A) lists each type-A
                // asset twice. Passing no types yields an empty list.
                foreach (AssetType asset in assetType)
                {
                    if (shape.AssetType == asset)
                    {
                        list.Add(shape);
                    }
                }
            }
            return list.AsReadOnly();
        }

        protected BaseAssetCollection(object owner)
        {
            this.owner = owner;
        }

        protected BaseAssetCollection(BaseAssetCollection<T> other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {

        }

        protected BaseAssetCollection(XElement xelement, IXContext context)
            : base(xelement, context)
        {

        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        protected BaseAssetCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }

        protected override void DisposeManagedResources()
        {
            // Walks backward, clearing each asset's owner before disposing it, then runs the base
            // cleanup.
            for (int i = Count - 1; i >= 0; i--)
            {
                this[i].SetOwnerInternal(null);
                this[i].Dispose();
            }

            base.DisposeManagedResources();
        }
    }
}
