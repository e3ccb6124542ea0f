/*
 * A label and combo box for choosing which quiz result slide the current slide reports to.
 * UpdateCombo rebuilds the entries from the project's quizzes and preselects the result slide of
 * the quiz that already lists this slide as a question. A committed choice moves the slide's
 * question ID between quizzes and keeps the quiz exclusion lists of its interaction or question
 * bank in step. The project and current slide are read fresh from static providers on each call,
 * and in design mode nothing is loaded.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Quiz;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.UI.Quiz.ResultSlide
{
    public sealed class ResultSlidePickerControl : Zaldaren.Windows.Forms.BaseUserControl
    {
        public ResultSlidePickerControl()
        {
            InitializeComponent();

            // Skipped in the designer, where no project is open; UpdateCombo repeats the same
            // check for later calls.
            if (!Zaldaren.Configuration.IDE.DesignMode)
            {
                UpdateUI();
            }

            // SelectionChangeCommitted is raised only for user choices, so setting SelectedItem in
            // UpdateCombo does not rewrite quiz membership.
            comboBoxResSlides.SelectionChangeCommitted += comboBoxResSlides_SelectionChangeCommitted;
        }

        private void comboBoxResSlides_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var slide = comboBoxResSlides.SelectedItem as ResultSlideComboItem;
            if (slide != null)
            {
                var story = StoryFile.CurrentProject;
                var currentSlide = ProjectProvider.CurrentSlide as IStorylineSlideBase;
                var collectionItem = currentSlide.Guid;
                var interaction = currentSlide.GetInteraction();
                // A quiz whose result slide is the chosen one gains this slide as a question and
                // drops its exclusion. Any other quiz that lists the slide loses it and gains an
                // exclusion. Example: the slide is in quiz A (result slide X) and the user picks
                // Y, which belongs to quiz B. A drops the slide and excludes it, and B adds it.
                foreach (var quiz in story.QuizManager.GetQuizzes())
                {
                    var questionIDs = quiz.GetQuestionIDs();
                    if (slide.SlideGuid == quiz.ResultSlideGuid)
                    {
                        if (!questionIDs.Contains(collectionItem))
                        {
                            quiz.AddQuestionID(collectionItem);
                            // The exclusion list is kept on the slide's interaction when one
                            // exists, otherwise on a question bank slide. Any other slide gets
                            // only the question ID change.
                            if (interaction != null)
                            {
                                interaction.RemoveExcludeFromQuizID(quiz.Guid);
                            }
                            else if (currentSlide is IQuestionBankSlide questionbank)
                            {
                                questionbank.RemoveExcludeFromQuizID(quiz.Guid);
                            }
                        }
                    }
                    else if (questionIDs.Contains(collectionItem))
                    {
                        quiz.RemoveQuestionID(collectionItem);
                        if (interaction != null)
                        {
                            interaction.AddExcludeFromQuizID(quiz.Guid);
                        }
                        else if (currentSlide is IQuestionBankSlide questionbank)
                        {
                            questionbank.AddExcludeFromQuizID(quiz.Guid);
                        }
                    }
                }
            }
        }

        public void UpdateUI()
        {
            UpdateCombo();
        }

        private void UpdateCombo()
        {
            if (Zaldaren.Configuration.IDE.DesignMode)
                return;

            var project = StoryFile.CurrentProject;
            var currentslide = ProjectProvider.CurrentSlide as IStorylineSlideBase;

            if (project != null && currentslide != null)
            {
                var results = currentslide.GetInteraction() as IResultsInteraction;
                // The picker is hidden for slides whose interaction is a results interaction, but
                // its entries are still rebuilt below.
                this.labelResSlide.Visible = this.comboBoxResSlides.Visible = results == null;

                // BeginUpdate suppresses repainting during the rebuild, and the finally block
                // still runs EndUpdate after the early return on a match.
                comboBoxResSlides.BeginUpdate();
                try
                {
                    comboBoxResSlides.Items.Clear();

                    foreach (var item in project.QuizManager.GetQuizzes())
                    {
                        // A quiz whose result slide is no longer found in the project gets no
                        // entry.
                        var resSlide = StoryFile.CurrentProject.GetSlide(item.ResultSlideGuid);
                        if (resSlide != null)
                        {
                            this.comboBoxResSlides.Items.Add(new ResultSlideComboItem(resSlide));
                        }
                    }

                    //Change this slide back to no quiz
                    this.comboBoxResSlides.Items.Add(new ResultSlideComboItem(null));

                    // Only quizzes in ResultsSlides mode are searched. If none lists this slide,
                    // current stays Guid.Empty, and any entry whose SlideGuid is empty is
                    // selected.
                    var resultSlide = GetResultSlideFromSlide(currentslide);
                    var current = Guid.Empty;
                    if (resultSlide != null)
                    {
                        current = resultSlide.Guid;
                    }
                    foreach (var item in comboBoxResSlides.Items)
                    {
                        var current2 = item as ResultSlideComboItem;
                        // The first match wins, so when two quizzes share one result slide, the
                        // earlier entry is selected.
                        if (current2.SlideGuid == current)
                        {
                            comboBoxResSlides.SelectedItem = current2;
                            return;
                        }
                    }
                }
                finally
                {
                    comboBoxResSlides.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Returns the result slide of the first ResultsSlides-mode quiz whose question IDs include
        /// the given slide's Guid. It returns null when no such quiz exists or when that result
        /// slide is not a storyline slide.
        /// </summary>
        private IStorylineSlideBase GetResultSlideFromSlide(IStorylineSlideBase slide)
        {
            foreach (var quizz in StoryFile.CurrentProject.QuizManager.GetQuizzes())
            {
                if (quizz.ResultsMode == QuizResultsMode.ResultsSlides) // end of the quiz as a whole
                {
                    var questions = quizz.GetQuestionIDs();
                    foreach (var guid in questions)
                    {
                        if (guid == slide.Guid)
                        {
                            return StoryFile.CurrentProject.GetSlide(quizz.ResultSlideGuid) as IStorylineSlideBase;
                        }
                    }
                }
            }
            return null;
        }

        #region IDispoasble Implementation Region
        /// <summary>
        /// Designer components are disposed only on an explicit Dispose, not from a finalizer, and
        /// always before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components;
        private MetroComboBox comboBoxResSlides;
        private MetroLabel labelResSlide;
        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultSlidePickerControl));
            this.comboBoxResSlides = new MetroComboBox();
            this.labelResSlide = new MetroLabel();
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxResSlides
            // 
            resources.ApplyResources(this.comboBoxResSlides, "comboBoxResSlides");
            this.comboBoxResSlides.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxResSlides.FormattingEnabled = true;
            this.comboBoxResSlides.Name = "comboBoxResSlides";
            // 
            // labelResSlide
            // 
            resources.ApplyResources(this.labelResSlide, "labelResSlide");
            this.labelResSlide.Name = "labelResSlide";
            // 
            // layoutPanel
            // 
            resources.ApplyResources(this.layoutPanel, "layoutPanel");
            this.layoutPanel.Controls.Add(this.labelResSlide, 0, 0);
            this.layoutPanel.Controls.Add(this.comboBoxResSlides, 1, 0);
            this.layoutPanel.Name = "layoutPanel";
            // 
            // ResultSlidePickerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.layoutPanel);
            this.Name = "ResultSlidePickerControl";
            this.layoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
