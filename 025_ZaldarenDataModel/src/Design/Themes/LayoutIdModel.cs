
/*
 * Leaf text element that names one layout part by id, stored as "sldId" and read by
 * LayoutsModel.LoadParts.
 */
namespace Zaldaren.DataModel.Design.Themes
{
    ///<summary>
    /// Layout reference.
    ///</summary>
    [Schema("sldId")]
    public sealed class LayoutIdModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LayoutIdModel>(deep);
        }
    }
}
