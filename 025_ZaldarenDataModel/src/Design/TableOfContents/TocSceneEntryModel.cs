/*
 * Models a scene entry, schema "tocSceneEntry", adding nothing to TocEntryModel; cloning keeps
 * this sealed type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.TableOfContents
{
    [Schema("tocSceneEntry")]
    public sealed class TocSceneEntryModel : TocEntryModel
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TocSceneEntryModel>(deep);
        }

        #endregion
    }
}
