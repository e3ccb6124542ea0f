/*
 * Unsealed button stored as strTblBtn and the base of the feedback and result buttons; it adds
 * only the IsTextSet flag, false by default, and a typed clone.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Shapes.Simple.Buttons
{
    [Schema("strTblBtn")]
    public class StringTableButtonShapeModel : ButtonShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<StringTableButtonShapeModel>(deep);

        [Schema("txtSet")]
        public BooleanValue IsTextSet { get; set; } = false;
    }
}
