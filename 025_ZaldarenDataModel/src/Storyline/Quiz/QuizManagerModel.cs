/*
 * Describes the quiz manager: quiz type, tracking and completion settings, result slide behaviour,
 * and three child elements for question defaults, question banks and quizzes. The scalar settings
 * start at fixed defaults, and the child elements are read and replaced through GetElement,
 * FindElement and SetElement. The XElement constructor fills the object through Load rather than
 * through a base constructor chain.
 */
using Zaldaren.DataModel.Design;
using System;
using System.Xml.Linq;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [ChildElementInfo(typeof(QuestionDefaultsModel))]
    [ChildElementInfo(typeof(QuestionBankScenesModel))]
    [ChildElementInfo(typeof(QuizzesModel))]
    [Schema("quizMgr")]
    public sealed class QuizManagerModel : CollectionItemModel
    {
        [Schema("lmsResultSlideG")]
        public GuidValue LmsResultSlideGuid { get; set; } = System.Guid.Empty;

        [Schema("trackMode")]
        public EnumValue<TrackingMode> TrackingMode { get; set; } = Enums.TrackingMode.Default;
        
        /// <summary>
        /// Marked NotRequired, as QuestionBanks is; Quizzes carries no such mark.
        /// </summary>
        [NotRequired]
        public QuestionDefaultsModel Defaults
        {
            get { return GetElement<QuestionDefaultsModel>(); }
            set { SetElement(value); }
        }

        /// <summary>
        /// Starts at -1 and is separate from SlidesViewedNumber below, which starts at 100 with the
        /// unit Percentage.
        /// </summary>
        [Schema("numView")]
        public Int32Value SlidesViewedToComplete { get; set; } = -1;
        
        [NotRequired]
        public QuestionBankScenesModel QuestionBanks
        {
            // Read with FindElement, unlike Defaults and Quizzes, which use GetElement.
            get { return FindElement<QuestionBankScenesModel>(); }
            set { SetElement(value); }
        }

        public QuizzesModel Quizzes
        {
            get { return GetElement<QuizzesModel>(); }
            set { SetElement(value); }
        }

        [Schema("type")]
        public EnumValue<QuizType> QuizType { get; set; } = Enums.QuizType.Graded;

        [Schema("showResult")]
        public BooleanValue ShowResult { get; set; } = true;

        [Schema("finishAction")]
        public EnumValue<ResultFinishAction> NoResultSlideFinishAction { get; set; } = Enums.ResultFinishAction.CloseWindow;

        [Schema("finishUrl")]
        public StringValue NoResultSlideFinishUrl { get; set; } = "http://";

        [Schema("slidesViewedNumber")]
        public DoubleValue SlidesViewedNumber { get; set; } = 100;

        [Schema("slidesViewedUnit")]
        public EnumValue<SlidesViewedUnit> SlidesViewedUnit { get; set; } = Enums.SlidesViewedUnit.Percentage;

        [Schema("totalSlidesSource")]
        public EnumValue<ProjectSlidesViewedMode> TotalSlidesSource { get; set; } = Enums.ProjectSlidesViewedMode.AllSlidesInProject;

        public QuizManagerModel()
        {
        }

        public QuizManagerModel(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            // Load runs after the property initializers, so values read from the element replace
            // the defaults above.
            Load(element, context);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuizManagerModel>(deep);
        }
    }
}
