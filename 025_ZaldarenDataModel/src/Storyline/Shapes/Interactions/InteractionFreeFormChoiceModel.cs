/*
 * Describes one choice of a free-form interaction as a collection item. It holds GUID links to a
 * shape, a matched shape and their main groups, plus a numeric comparison with two operands.
 * Scoring data and text are held as two child elements. Both child types are thin subclasses that
 * give their base element its own schema name and a clone of the right type. Plain values default
 * to empty GUIDs, zero or the none comparison, so a new item links nothing until set.
 */
using System.Runtime.CompilerServices;
using System;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes.Interactions
{
    [ChildElementInfo(typeof(InteractionFreeFormChoiceScoringDataModel))]
    [ChildElementInfo(typeof(InteractionFreeFormChoiceTextModel))]
    [Schema("intrFreeChoice")]
    public sealed class InteractionFreeFormChoiceModel : CollectionItemModel
    {
        /// <summary>
        /// The four GUID links start as Guid.Empty, so a freshly built item carries no real shape
        /// reference until each one is assigned.
        /// </summary>
        [Schema("shpG")]
        public GuidValue ShapeGuid { get; set; } = System.Guid.Empty;

        [Schema("matchShpG")]
        public GuidValue MatchShapeGuid { get; set; } = System.Guid.Empty;

        [Schema("shpMainGrpG")]
        public GuidValue ShapeMainGroupGuid { get; set; } = System.Guid.Empty;

        [Schema("matchShpMainGrpG")]
        public GuidValue MatchShapeMainGuid { get; set; } = System.Guid.Empty;

        /// <summary>
        /// Starts at none, and NumberA and NumberB below both start at 0; the operands are stored
        /// whatever this type is set to.
        /// </summary>
        [Schema("compType")]
        public EnumValue<InteractionNumericCompareType> NumericCompareType { get; set; } = Enums.InteractionNumericCompareType.none;

        [Schema("numA")]
        public DoubleValue NumberA { get; set; } = 0;

        [Schema("numB")]
        public DoubleValue NumberB { get; set; } = 0;

        /// <summary>
        /// Held as a child element rather than a value, so the getter and setter go through the
        /// base class lookup by child type.
        /// </summary>
        public InteractionFreeFormChoiceScoringDataModel ScoringData
        {
            get => GetElement<InteractionFreeFormChoiceScoringDataModel>();
            set => SetElement(value);
        }

        public InteractionFreeFormChoiceTextModel Text
        {
            get => GetElement<InteractionFreeFormChoiceTextModel>();
            set => SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionFreeFormChoiceModel>(deep);
    }

    [Schema("text")]
    public sealed class InteractionFreeFormChoiceTextModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionFreeFormChoiceTextModel>(deep);
    }

    /// <summary>
    /// Subclasses ScoringDataModel only to store it under scoringData and to clone as this type.
    /// </summary>
    [Schema("scoringData")]
    public sealed class InteractionFreeFormChoiceScoringDataModel : ScoringDataModel
    {
        protected override ModelElement CloneModel(bool deep) => this.CloneModel<InteractionFreeFormChoiceScoringDataModel>(deep);
    }
}
