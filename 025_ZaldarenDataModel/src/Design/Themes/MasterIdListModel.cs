using Zaldaren.DataModel.Design.Slides;
using System.Collections.Generic;

namespace Zaldaren.DataModel.Design.Themes
{
    ///<summary>
    /// Slide Master Id List.
    ///</summary>
    [Schema("mstrIdLst")]
    public sealed class MasterIdListModel : SlideIdListModel
    {
        /// <summary>
        /// Clone goes through the generic helper so the copy keeps this concrete type.
        /// </summary>
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<MasterIdListModel>(deep);
        }
    }
}
