/*
 * Models a "sldId" leaf text element with no added members; cloning keeps the SlideIdModel type.
 */
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Slides
{
    [Schema("sldId")]
    public sealed class SlideIdModel : ModelLeafTextElement
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SlideIdModel>(deep);
        }

        #endregion
    }
}
