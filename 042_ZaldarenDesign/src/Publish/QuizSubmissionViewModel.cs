using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Wpf;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// One quiz in the tracking options: how its result is submitted (from its submit triggers) and
    /// whether those triggers stay on. Knowledge checks (quizzes no trigger submits) can be picked
    /// to be tracked; the choices reach the triggers only in PersistChanges.
    /// </summary>
    internal sealed class QuizSubmissionViewModel : NotifyPropertyChangedSource, IDisposable
    {
        private readonly SubmitTriggerProvider submitTriggerProvider;
        private QuizSubmissionType submissionType;
        private bool enableSubmitTriggers;
        private bool isPendingDeletion;
        private bool isSelectedForEnabling;

        public QuizSubmissionViewModel((IQuiz Quiz, QuizSubmissionType SubmissionType) submittableQuiz, SubmitTriggerProvider submitTriggerProvider)
        {
            this.submitTriggerProvider = submitTriggerProvider;
            Quiz = submittableQuiz.Quiz;
            submissionType = submittableQuiz.SubmissionType;
            enableSubmitTriggers = SubmitTriggers.Any(trigger => trigger.Data.Enabled);
        }

        public IQuiz Quiz { get; }

        public QuizSubmissionType SubmissionType
        {
            get => submissionType;
            private set
            {
                if (submissionType == value)
                    return;

                submissionType = value;
                NotifyPropertiesChanged(nameof(SubmissionType), "SubmissionTypeViewModel");
            }
        }

        /// <summary>Whether the quiz's submit triggers stay enabled.</summary>
        public bool EnableSubmitTriggers
        {
            get => enableSubmitTriggers;
            set
            {
                if (enableSubmitTriggers == value)
                    return;

                enableSubmitTriggers = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>The quiz is no longer submitted: its submit triggers are turned off on persist.</summary>
        public bool IsPendingDeletion
        {
            get => isPendingDeletion;
            set
            {
                if (isPendingDeletion == value)
                    return;

                isPendingDeletion = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>A knowledge check ticked to be tracked from now on.</summary>
        public bool IsSelectedForEnabling
        {
            get => isSelectedForEnabling;
            set
            {
                if (isSelectedForEnabling == value)
                    return;

                isSelectedForEnabling = value;
                NotifyPropertyChanged();
            }
        }

        private List<ITriggerBase> SubmitTriggers => submitTriggerProvider.GetSubmitTriggers(Quiz);

        public bool HasEnabledSubmitTriggers() => EnableSubmitTriggers && !IsPendingDeletion && SubmitTriggers.Count > 0;

        /// <summary>
        /// Tracks a ticked knowledge check: its submit triggers are switched on and its submission
        /// type is computed again from all of them.
        /// </summary>
        public void StartTracking()
        {
            IsPendingDeletion = false;
            EnableSubmitTriggers = true;
            IsSelectedForEnabling = false;
            SubmissionType = submitTriggerProvider.ComputeSubmissionType(Quiz, true);
        }

        /// <summary>Writes the choices into the quiz's submit triggers.</summary>
        public void PersistChanges()
        {
            var enabled = EnableSubmitTriggers && !IsPendingDeletion;
            foreach (var trigger in SubmitTriggers.Where(trigger => trigger.Data.Enabled != enabled))
            {
                trigger.Data.Enabled = enabled;
            }
        }

        public void Dispose()
        {
        }
    }
}
