using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Shapes.Simple.Buttons
{
    /// <summary>
    /// A feedback button's text comes from a string table, and its kind is fixed by Initialize
    /// rather than set afterwards.
    /// </summary>
    public interface IFeedBackButtonShape : IStringTableButtonShape
    {
        /// <summary>
        /// Gets the type of the feedback button.
        /// </summary>
        /// <value>
        /// The type of the feedback button.
        /// </value>
        FeedBackButtons FeedbackButtonType { get; }

        /// <summary>
        /// Initializes the specified slide.
        /// </summary>
        /// <param name="slide">The slide.</param>
        /// <param name="buttonType">Type of the button.</param>
        void Initialize(ISlideBase slide, FeedBackButtons buttonType);

    }

    /// <summary>
    /// IsTextSet tells apart text chosen by the user from the default string-table text, so
    /// defaults do not overwrite edits.
    /// </summary>
    public interface IStringTableButtonShape : IButtonShape
    {
        bool IsTextSet { get; set; }
    }
}
