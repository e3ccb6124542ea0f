/*
 * Leaf element tagged "brnch" that pairs a target GUID with a branching type. It is the optional
 * child of ScoringDataModel and can be built empty or from an XElement.
 */
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Design.Shapes
{
    [SchemaAttribute("brnch")]
    public sealed class ShapeBranchingDataModel : ModelLeafElement
    {
        [SchemaAttribute("brG")]
        public GuidValue BranchGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Defaults to NextSlide, with an empty BranchGuid.
        /// </summary>
        [SchemaAttribute("type")]
        public EnumValue<ShapeBranchingType> BranchingType { get; set; } = ShapeBranchingType.NextSlide;

        public ShapeBranchingDataModel()
        {
        }

        public ShapeBranchingDataModel(XElement element) : base(element)
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShapeBranchingDataModel>(deep);
        }
    }
}
