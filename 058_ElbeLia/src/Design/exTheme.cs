using System;
using Zaldaren.Design;
using Zaldaren.Enums;

namespace ElbeLia.Design
{
    /// <summary>
    /// Extension methods of the <see cref="Zaldaren.Design.ITheme"/> type
    /// specific to Storyline projects.
    /// </summary>
    internal static class exTheme
    {
        /// <summary>
        /// Gets the default feedback <see cref="ILayout"/> for a project of type <see cref="FeedbackSlideType"/>
        /// from the specified <paramref name="master"/> template
        /// or <see langword="null"/>, if the role of that layout has not been defined.
        /// </summary>
        /// <param name="master">The <see cref="IMasterSlide"/> to retrieve the dedicated layout for.</param>
        /// <param name="feedbackType">The feedback layout type of the project.</param>
        /// <returns>
        /// An <see cref="ILayout"/> instance that dictates the presentation style for
        /// the related <see cref="ISlide"/> of the story; otherwise <see langword="null"/>,
        /// if the role of that layout has not been defined.
        /// </returns>
        public static ILayout GetDefaultFeedbackLayout(this IMasterSlide master, FeedbackSlideType feedbackType)
        {
            // The feedback type's enum name is used as the layout role, so renaming an enum member
            // changes which layout is found.
            string layoutRole = Enum.GetName(typeof(FeedbackSlideType), feedbackType);

            return master.GetLayoutForRole(layoutRole);
        }

        /// <summary>
        /// Gets the default feedback <see cref="ILayout"/> for a project of type <see cref="FeedbackSlideType"/>
        /// from the specified <paramref name="feedbackMaster" /> template
        /// or <see langword="null"/>, if the role of that layout has not been defined.
        /// </summary>
        /// <param name="feedbackMaster">The <see cref="IMasterSlide"/> to retrieve the dedicated layout for.</param>
        /// <param name="feedbackType">The feedback layout type of the project.</param>
        /// <returns>
        /// An <see cref="ILayout"/> instance that dictates the presentation style for
        /// the related <see cref="ISlide"/> of the story; otherwise <see langword="null"/>,
        /// if no master is given or the role of that layout has not been defined.
        /// </returns>
        /// <seealso cref="GetDefaultFeedbackLayout(IMasterSlide, FeedbackSlideType)"/>
        public static ILayout? GetDefaultFeedbackLayout(this ITheme theme, FeedbackSlideType feedbackType, IMasterSlide feedbackMaster)
        {
            // A null master gives null instead of throwing; the theme argument is not used.
            if (feedbackMaster == null)
            {
                return null;
            }

            return feedbackMaster.GetDefaultFeedbackLayout(feedbackType);
        }
    }
}
