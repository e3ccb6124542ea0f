/*
 * Attaches per-value metadata to InsertSlideLayout enum fields and offers static lookups for it.
 * Command name, subgroup and image name come from an InsertSlideLayoutData attribute, read by
 * reflection from the enum field of the same name. Titles and descriptions come instead from
 * switch statements over the enum that return localized resource strings. The image lookups build
 * on GetImageId and pass the id on to SR. Layouts with no attribute or no case get an empty
 * string, null or a default value. An enum value with no field at all makes the reflection lookups
 * throw.
 */
using System;
using System.Drawing;
using System.IO;
using ElbeLia.Shared;
using ElbeLia.Shared.Properties;

namespace ElbeLia
{
    /// <summary>
    /// Restricted to fields and allowed once per field, so each enum member carries at most one
    /// instance and the lookups below can take element 0 whenever the array is non-empty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class InsertSlideLayoutData : System.Attribute
    {
        /// <summary>
        /// Values are fixed at construction, and the private setters keep them read-only to callers
        /// reading the attribute back from the enum field.
        /// </summary>
        public InsertSlideLayoutData(InsertSlideSubGroups group, string imageName, string commandName)
        {
            SubGroup = group;
            ImageName = imageName;
            CommandName = commandName;
        }

        public string CommandName { get; private set; }
        /// <summary>
        /// Title and Description always return an empty string on the attribute instance. The text
        /// for a layout comes from the static GetTitle and GetDescription, which switch on the enum
        /// value rather than reading the attribute.
        /// </summary>
        public string Title => string.Empty;
        public string Description => string.Empty;
        public string ImageName { get; private set; }
        public InsertSlideSubGroups SubGroup { get; private set; }

        /// <summary>
        /// Maps a layout to its localized description, and several layouts share text:
        /// ResultSlideGraded, ResultSlideRefreshedGraded and ResultSlideGradedLegacy all fall
        /// through to InteractionTypeResultsDescription. Any value without a case yields an empty
        /// string.
        /// </summary>
        public static string GetDescription(InsertSlideLayout value)
        {
            switch (value)
            {
                case InsertSlideLayout.TrueFalse: return Resources.InteractionTypeTrueFalseDescription;
                case InsertSlideLayout.MultiChoice: return Resources.InteractionTypeMultiChoiceDescription;
                case InsertSlideLayout.MultiResponse: return Resources.InteractionTypeMultiResponseDescription;
                case InsertSlideLayout.FillInTheBlank: return Resources.InteractionTypeFillInTheBlankDescription;
                case InsertSlideLayout.WordBank: return Resources.InteractionTypeWordBankDescription;
                case InsertSlideLayout.MatchingDragDrop: return Resources.InteractionTypeMatchingDragDropDescription;
                case InsertSlideLayout.MatchingDropDown: return Resources.InteractionTypeMatchingDropDownDescription;
                case InsertSlideLayout.SequenceDragDrop: return Resources.InteractionTypeSequenceDragDropDescription;
                case InsertSlideLayout.SequenceDropDown: return Resources.InteractionTypeSequenceDropDownDescription;
                case InsertSlideLayout.Numeric: return Resources.InteractionTypeNumericDescription;
                case InsertSlideLayout.HotSpot: return Resources.InteractionTypeHotSpotDescription;
                case InsertSlideLayout.LikertScale: return Resources.InteractionTypeLikertScaleDescription;
                case InsertSlideLayout.PickOne: return Resources.InteractionTypePickOneDescription;
                case InsertSlideLayout.PickMany: return Resources.InteractionTypePickManyDescription;
                case InsertSlideLayout.WhichWord: return Resources.InteractionTypeWhichWordDescription;
                case InsertSlideLayout.ShortAnswer: return Resources.InteractionTypeShortAnswerDescription;
                case InsertSlideLayout.Essay: return Resources.InteractionTypeEssayDescription;
                case InsertSlideLayout.RankingDragDrop: return Resources.InteractionTypeRankingDragDropDescription;
                case InsertSlideLayout.RankingDropDown: return Resources.InteractionTypeRankingDropDownDescription;
                case InsertSlideLayout.HowMany: return Resources.InteractionTypeHowManyDescription;
                case InsertSlideLayout.FreeFormDragDrop: return Resources.InteractionTypeFreeFormDragDropDescription;
                case InsertSlideLayout.FreeFormPickOne: return Resources.InteractionTypeFreeFormPickOneDescription;
                case InsertSlideLayout.FreeFormPickMany: return Resources.InteractionTypeFreeFormPickManyDescription;
                case InsertSlideLayout.FreeFormTextEntry: return Resources.InteractionTypeFreeFormTextEntryDescription;
                case InsertSlideLayout.FreeFormHotspot: return Resources.InteractionTypeFreeFormHotspotDescription;
                case InsertSlideLayout.FreeFormShortcutKeys: return Resources.InteractionTypeFreeFormShortcutKeyDescription;
                case InsertSlideLayout.CaptureNewSlides: return Resources.CaptureNewSlidesDescription;
                case InsertSlideLayout.ImportSlidesFromPPT: return Resources.ImportSlidesFromPPTDescription;
                case InsertSlideLayout.ImportSlidesFromQM: return Resources.ImportSlidesFromQmDescription;
                case InsertSlideLayout.ImportSlidesFromProject: return Resources.ImportSlidesFromSlDescription;
                case InsertSlideLayout.ImportSlideFromEngage: return Resources.ImportSlidesFromEnDescription;
                // The three graded result layouts share one description, though GetTitle gives the
                // legacy one a separate title.
                case InsertSlideLayout.ResultSlideGraded:
                case InsertSlideLayout.ResultSlideRefreshedGraded:
                case InsertSlideLayout.ResultSlideGradedLegacy: return Resources.InteractionTypeResultsDescription;
                case InsertSlideLayout.ResultSlideRefreshedCombined: return Resources.InteractionTypeCombinedResultsDescription;
                case InsertSlideLayout.ResultSlideSurvey:
                case InsertSlideLayout.ResultSlideRefreshedSurvey:
                case InsertSlideLayout.ResultSlideSurveyLegacy: return Resources.InsertSlideLayoutResultSlideSurveyDesscription;
                case InsertSlideLayout.ResultSlideBlank: return Resources.InsertSlideLayoutResultSlideBlankDescription;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Maps a layout to its localized caption. Question layouts use their TabName resources,
        /// the import layouts use the name of their import source, and CaptureNewSlides reuses the
        /// subgroup caption. Any value without a case yields an empty string.
        /// </summary>
        public static string GetTitle(InsertSlideLayout value)
        {
            switch (value)
            {
                case InsertSlideLayout.TrueFalse: return Resources.InteractionTypeTrueFalseTabName;
                case InsertSlideLayout.MultiChoice: return Resources.InteractionTypeMultiChoiceTabName;
                case InsertSlideLayout.MultiResponse: return Resources.InteractionTypeMultiResponseTabName;
                case InsertSlideLayout.FillInTheBlank: return Resources.InteractionTypeFillInTheBlankTabName;
                case InsertSlideLayout.WordBank: return Resources.InteractionTypeWordBankTabName;
                case InsertSlideLayout.MatchingDragDrop: return Resources.InteractionTypeMatchingDragDropTabName;
                case InsertSlideLayout.MatchingDropDown: return Resources.InteractionTypeMatchingDropDownTabName;
                case InsertSlideLayout.SequenceDragDrop: return Resources.InteractionTypeSequenceDragDropTabName;
                case InsertSlideLayout.SequenceDropDown: return Resources.InteractionTypeSequenceDropDownTabName;
                case InsertSlideLayout.Numeric: return Resources.InteractionTypeNumericTabName;
                case InsertSlideLayout.HotSpot: return Resources.InteractionTypeHotSpotTabName;
                case InsertSlideLayout.LikertScale: return Resources.InteractionTypeLikertScaleTabName;
                case InsertSlideLayout.PickOne: return Resources.InteractionTypePickOneTabName;
                case InsertSlideLayout.PickMany: return Resources.InteractionTypePickManyTabName;
                case InsertSlideLayout.WhichWord: return Resources.InteractionTypeWhichWordTabName;
                case InsertSlideLayout.ShortAnswer: return Resources.InteractionTypeShortAnswerTabName;
                case InsertSlideLayout.Essay: return Resources.InteractionTypeEssayTabName;
                case InsertSlideLayout.RankingDragDrop: return Resources.InteractionTypeRankingDragDropTabName;
                case InsertSlideLayout.RankingDropDown: return Resources.InteractionTypeRankingDropDownTabName;
                case InsertSlideLayout.HowMany: return Resources.InteractionTypeHowManyTabName;
                case InsertSlideLayout.FreeFormDragDrop: return Resources.InteractionTypeFreeFormDragDropTabName;
                case InsertSlideLayout.FreeFormPickOne: return Resources.InteractionTypeFreeFormPickOneTabName;
                case InsertSlideLayout.FreeFormPickMany: return Resources.InteractionTypeFreeFormPickManyTabName;
                case InsertSlideLayout.FreeFormTextEntry: return Resources.InteractionTypeFreeFormTextEntryTabName;
                case InsertSlideLayout.FreeFormHotspot: return Resources.InteractionTypeFreeFormHotspotTabName;
                case InsertSlideLayout.FreeFormShortcutKeys: return Resources.InteractionTypeFreeFormShortcutKeyTabName;
                case InsertSlideLayout.CaptureNewSlides: return Resources.CaptureNewSlidesSubGroup;
                case InsertSlideLayout.ImportSlidesFromPPT: return Resources.PowerPoint;
                case InsertSlideLayout.ImportSlidesFromQM: return Resources.Quizmaker;
                case InsertSlideLayout.ImportSlidesFromProject: return Resources.Storyline;
                case InsertSlideLayout.ImportSlideFromEngage: return Resources.Engage;
                // Unlike GetDescription, the legacy graded and survey result layouts get their own
                // titles below. For example, ResultSlideGradedLegacy returns
                // InsertSlideLayoutLegacyGradedResultSlideTitle rather than the shared result
                // title.
                case InsertSlideLayout.ResultSlideGraded:
                case InsertSlideLayout.ResultSlideRefreshedGraded: return Resources.InsertSlideLayoutResultSlideTitle;
                case InsertSlideLayout.ResultSlideSurvey:
                case InsertSlideLayout.ResultSlideRefreshedSurvey: return Resources.InsertSlideLayoutResultSlideSurveyTitle;
                case InsertSlideLayout.ResultSlideBlank: return Resources.InsertSlideLayoutResultSlideBlankTitle;
                case InsertSlideLayout.ResultSlideGradedLegacy: return Resources.InsertSlideLayoutLegacyGradedResultSlideTitle;
                case InsertSlideLayout.ResultSlideSurveyLegacy: return Resources.InsertSlideLayoutLegacySurveyResultSlideTitle;
                case InsertSlideLayout.ResultSlideRefreshedCombined: return Resources.InsertSlideLayoutCombinedResultSlideTitle;
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Reads the attribute from the enum field whose name matches value.ToString(), and a field
        /// without the attribute yields an empty string. An undefined numeric value has no such
        /// field, so GetField returns null and the chained call throws NullReferenceException.
        /// </summary>
        public static string GetCommandName(InsertSlideLayout value)
        {
            var attributes = (InsertSlideLayoutData[])value
                .GetType()
                .GetField(value.ToString())
                .GetCustomAttributes(typeof(InsertSlideLayoutData), false);

            // AllowMultiple is false, so the array holds zero or one element.
            return attributes.Length > 0
                ? attributes[0].CommandName
                : string.Empty;
        }

        /// <summary>
        /// Uses the same reflection lookup as GetCommandName. A field without the attribute falls
        /// back to InsertSlideSubGroups.None, which GetGroupDescription turns into an empty string.
        /// </summary>
        public static InsertSlideSubGroups GetSubGroup(InsertSlideLayout value)
        {
            var attributes = (InsertSlideLayoutData[])value
                .GetType()
                .GetField(value.ToString())
                .GetCustomAttributes(typeof(InsertSlideLayoutData), false);

            return attributes.Length == 0
                ? InsertSlideSubGroups.None
                : attributes[0].SubGroup;
        }

        /// <summary>
        /// Returns the attribute's ImageName, or an empty string when the field has no attribute.
        /// GetImage and GetImageStream treat that empty id as meaning the layout has no image.
        /// </summary>
        public static string GetImageId(InsertSlideLayout value)
        {
            var attributes = (InsertSlideLayoutData[])value
                .GetType()
                .GetField(value.ToString())
                .GetCustomAttributes(typeof(InsertSlideLayoutData), false);

            return attributes.Length == 0
                ? string.Empty
                : attributes[0].ImageName;
        }

        /// <summary>
        /// Looks up the id once and calls SR.GetTempImage only when the id is non-empty. A layout
        /// without the attribute therefore returns null instead of passing an empty id on, and
        /// callers must handle that null.
        /// </summary>
        public static Image GetImage(InsertSlideLayout value)
        {
            var id = GetImageId(value);
            if (id.Length > 0)
            {
                return ElbeLia.Shared.SR.GetTempImage(id);
            }
            return null;
        }

        /// <summary>
        /// Mirrors GetImage but calls SR.GetTempImageStream. It returns null for a layout with no
        /// image id.
        /// </summary>
        public static Stream GetImageStream(InsertSlideLayout value)
        {
            var id = GetImageId(value);
            if (id.Length > 0)
            {
                return ElbeLia.Shared.SR.GetTempImageStream(id);
            }
            return null;
        }
    }
}
