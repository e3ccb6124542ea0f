/*
 * Models the table-of-contents root "toc": a project GUID plus two entry lists, the live entries
 * and the deleted ones, each a TocEntriesModel tree.
 */
using System;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    /// <summary>
    ///     TOC File Root
    /// </summary>
    [ChildElementInfo(typeof(TocEntriesModel))]
    [ChildElementInfo(typeof(TocDeletedEntriesModel))]
    [Schema("toc")]
    public sealed class TocModel : CollectionItemModel
    {

        #region Properties 

        /// <summary>
        /// Marked NotRequired while DeletedEntries is not, though both are read the same way with
        /// GetElement.
        /// </summary>
        [NotRequired]
        public TocEntriesModel Entries
        {
            get => GetElement<TocEntriesModel>();
            set => SetElement(value);
        }

        public TocDeletedEntriesModel DeletedEntries
        {
            get => GetElement<TocDeletedEntriesModel>();
            set => SetElement(value);
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Stays the empty GUID until a project id is assigned.
        /// </summary>
        [Schema("id")]
        public GuidValue ProjectId { get; set; } = System.Guid.Empty;

        #endregion

        #region Implementation

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocModel>(deep);
        }

        #endregion
    }
}
