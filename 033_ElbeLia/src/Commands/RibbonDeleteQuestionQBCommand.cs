/*
 * Ribbon command that deletes the questions selected in the question bank grid. OnUpdate enables
 * it only while the grid has a real selected item. The Text and ToolTipTitle getters switch
 * between singular and plural forms depending on how many items are selected. OnExecute gathers
 * the selected slides, then closes each slide's open tab, detaches the slide from its scene and
 * deletes it, all as one undo step.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Properties;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.UI.Quiz;
using System.Collections.Generic;

namespace ElbeLia.Commands
{
    public class RibbonDeleteQuestionQBCommand : BaseCommand
    {
        internal RibbonDeleteQuestionQBCommand()
        {
            // The complement of ProjectEvent.None sets every flag bit that None does not, so the
            // command reacts to project events broadly.
            Events = ~ProjectEvent.None;
            Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Delete16);
        }

        /// <summary>
        /// The singular form is used when the command is disabled or at most one item is selected.
        /// For example, 3 selected items with the command enabled give the plural form.
        /// </summary>
        public override string Text =>
            !Enabled || SelectedItemsCount <= 1
                ? Properties.Resources.DeleteAndQuestion
                : Properties.Resources.DeleteAndQuestions;

        public override string ToolTipTitle =>
            !Enabled || SelectedItemsCount <= 1
                ? Properties.Resources.DeleteQuestionToolTip
                : Properties.Resources.DeleteQuestionsToolTip;

        /// <summary>
        /// Yields 0 when no question bank control instance exists, so the Text and ToolTipTitle
        /// getters fall back to the singular form.
        /// </summary>
        private int SelectedItemsCount => QuestionBankGridListUserControl.Instance?.GridList.SelectedItems.Count ?? 0;

        protected override void OnExecute(params object[] values)
        {
            var questionBankPage = QuestionBankGridListUserControl.Instance;
            if (questionBankPage is null) return;

            // Every deletion below falls inside this group, so one undo restores all the deleted
            // questions.
            using (UndoManager.BeginUndoGrouping(Properties.Resources.DeleteQuestion))
            {
                // Slides are collected into a separate list before any deletion, so the removal
                // loop does not enumerate the grid's selection while slides are being removed.
                var selectedSlides = new List<ISlide>();
                foreach (var item in questionBankPage.GridList.SelectedItems)
                {
                    // Items that are not slide translators, or that have no slide, are skipped.
                    if (item is GridListSlideTranslator translaor && translaor.Slide != null)
                        selectedSlides.Add(translaor.Slide);
                }

                foreach (var slide in selectedSlides)
                {
                    // An open editor tab for the slide is closed before the slide is removed.
                    var tabPage = MainForm.GetSlidePage(slide as ISlidePage);
                    if (tabPage != null)
                        MainForm.TabControl.ClosePage(tabPage);

                    // The slide is detached from its scene's slide list first, then deleted.
                    slide.Scene.Slides.Remove(slide);
                    slide.Delete();

                    ProjectProvider.CurrentSlide = null;
                }
            }
        }

        protected override void OnUpdate()
        {
            // Starts disabled and turns enabled only when the check below passes.
            Enabled = false;
            Visible = true;

            var questionBankPage = QuestionBankGridListUserControl.Instance;
            if (questionBankPage != null)
            {
                // Requires a selected item that is not the grid's empty placeholder. This test
                // uses SelectedItem, while the text getters use the count of SelectedItems.
                Enabled = questionBankPage.GridList.SelectedItem != null && !(questionBankPage.GridList.SelectedItem is EmptyDisplayItem);
            }

            // Refreshing after Enabled changes lets the ribbon pick up the singular or plural
            // text.
            Refresh();
        }
    }
}
