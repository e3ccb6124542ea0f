/*
 * Groups tab-order wrappers by where their shapes sit: base slide, layout, and one list per slide
 * layer or layout layer.
 */
namespace Zaldaren.Design.TabOrder
{
    using System.Collections.Generic;
    using Zaldaren.Model;

    public class TabOrderShapeCollection
    {
        public IList<TabOrderShape> ShapesOnBaseSlide { get; set; }

        public IList<TabOrderShape> ShapesOnLayout { get; set; }

        public IList<TabOrderShape>[] ShapesOnLayers { get; set; }

        public IList<TabOrderShape>[] ShapesOnLayoutLayers { get; set; }
    }
}
