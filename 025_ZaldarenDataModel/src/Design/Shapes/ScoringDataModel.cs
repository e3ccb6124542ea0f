/*
 * Abstract base for scoring data: whether an item is correct, its points, a feedback GUID, and
 * flags for showing feedback and taking part in shuffling. It may also hold an optional branching
 * child.
 */
using Zaldaren.DataModel.SimpleTypes;
using System;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(ShapeBranchingDataModel))]
    public abstract class ScoringDataModel : ModelCompositeElement
    {
        protected ScoringDataModel()
        {
        }

        /// <summary>
        /// The defaults are not correct, 0 points and an empty feedback GUID, while ShowFeedback
        /// and IncludeInShuffle start true.
        /// </summary>
        [SchemaAttribute("correct")]
        public BooleanValue IsCorrect { get; set; } = false;

        [SchemaAttribute("pts")]
        public Int32Value Points { get; set; } = 0;

        [SchemaAttribute("feedBkG")]
        public GuidValue FeedbackGuid { get; set; } = Guid.Empty;

        [SchemaAttribute("showFeedBk")]
        public BooleanValue ShowFeedback { get; set; } = true;

        [SchemaAttribute("shuffle")]
        public BooleanValue IncludeInShuffle { get; set; } = true;

        [NotRequired]
        public ShapeBranchingDataModel BranchingData { get { return GetElement<ShapeBranchingDataModel>(); } set { SetElement(value); } }
    }
}
