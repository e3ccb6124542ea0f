/*
 * Models one table-of-contents entry with a name, reference and correlation GUIDs, an expanded
 * flag that defaults to true, and its own child entry list, which makes the table recursive.
 */
using System;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    [ChildElementInfo(typeof(TocEntriesModel))]
    [Schema("tocEntry")]
    public class TocEntryModel : CollectionItemModel
    {
        #region Properties 

        [Schema("name")]
        public StringValue Name { get; set; }

        /// <summary>
        /// The empty GUID is the default for both GUIDs until one is assigned.
        /// </summary>
        [Schema("refG")]
        public GuidValue ReferenceGuid { get; set; } = System.Guid.Empty;

        [Schema("corG")]
        public GuidValue CorrelationGuid { get; set; } = System.Guid.Empty;

        [Schema("expanded")]
        public BooleanValue IsExpanded { get; set; } = true;

        public TocEntriesModel Entries
        {
            get => GetElement<TocEntriesModel>();
            set => SetElement(value);
        }

        #endregion

        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocEntryModel>(deep);
        }

        #endregion


    }
}
