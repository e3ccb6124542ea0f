/*
 * Ties each InsertSlideSubGroups enum field to its parent InsertSlideGroups value through an
 * InsertSlideSubGroupData attribute, and supplies localized captions for subgroups. GetGroup reads
 * the attribute by reflection from the enum field named by the value. GetGroupDescription switches
 * on the value to pick a resource string.
 */
using System;
using ElbeLia.Shared.Properties;

namespace ElbeLia
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class InsertSlideSubGroupData : System.Attribute
    {
        /// <summary>
        /// imageName defaults to an empty string, so fields marked only with a group carry an empty
        /// ImageName rather than null.
        /// </summary>
        public InsertSlideSubGroupData(InsertSlideGroups group, string imageName = "")
        {
            ImageName = imageName;
            Group = group;
        }

        public string Description => string.Empty;
        public string ImageName { get; private set; }
        public InsertSlideGroups Group { get; private set; }

        /// <summary>
        /// A subgroup field without the attribute is reported as belonging to
        /// InsertSlideGroups.All. As with the layout lookups, an undefined numeric value has no
        /// field, and the call throws.
        /// </summary>
        public static InsertSlideGroups GetGroup(InsertSlideSubGroups value)
        {
            var attributes = (InsertSlideSubGroupData[])value
                .GetType()
                .GetField(value.ToString())
                .GetCustomAttributes(typeof(InsertSlideSubGroupData), false);

            return attributes.Length == 0
                ? InsertSlideGroups.All
                : attributes[0].Group;
        }

        /// <summary>
        /// None and ImportSlidesSubGroup both return an empty string, as does any unlisted value.
        /// The three result-slide subgroups share the InsertSlideGroupsResultSlides caption.
        /// </summary>
        public static string GetGroupDescription(InsertSlideSubGroups value)
        {
            switch (value)
            {
                case InsertSlideSubGroups.None: return string.Empty;
                case InsertSlideSubGroups.BasicContentLayouts: return Resources.InsertSlideSubGroupsBasicContentLayouts;
                case InsertSlideSubGroups.GradedQuestions: return Resources.InsertSlideSubGroupsGradedQuestions;
                case InsertSlideSubGroups.SurveyQuestions: return Resources.InsertSlideGroupsSurveyQuestions;
                case InsertSlideSubGroups.FreeformQuestions: return Resources.InsertSlideGroupsFreeformQuestions;
                case InsertSlideSubGroups.QuestionBankQuestions: return Resources.InsertSlideGroupsQuestionBankQuestions;
                case InsertSlideSubGroups.CaptureNewSlidesSubGroup: return Resources.CaptureNewSlidesSubGroup;
                case InsertSlideSubGroups.CapturedVideoSlidesSubGroup: return Resources.CapturedVideoSlidesSubGroup;
                case InsertSlideSubGroups.CapturedViewSlidesSubGroup: return Resources.CapturedViewSlidesSubGroup;
                case InsertSlideSubGroups.CapturedTrySlidesSubGroup: return Resources.CapturedTrySlidesSubGroup;
                case InsertSlideSubGroups.CapturedTestSlidesSubGroup: return Resources.CapturedTestSlidesSubGroup;
                case InsertSlideSubGroups.SlideTemplates: return Resources.InsertSlideGroupsSlideTemplates;
                case InsertSlideSubGroups.ImportSlidesSubGroup: return string.Empty;
                case InsertSlideSubGroups.ResultSlidesSubGroup:
                case InsertSlideSubGroups.ResultSlidesRefreshedSubGroup:
                case InsertSlideSubGroups.ResultSlidesLegacySubGroup: return Resources.InsertSlideGroupsResultSlides;
                default: return string.Empty;
            }
        }
    }
}
