/*
 * A button stored as tab that links by GUID to a slide layer and to an interaction; both links
 * start as Guid.Empty, and the clone keeps this type.
 */
using System.Runtime.CompilerServices;
using Zaldaren.DataModel.Design.Shapes.Simple.Buttons;
using Zaldaren.DataModel.SimpleTypes;
using System;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [Schema("tab")]
    public sealed class TabShapeModel : ButtonShapeModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<TabShapeModel>(deep);

        [Schema("sldLayerG")]
        public GuidValue SlideLayerGuid { get; set; } = System.Guid.Empty;

        [Schema("intrG")]
        public GuidValue InteractionGuid { get; set; } = System.Guid.Empty;
    }
}
