/*
 * Shared base for the question-link commands. It reads the selection from the single
 * QuestionBankGridListUserControl instance and turns it into a GridListSlideTranslator, then into
 * that translator's interaction shape, then into the shape's slide, and each step returns null
 * when the one before it did. It also finds the items just before and just after the selection
 * within the selected group. GridList yields null when no control instance exists.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;
using GridListSlideTranslator = ElbeLia.UI.Interaction.FormView.GridListSlideTranslator;

namespace ElbeLia.Ribbon.Popups
{
    public abstract class LinkQuestionBaseCommand : BaseCommand
    {
        public GridListSlideTranslator GetSelectedData()
        {
            if (QuestionBankGridListUserControl.Instance is not null)
            {
                return QuestionBankGridListUserControl.Instance.GridList.SelectedItem as GridListSlideTranslator;
            }

            return null;
        }

        /// <summary>
        /// Walks the selected group in order and keeps the last translator seen before the item
        /// whose ID matches the selection. For items A, B, C with B selected it returns A; for the
        /// first item it returns null. If no ID matches, it returns the group's last item. An item
        /// that is not a translator resets the result to null.
        /// </summary>
        public GridListSlideTranslator GetPreviousDataInGroup()
        {
            GridListSlideTranslator data = null;

            GridList gridList = QuestionBankGridListUserControl.Instance.GridList;

            IGridListGroup currentGroup = gridList.SelectedGroup;
            IGridListItem currentItem = gridList.SelectedItem;

            foreach (IGridListItem item in currentGroup.GridListItems)
            {
                if (item.ID == currentItem.ID)
                    break;

                data = item as GridListSlideTranslator;
            }

            return data;
        }

        /// <summary>
        /// Matches the selection by reference, not by ID, and returns the item right after it. For
        /// A, B, C with B selected it gives C; for the last item, or when nothing matches, it gives
        /// null.
        /// </summary>
        public GridListSlideTranslator GetNextDataInGroup()
        {
            GridListSlideTranslator data = null;

            GridList gridList = QuestionBankGridListUserControl.Instance.GridList;

            IGridListGroup currentGroup = gridList.SelectedGroup;
            IGridListItem currentItem = gridList.SelectedItem;

            bool next = false;

            foreach (IGridListItem item in currentGroup.GridListItems)
            {
                if (next)
                {
                    data = item as GridListSlideTranslator;
                    break;
                }

                if (item == currentItem)
                    next = true;

            }

            return data;
        }

        public IInteractionBaseShape GetSelectedInteraction()
        {
            GridListSlideTranslator data = GetSelectedData();
            if (data is null)
            {
                return null;
            }

            return data.Interaction;
        }

        public IStorylineSlideBase GetSelectedSlide()
        {
            IInteractionBaseShape interaction = GetSelectedInteraction();
            if (interaction is null)
            {
                return null;
            }

            // The slide is cast with as, so a slide that is not an IStorylineSlideBase gives null.
            return interaction.Slide as IStorylineSlideBase;
        }

        protected virtual GridList GridList => QuestionBankGridListUserControl.Instance?.GridList;
    }
}
