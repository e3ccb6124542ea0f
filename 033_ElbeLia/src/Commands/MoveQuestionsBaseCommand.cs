/*
 * Shared base for commands that move questions in the question bank grid list. Each helper reads
 * the grid list again through a virtual property, and when it is null the helpers return an empty
 * list or false, or do nothing.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Forms;

using Zaldaren.Design.Commands;
using Zaldaren.Drawing;

using ElbeLia.Quiz;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;
using GridListSlideTranslator = ElbeLia.UI.Interaction.FormView.GridListSlideTranslator;


namespace ElbeLia.Commands
{
    public abstract class MoveQuestionsBaseCommand : BaseCommand
    {
        /// <summary>
        /// Null when no question bank control instance exists; virtual so a subclass can point the
        /// helpers at another grid list.
        /// </summary>
        protected virtual GridList GridList => QuestionBankGridListUserControl.Instance?.GridList;

        protected List<GridListSlideTranslator> GetSelectedItems()
        {
            var selected = new List<GridListSlideTranslator>();

            if(this.GridList != null)
            {
                // Selected entries that are not slide translators are skipped, so the result can
                // be shorter than the selection.
                foreach(object o in this.GridList.SelectedItems)
                {
                    if(o is GridListSlideTranslator item)
                    {
                        selected.Add(item);
                    }
                }
            }

            return selected;
        }

        protected void MoveItems(bool up)
        {
            if(this.GridList != null)
            {
                this.GridList.MoveSelectedItems(up);
            }
        }

        protected bool CanMoveItems(bool up)
        {
            // Requires exactly one selected item; with two selected this is false even if the grid
            // list itself could move them.
            return this.GridList != null && this.GridList.SelectedItems.Count == 1 && this.GridList.CanMoveSelectedItems(up);
        }
    }
}
