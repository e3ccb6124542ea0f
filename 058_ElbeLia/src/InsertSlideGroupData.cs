using System;
using System.Reflection;
using ElbeLia.Shared.Properties;

namespace ElbeLia
{
    /// <summary>
    /// Attach Image and Description attributes to command bar commands.
    /// </summary>
    public sealed class InsertSlideGroupData : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertSlideGroupData"/> class.
        /// </summary>
        /// <param name="imageName">The image name.</param>
        public InsertSlideGroupData(string imageName)
        {
            ImageName = imageName;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description 
        {
            // Always returns an empty string; group descriptions come from GetGroupDescription.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the name of the image.
        /// </summary>
        /// <value>
        /// The name of the image.
        /// </value>
        public string ImageName { get; private set; }

        /// <summary>
        /// Gets the description of a given group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>The group description.</returns>
        public static string GetGroupDescription(InsertSlideGroups group)
        {
            // Groups without a listed resource, including any value outside the enum, return an
            // empty string.
            return group switch
            {
                InsertSlideGroups.All => Resources.InsertSlideGroupsAll,
                InsertSlideGroups.ContentSlides => Resources.InsertSlideGroupsContentSlides,
                InsertSlideGroups.InteractiveSlides => Resources.InsertSlideGroupsInteractiveSlides,
                InsertSlideGroups.QuizQuestions => Resources.InsertSlideGroupsQuizQuestions,
                InsertSlideGroups.SurveyQuestions => Resources.InsertSlideGroupsSurveyQuestions,
                InsertSlideGroups.FreeformQuestions => Resources.InsertSlideGroupsFreeformQuestions,
                InsertSlideGroups.QuestionBankQuestions => Resources.InsertSlideGroupsQuestionBankQuestions,
                InsertSlideGroups.CaptureSlides => Resources.InsertSlideGroupsCaptureSlides,
                InsertSlideGroups.SlideTemplates => Resources.InsertSlideGroupsSlideTemplates,
                InsertSlideGroups.ImportSlides => Resources.InsertSlideGroupsImportSlides,
                InsertSlideGroups.ResultSlides => Resources.InsertSlideGroupsResultSlides,
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Gets the name of the image for a given group.
        /// </summary>
        /// <param name="group">The group to get the icon for.</param>
        /// <returns>The absolute image path.</returns>
        public static string GetImageName(InsertSlideGroups group)
        {
            // Reads the InsertSlideGroupData attribute on the enum field; GetField returns null
            // for a value that has no named field, which would throw here.
            var groupAttributes = (InsertSlideGroupData[])group.GetType()
                .GetField(group.ToString())
                .GetCustomAttributes(typeof(InsertSlideGroupData), false);

            // A group with no attribute gives an empty image name; when there are several, only
            // the first is used.
            return groupAttributes.Length == 0 ? string.Empty : groupAttributes[0].ImageName;
        }
    }
}
