/*
 * Holds a project's cursors in a history-tracked collection, rebuilds each child from XML as a
 * ProjectCursorImageInfo, and looks cursors up by id or by image. Asset replacement and usage
 * counting are forwarded to every cursor, while the collection itself answers the asset-consumer
 * queries with empty values. Removing a cursor or disposing the collection disposes the cursors
 * involved.
 */
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ElbeLia
{
    [Serializable]
    public sealed class ProjectCursors : HistoryCollectionBase<IProjectCursorImageInfo>, IProjectCursors
    {
        #region ctor's

        public ProjectCursors()
        {
        }

        public ProjectCursors(ProjectCursors other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public ProjectCursors(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
        private ProjectCursors(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region CreateChildItem overrides

        /// <summary>
        /// Each child read from XML is rebuilt as a ProjectCursorImageInfo.
        /// </summary>
        protected override IProjectCursorImageInfo CreateChildItem(XElement xelement, IXContext context)
        {
            return new ProjectCursorImageInfo(xelement, context);
        }

        #endregion

        #region DisposeManagedResources overrides

        protected override void DisposeManagedResources()
        {
            // Walks backwards over a read-only view, detaching each cursor from this owner before
            // disposing it. Only then does the base class release its own resources.
            var list = AsReadOnly();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].SetOwnerInternal(null);
                list[i].Dispose();
            }

            base.DisposeManagedResources();
        }
        #endregion

        #region IProjectCursors Members

        public IProjectCursorImageInfo FindCursor(Guid id)
        {
            // Matches on the cursor Id; RemoveCursor treats a null result as not found.
            var ci = Find(item => item.Id == id);
            return ci;
        }

        public void RemoveCursor(Guid guid)
        {
            var cur = FindCursor(guid);
            if (cur != null)
            {
                // Removes the cursor before disposing it, so the collection never holds a disposed
                // cursor. An unknown Guid does nothing.
                Remove(cur);
                cur.Dispose();
            }
        }

        #endregion

        #region IUsesAssets Membesr

        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            this.ForEach(cursor => cursor.ReplaceAsset(replacementAssetInfo));
        }

        #endregion

        #region IAssetsTaken Members

        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            this.ForEach(cursor => cursor.AddAssetReference(calculator));
        }

        #endregion

        #region IAssetConsumer Members

        /// <summary>
        /// The collection is not a consumer in its own right: it has no name, an empty index path
        /// and no slide, is never inside a scene or slide, and Navigate does nothing.
        /// </summary>
        string IAssetConsumer.ConsumerName
        {
            get { return null; }
        }

        IndexPath IAssetConsumer.IndexPath
        {
            get { return IndexPath.Empty; }
        }

        IAssetConsumerSlide IAssetConsumer.ConsumerSlide
        {
            get
            {
                return null;
            }
        }

        bool IAssetConsumer.IsContainedWithinScene(object scene)
        {
            return false;
        }

        bool IAssetConsumer.IsContainedWithinSlide(object slide)
        {
            return false;
        }

        void IAssetConsumer.Navigate()
        { }

        #endregion

        #region Methods
        /// <summary>
        /// Compares each cursor's icon with the given image through ImagingHelper.IsEqual,
        /// disposing every icon container it fetches. Cursors without an icon never match.
        /// </summary>
        public ICursorImageInfo FindCursor(System.Drawing.Image icon)
        {
            return Find(item =>
            {
                using (var img = item.GetIcon())
                {
                    return img != null && Zaldaren.Drawing.Imaging.ImagingHelper.IsEqual(img.Image, icon);
                }
            });
        }
        #endregion
    }
}
