/*
 * Concrete text box shape named "textBox": adds a hyperlinks child to the text base and is
 * unsealed, so drawing shapes inherit both the hyperlinks and the text children.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(HyperlinksModel))]
    [SchemaAttribute("textBox")]
    public class TextBoxShapeModel : TextBoxBaseShapeModel
    {
        public HyperlinksModel Hyperlinks
        {
            get
            {
                return this.GetElement<HyperlinksModel>();
            }
            set
            {
                this.SetElement<HyperlinksModel>(value);
            }
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return this.CloneModel<TextBoxShapeModel>(deep);
        }
    }
}
