/*
 * List element "textStyles" holding TextStyleModel items, with a "modified" flag defaulting to
 * false; cloning returns a TextStylesModel.
 */
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.TextStyles
{
    [ChildElementInfo(typeof(TextStyleModel))]
    [Schema("textStyles")]
    public sealed class TextStylesModel : ModelListElement
    {
        #region Properties 

        /// <summary>
        /// A separate flag from the IsModified of the hyperlink styles that TextStyleModel checks.
        /// </summary>
        [Schema("modified")]
        public BooleanValue IsModified { get; set; } = false;

        #endregion

        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TextStylesModel>(deep);
        }

        #endregion
    }
}
