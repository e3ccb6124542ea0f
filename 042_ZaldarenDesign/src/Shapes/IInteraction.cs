/*
 * Interactive shape that adds editability on insert, the name of an enabling variable, tab-order
 * settings for its children and tab stops, a drag/drop check for shapes and per-sub-slide
 * feedback-text notification.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Ai;
using Zaldaren.Design.TabOrder;

namespace Zaldaren.Design.Shapes
{
    public interface IInteraction : IShape, IReviewRetryModeVars
    {
        #region Properties

        bool EditableOnInsert { get; }
        string InteractionEnabledVar { get; }
        TabOrderSortingMode TabOrderChildSortingMode { get; }
        InteractionTabStopBehavior TabStopBehavior { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true if the shape is drag/drop interactive
        /// </summary>
        bool ShapeIsDragDropInteractive(IShape shape);

        /// <summary>
        /// Takes the sub-slide whose feedback text changed, together with the new text.
        /// </summary>
        void NotifyFeedbackTextChanged(ISubSlide subSlide, string text);
        #endregion
    }
}
