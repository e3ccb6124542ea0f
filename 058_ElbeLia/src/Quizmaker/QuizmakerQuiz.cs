/*
 * Quiz variant for Quizmaker with two review flags: whether correct and incorrect marks are shown
 * when reviewing a passed attempt or a failed one. It saves under the qm-quiz element. It carries
 * the flags through copy construction, XML attributes and legacy SerializationInfo entries, each
 * time after the base quiz has handled its own data. Changing either flag marks the current
 * project file dirty.
 */
using Zaldaren;
using Zaldaren.Design.Publish;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace ElbeLia.Quizmaker
{
    [Serializable]
    public sealed class QuizmakerQuiz : Quiz.Quiz, IQuizmakerQuiz
    {
        public const string LocalName = "qm-quiz";

        /// <summary>
        /// Both flags start true, so a quiz built from a story and result slide shows the marks
        /// until they are turned off.
        /// </summary>
        private bool showCorrectIncorrectInReviewFailed = true;
        private bool showCorrectIncorrectInReviewPassed = true;

        protected override XName XName => LocalName;

        public override bool ShowCorrectIncorrectInReviewPassed
        {
            get => showCorrectIncorrectInReviewPassed;
            set
            {
                var changed = showCorrectIncorrectInReviewPassed != value;
                showCorrectIncorrectInReviewPassed = value;

                // Only a real change marks the file dirty, so setting the same value twice does
                // nothing more. With no current project file, the value is still stored.
                if (changed && (Zaldaren.Design.ProjectFile.Current != null))
                {
                    Zaldaren.Design.ProjectFile.Current.MakeDirty(false);
                }
            }
        }

        public override bool ShowCorrectIncorrectInReviewFailed
        {
            get => showCorrectIncorrectInReviewFailed;
            set
            {
                var changed = showCorrectIncorrectInReviewFailed != value;
                showCorrectIncorrectInReviewFailed = value;

                if (changed && (Zaldaren.Design.ProjectFile.Current != null))
                {
                    Zaldaren.Design.ProjectFile.Current.MakeDirty(false);
                }
            }
        }

        public QuizmakerQuiz(Story story, Zaldaren.Design.ISlideBase resultSlide) : base(story, resultSlide)
        {
        }

        /// <summary>
        /// Copies the flags straight from the fields, bypassing the setters, so making a copy never
        /// marks the project dirty.
        /// </summary>
        public QuizmakerQuiz(QuizmakerQuiz other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            showCorrectIncorrectInReviewPassed = other.showCorrectIncorrectInReviewPassed;
            showCorrectIncorrectInReviewFailed = other.showCorrectIncorrectInReviewFailed;
        }

        private QuizmakerQuiz(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public QuizmakerQuiz(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);

            xelement.Add(new XAttribute("showCorrectIncorrectInReviewPassed", showCorrectIncorrectInReviewPassed),
                         new XAttribute("showCorrectIncorrectInReviewFailed", showCorrectIncorrectInReviewFailed));

            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // Both attributes must be present, because a missing one or an unparsable value makes
            // the bool cast throw.
            showCorrectIncorrectInReviewPassed = (bool)xelement.Attribute("showCorrectIncorrectInReviewPassed");
            showCorrectIncorrectInReviewFailed = (bool)xelement.Attribute("showCorrectIncorrectInReviewFailed");
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Entries the base recognizes are handled first. The two flag names are then tried in
            // turn, and false reports an entry that no one claimed.
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }
            else
            {
                if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "showCorrectIncorrectInReviewPassed", ref showCorrectIncorrectInReviewPassed))
                {
                    return true;
                }
                if (Zaldaren.Runtime.Serialization.Serialization.GetBoolean(entry, c, "showCorrectIncorrectInReviewFailed", ref showCorrectIncorrectInReviewFailed))
                {
                    return true;
                }
            }

            return false;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Written under the same names that SetObjectData matches, so saving and reloading
            // restores both flags.
            info.AddValue("showCorrectIncorrectInReviewPassed", showCorrectIncorrectInReviewPassed);
            info.AddValue("showCorrectIncorrectInReviewFailed", showCorrectIncorrectInReviewFailed);
        }
    }
}
