/*
 * A header navigation button, stored as intrHdrNavBtn, that inherits the interaction GUID from its
 * base and adds a navigation action that defaults to Next.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("intrHdrNavBtn")]
    public sealed class InteractionHeaderNavButtonShapeModel : InteractionHeaderButtonBaseShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionHeaderNavButtonShapeModel>(deep);

        [Schema("nav")]
        public EnumValue<InteractionHeaderNavAction> NavigationAction { get; set; } = InteractionHeaderNavAction.Next;
    }
}
