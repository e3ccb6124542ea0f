/*
 * Slide layer tied to a tab through the tabG attribute, which starts as Guid.Empty. Apart from
 * that and its element name, it adds nothing to SlideLayerModel.
 */
using System;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Shapes;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [Schema("TabSldLayer")]
    public sealed class TabSlideLayerModel : SlideLayerModel
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<TabSlideLayerModel>(deep);
        }

        [Schema("tabG")]
        public GuidValue TabGuid { get; set; } = System.Guid.Empty;
    }
}
