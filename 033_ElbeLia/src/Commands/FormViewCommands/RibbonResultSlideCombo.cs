/*
 * Shows a ribbon combo that ties the current storyline slide to one quiz's result slide.
 * UpdateCombo rebuilds the list from every quiz in Questions results mode whose result slide still
 * resolves, appends a None item and checks the entry for the quiz that already lists the slide.
 * Picking an entry writes back to every quiz: the matching quiz gains the slide's Guid as a
 * question ID and the others lose it. The exclude-from-quiz IDs are updated at the same time, on
 * the slide's interaction shape or, failing that, on a question bank slide.
 */
using System;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using ElbeLia;
using ElbeLia.Forms.FormView;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Slides;


using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.Commands.FormViewCommands
{
    internal sealed class RibbonResultSlideCombo : RibbonComboBox
    {
        private const int DropDownWidth = 70;
        private const int ItemHeight = 26;
        private const int DropDownExtraHeight = 1;
        /// <summary>
        /// Recreated on each rebuild that has both a project and a storyline slide. It is the
        /// fallback that SetCheckedItem checks when no listed result slide matches.
        /// </summary>
        private RibbonResultSlideComboItem noneItem;
        public RibbonResultSlideCombo()
        {
            DisplaySize = new Size(DropDownWidth, 22);
        }

        /// <summary>
        /// Besides the drop-down size, every item's minimum width is reset so that the items fill
        /// the drop-down width.
        /// </summary>
        private void SetDropDownSize(Size size)
        {
            DropDownSize = size;
            foreach (RibbonResultSlideComboItem item in Items)
            {
                item.ResetWidth(size.Width);
            }

        }

        public void UpdateCombo()
        {
            // EndUpdate sits in the finally block so the combo leaves update mode even if reading
            // the project throws.
            this.BeginUpdate();
            // Starts at 27 and grows by 26 for each listed quiz; the None item adds nothing. For
            // example, two qualifying quizzes give 27 + 52 = 79.
            int height = 27;
            int width = DropDownWidth;
            try
            {
                // Without a current project or storyline slide the list stays empty and only the
                // size is reset.
                Items.Clear();
                var story = StoryFile.CurrentProject;
                var slide = ProjectProvider.CurrentSlide as IStorylineSlideBase;
                if (story != null && slide != null)
                {
                    foreach (IQuiz quiz in story.QuizManager.GetQuizzes())
                    {
                        // A quiz whose result slide no longer resolves, or whose results are not
                        // its questions, is skipped, so it adds neither an item nor height.
                        ISlide relatedSlide = StoryFile.CurrentProject.GetSlide(quiz.ResultSlideGuid);

                        if (relatedSlide != null && quiz.ResultsMode == QuizResultsMode.Questions)
                        {
                            RibbonResultSlideComboItem comboItem = new RibbonResultSlideComboItem(relatedSlide);
                            if (comboItem.DesiredWidth > width)
                            {
                                width = comboItem.DesiredWidth;
                            }

                            this.Items.Add(comboItem);
                            height += ItemHeight;
                        }
                    }

                    // None is always appended last, after the quiz result slides.
                    this.noneItem = new RibbonResultSlideComboItem(null);
                    this.Items.Add(this.noneItem);
                    this.SetCheckedItem(slide);
                }

                this.SetDropDownSize(new Size(this.CalculatedDropDownWidth, height));
            }
            finally
            {
                EndUpdate();
            }
        }

        private void SetCheckedItem(IStorylineSlideBase slide)
        {
            IStorylineSlideBase resultSlide = GetResultSlideFromSlide(slide);
            Guid guid = Guid.Empty;
            if (resultSlide != null)
            {
                guid = resultSlide.Guid;
            }

            foreach (RibbonResultSlideComboItem item in Items)
            {
                // With no result slide the Guid is Empty, which matches the None item's SlideGuid.
                if (item.SlideGuid == guid)
                {
                    item.Checked = true;
                    this.SelectedItem = item;
                    return;
                }
            }

            // Reached when the slide's result slide is not among the listed items.
            this.noneItem.Checked = true;
            this.SelectedItem = this.noneItem;
        }

        /// <summary>
        /// Only quizzes in Questions results mode count. The first quiz listing the slide's Guid
        /// wins.
        /// </summary>
        private IStorylineSlideBase GetResultSlideFromSlide(IStorylineSlideBase slide)
        {
            foreach (IQuiz quiz in StoryFile.CurrentProject.QuizManager.GetQuizzes())
            {
                if (quiz.ResultsMode == QuizResultsMode.Questions)
                {
                    foreach (Guid guid in quiz.GetQuestionIDs())
                    {
                        if (guid == slide.Guid)
                        {
                            // The as cast yields null when the result slide no longer exists or is
                            // not a storyline slide, so the None item ends up checked.
                            return StoryFile.CurrentProject.GetSlide(quiz.ResultSlideGuid) as IStorylineSlideBase;
                        }
                    }
                }
            }

            return null;
        }

        protected override void OnSelectedItemChanged(EventArgs e)
        {
            base.OnSelectedItemChanged(e);
            if (SelectedItem is RibbonResultSlideComboItem item)
            {
                var story = StoryFile.CurrentProject;
                var slide = ProjectProvider.CurrentSlide as IStorylineSlideBase;
                if (slide != null)
                {
                    // The slide's own Guid is the question ID stored in each quiz.
                    var qz = slide.Guid;
                    // Exclusions are kept on the slide's interaction shape when it has one,
                    // otherwise on a question bank slide, otherwise nowhere.
                    var shape = slide.GetInteraction();
                    foreach (IQuiz quiz in story.QuizManager.GetQuizzes())
                    {
                        var list = quiz.GetQuestionIDs();
                        // Every quiz is visited, whatever its results mode. Choosing result slide
                        // R adds the slide only to the quiz whose ResultSlideGuid is R; choosing
                        // None, whose Guid is Empty, removes it from every quiz with a non-empty
                        // result slide Guid.
                        if (item.SlideGuid == quiz.ResultSlideGuid)
                        {
                            //Add To question ids
                            if (!list.Contains(qz))
                            {
                                // The ID is added only when absent, and the quiz's exclusion is
                                // cleared alongside it.
                                quiz.AddQuestionID(qz);

                                if (shape != null)
                                {
                                    shape.RemoveExcludeFromQuizID(quiz.Guid);
                                }
                                else if (slide is IQuestionBankSlide bankSlide)
                                {
                                    bankSlide.RemoveExcludeFromQuizID(quiz.Guid);
                                }
                            }
                        }
                        else
                        {
                            //remove from question ids
                            if (list.Contains(qz))
                            {
                                // Removal is mirrored by excluding the slide from that quiz.
                                quiz.RemoveQuestionID(qz);
                                
                                if (shape != null)
                                {
                                    shape.AddExcludeFromQuizID(quiz.Guid);
                                }
                                else if (slide is IQuestionBankSlide bankSlide)
                                {
                                    bankSlide.AddExcludeFromQuizID(quiz.Guid);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
