/*
 * Text box shape tagged "ph" that carries a PlaceholderDefaultsModel child through Defaults. When
 * content is written, it leaves out any TextBoxMarginsModel child and defers every other child to
 * the text box rules.
 */
using Zaldaren.DataModel.Design.Shapes.Controls;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(PlaceholderDefaultsModel))]
    [SchemaAttribute("ph")]
    public sealed class PlaceholderShapeModel : TextBoxShapeModel
    {
        public PlaceholderDefaultsModel Defaults
        {
            get { return GetElement<PlaceholderDefaultsModel>(); }
            set { SetElement(value); }
        }

        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            // The as-cast also matches subclasses of TextBoxMarginsModel, so those are skipped
            // too.
            if (childElement as TextBoxMarginsModel != null)
            {
                return false;
            }
            return base.CanAddChildContent(childElement, writer);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<PlaceholderShapeModel>(deep);
        }
    }
}
