/*
 * Describes the slide that represents a question bank. It inherits many authoring, accessibility,
 * player and review contracts, and adds bank-specific members: the bank's Guid, its own Randomize
 * and IncludeCount settings, a publish sync flag and a current quiz variable name. It also carries
 * a per-quiz exclusion list keyed by Guid, plus accessors for the bank's name, info, questions,
 * scene, associated quizzes, player slide references and question slides.
 */
using Bridgewater = Zaldaren.Bridgewater;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Drawing.Imaging;
using System;
using System.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.Quiz
{
    public interface IQuestionBankSlide : IStorylineZoomPanSlideBase, IAssetConsumerSlide, IDocument, IImageContextProvider, IThumbnailSource, IResizeableProvider, IThumbnailFactory, IAccessibleSlide, IIssueProviders, IPlayerContainer, IPlayerProgress, IHasRole, IResetable, IReviewRetryModeVars
    {
        Guid QuestionBankID { get; set; }

        bool Randomize { get; set; }

        int IncludeCount { get; set; }

        bool PublishSynchedWithQuestionBank { get; set; }

        string CurrentQuizVar { get; }

        /// <summary>
        /// ExcludeFromQuizId queries the same Guid list that AddExcludeFromQuizID and
        /// RemoveExcludeFromQuizID edit. Those two match IQuizzableItem's members by signature,
        /// although this interface does not inherit IQuizzableItem.
        /// </summary>
        bool ExcludeFromQuizId(Guid guid);

        string GetQuestionBankName();

        string GetQuestionBankInfo();

        IQuestionBankSlideQuestions GetQuestions();

        IQuestionBankScene GetQuestionBankScene();

        void AddExcludeFromQuizID(Guid id);

        void RemoveExcludeFromQuizID(Guid id);

        IList<Zaldaren.Design.Publish.IQuiz> GetAssociatedQuizzes();

        IList<Bridgewater.Player.Objects.bwSlideRef> GetSlideRefs();

        IEnumerable<IStorylineSlideBase> GetQuestionSlides();
    }
}
