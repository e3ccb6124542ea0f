/*
 * Names a zoom-pan region: a rectangle child holding the bounds, and a guid stored under "g". The
 * XElement constructor forwards to the base so the region can be built from stored XML.
 */
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;
using System.Xml.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Timeline
{
    [Schema("rect")]
    [ChildElementInfo(typeof(ZoomPanBoundsRectangleModel))]
    public class ZoomPanBoundsModel : ModelCompositeElement
    {
        public ZoomPanBoundsRectangleModel Bounds
        {
            get { return GetElement<ZoomPanBoundsRectangleModel>(); }
            set { SetElement(value); }
        }

        /// <summary>
        /// Each new instance gets a fresh guid from Guid.NewGuid, so bounds created separately
        /// start with different ids.
        /// </summary>
        [Schema("g")]
        public GuidValue Guid { get; set; } = System.Guid.NewGuid();

        public ZoomPanBoundsModel()
        {
        }

        public ZoomPanBoundsModel(XElement element)
            : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ZoomPanBoundsModel>(deep);
        }
    }
}
