/*
 * Layout slide with a nullable inheritable hide flag. When its part is written, it asks the writer
 * to create a slide layout part under its own PartId.
 */
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Themes
{
    [Schema("layout")]
    public sealed class LayoutModel : BaseLayoutModel
    {
        [Schema("hideAllInheritable")]
        public BooleanValue HideAllDuringExtendedTimeInheritable { get; set; } = (bool?)null;

        protected override Zaldaren.Package.IModelWriter CreateSlidePartWriter(Zaldaren.Package.IModelWriter writer)
        {
            return writer.AddNewSlideLayoutPart(PartId);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<LayoutModel>(deep);
        }
    }
}
