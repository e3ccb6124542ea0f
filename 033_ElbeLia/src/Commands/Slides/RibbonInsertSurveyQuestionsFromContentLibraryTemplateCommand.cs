/*
 * Ribbon commands that insert survey questions from content library templates. The main command
 * narrows the inherited question insert to survey questions: it applies no slide-type filters,
 * keeps only layouts in the SurveyQuestions subgroup, and includes only the SurveyQuestion slide
 * type. The menu variant changes only its label and image, and it hides itself in question view.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.ContentLibrary.View;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Localization;
using Zaldaren.Model;
using ElbeLia.Properties;
using ElbeLia.Shared;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using SlideType = Zaldaren.ThreeSixty.Model.SlideType;
using System.Collections.Generic;

namespace ElbeLia.Commands.Slides
{
    [KeyShortcut(Keys.None)]
    internal class RibbonInsertSurveyQuestionsFromContentLibraryTemplateCommand
        : RibbonInsertQuestionsFromContentLibraryTemplateCommand
    {
        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RibbonInsertSurveyCommandText))]
        public override string Text => ElbeLia.Properties.Resources.RibbonInsertSurveyCommandText;

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RibbonInsertSurveyCommandTransactionName))]
        protected sealed override string TransactionName => ElbeLia.Properties.Resources.RibbonInsertSurveyCommandTransactionName;

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.RibbonInsertSurveyQuestionsCommandToolTip))]
        public sealed override string ToolTipTitle => ElbeLia.Properties.Resources.RibbonInsertSurveyQuestionsCommandToolTip;

        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.SurveyQuestions))]
        public sealed override string Heading => ElbeLia.Properties.Resources.SurveyQuestions;

        /// <summary>
        /// An empty filter list means no slide-type filtering is applied; the restriction comes
        /// from IncludedSlideTypes.
        /// </summary>
        protected sealed override IEnumerable<SlideType> SlideTypeFiltersToApply => Enumerable.Empty<SlideType>();

        /// <summary>
        /// Only layouts whose subgroup is SurveyQuestions are kept from the base list.
        /// </summary>
        protected sealed override IEnumerable<InsertSlideLayout> InsertSlideLayouts =>
            base.InsertSlideLayouts.Where(layout => InsertSlideLayoutData.GetSubGroup(layout) == InsertSlideSubGroups.SurveyQuestions);

        /// <summary>
        /// SurveyQuestion is the only included type, so other question types are not offered here.
        /// </summary>
        protected sealed override IEnumerable<SlideType> IncludedSlideTypes =>
            [SlideType.SurveyQuestion];

        /// <summary>
        /// The image is loaded by file name, unlike the other commands here, which use SharedImages
        /// members.
        /// </summary>
        [Resource(typeof(SharedImages), "NewSurveyQuestion32x32.png")]
        public RibbonInsertSurveyQuestionsFromContentLibraryTemplateCommand()
        {
            QuickAccessKey = "SU";
            Image = SR.GetSharedImage("NewSurveyQuestion32x32.png");
        }
    }

    internal class RibbonInsertSurveyQuestionsFromContentLibraryTemplateMenuCommand :
        RibbonInsertSurveyQuestionsFromContentLibraryTemplateCommand
    {
        [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.SurveyQuestionEllipses))]
        public override string Text => ElbeLia.Properties.Resources.SurveyQuestionEllipses;

        private RibbonInsertSurveyQuestionsFromContentLibraryTemplateMenuCommand()
        {
            Image = SR.GetSharedImage(SharedImages.NewSurveyQuestion16x16);
        }

        /// <summary>
        /// The base update runs first, and the view check is then ANDed into its result.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // This only ever hides the menu item. For example, if the base sets Visible true and
            // View is QuestionView, Visible becomes false. If the base sets it false, it stays
            // false.
            Visible &= View != Zaldaren.Enums.ValueView.QuestionView;
        }
    }
}
