/*
 * Holds the default quiz question settings: points, attempts, shuffle, skip and feedback flags,
 * all stored in a history-tracked model. Every setter first compares the new value with the
 * current one. Only a real change registers an undo step under a localized label and then writes
 * the model, so assigning the same value leaves the undo history untouched. LegacySetObjectData
 * maps older save-file entries onto the same model fields.
 */
using System.Runtime.Serialization;
using Zaldaren.Design.Quiz;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Undo;
using System;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;

namespace ElbeLia.DataModel.Quiz
{
    /// <summary>
    /// Default settings for quiz questions.
    /// </summary>
    [Serializable]
    public sealed class QuestionDefaults : HistoryCollectionItem<QuestionDefaultsModel>, IQuestionDefaults
    {
        #region Serialization

        /// <summary>
        /// These key strings must match the names used in older save files. ShowFeedbackGraded is
        /// stored under the plain feedback key.
        /// </summary>
        private static class SerializationConstants
        {
            // Legacy serialization must use same version (save files)
            public const string Attempts = "attempts";
            public const string PointsAwarded = "pointsAwarded";
            public const string Shuffle = "shuffle";
            public const string AllowSkip = "allowSkip";
            public const string ShowFeedbackGraded = "showFeedback";
            public const string ShowFeedbackSurvey = "showFeedbackSurvey";
        }

        #endregion

        public QuestionDefaults(QuestionDefaultsModel model) : base(model)
        {
        }
        
        /// <summary>
        /// The default points awarded for a question.
        /// </summary>
        public int PointsAwarded
        {
            get { return Model.PointsAwarded; }
            set
            {
                // Registering undo before the write lets the undo step record the value as it was
                // before the change. Setting 10 when the value is already 10 skips both steps.
                if (Model.PointsAwarded != value)
                {
                    this.RegisterUndo(Properties.CaptureResources.Resources.Points, "PointsAwarded");

                    Model.PointsAwarded = value;
                }
            }
        }

        public InteractionAttempts Attempts
        {
            // The model keeps attempts as an integer value, and the enum is produced by a cast, so
            // a stored number with no matching enum member still comes back as a cast value.
            get { return (InteractionAttempts)Model.Attempts.Value; }
            set
            {
                // The comparison goes through the enum getter, so the change check and the stored
                // integer always use the same conversion.
                if (Attempts != value)
                {
                    this.RegisterUndo(Properties.CaptureResources.Resources.Attempts, "Attempts");

                    // The enum is stored as its integer value, which the getter casts back.
                    Model.Attempts = (int)value;
                }
            }
        }

        public bool Shuffle
        {
            get { return Model.Shuffle; }
            set
            {
                if (Model.Shuffle != value)
                {
                    this.RegisterUndo(Properties.CaptureResources.Resources.Shuffle, "Shuffle");

                    Model.Shuffle = value;
                }
            }
        }

        public bool AllowSkip
        {
            get { return Model.AllowSkip; }
            set
            {
                if (Model.AllowSkip != value)
                {
                    this.RegisterUndo(Properties.CaptureResources.Resources.Skip, "AllowSkip");

                    Model.AllowSkip = value;
                }
            }
        }

        public bool ShowFeedbackGraded
        {
            get { return Model.ShowFeedbackGraded; }
            set
            {
                if (Model.ShowFeedbackGraded != value)
                {
                    // Both feedback setters use the same Feedback label for their undo steps and
                    // differ only in the property name they pass.
                    this.RegisterUndo(Properties.CaptureResources.Resources.Feedback, "ShowFeedbackGraded");

                    Model.ShowFeedbackGraded = value;
                }
            }
        }

        public bool ShowFeedbackSurvey
        {
            get { return Model.ShowFeedbackSurvey; }
            set
            {
                if (Model.ShowFeedbackSurvey != value)
                {
                    this.RegisterUndo(Properties.CaptureResources.Resources.Feedback, "ShowFeedbackSurvey");

                    Model.ShowFeedbackSurvey = value;
                }
            }
        }

        #region Serialization

        /// <summary>
        /// The base class is tried first, then each legacy key in turn. The method stops at the
        /// first match and returns false if no key fits.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;
            
            // Attempts is read without the converter, while the other fields pass it.
            if (entry.GetSimpleValue(SerializationConstants.Attempts, Model.Attempts))
                return true;
           
            if (entry.GetSimpleValue(SerializationConstants.PointsAwarded, c, Model.PointsAwarded))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.Shuffle, c, Model.Shuffle))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.AllowSkip, c, Model.AllowSkip))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.ShowFeedbackGraded, c, Model.ShowFeedbackGraded))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.ShowFeedbackSurvey, c, Model.ShowFeedbackSurvey))
                return true;

            return false;
        }

        #endregion
        
        private QuestionDefaults(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
