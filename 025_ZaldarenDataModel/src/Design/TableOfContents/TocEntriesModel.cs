/*
 * Models the "entryLst" composite holding table-of-contents entries of six kinds; since each
 * TocEntryModel owns its own TocEntriesModel, entries nest into a tree. The deleted-entries list
 * derives from this class and reuses its child kinds.
 */
using Zaldaren.DataModel.Package;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    [ChildElementInfo(typeof(TocEntryModel))]
    [ChildElementInfo(typeof(TocHeaderEntryModel))]
    [ChildElementInfo(typeof(TocSceneEntryModel))]
    [ChildElementInfo(typeof(TocSlideEntryModel))]
    [ChildElementInfo(typeof(TocSlideDrawEntryModel))]
    [ChildElementInfo(typeof(TocQuizMakerSlideEntryModel))]
    [Schema("entryLst")]
    public class TocEntriesModel : ModelCompositeElement
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocEntriesModel>(deep);
        }

        #endregion


    }
}
