/*
 * Dialog for editing the labels of a Likert scale. LoadInteractionData copies the shape's scale
 * items into a LikertScaleTranslator shown in a fixed ten-row grid and reads the show-numbers
 * flag. SaveInteractionData writes the non-empty rows and the flag back inside an undo group, so
 * it needs a prior load. Closing the form commits any pending cell edit before a save can read the
 * rows. The form is also the grid's text host provider and opens and closes an edit around each
 * context menu.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Model.Text;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    public sealed partial class LikertScaleForm : BaseDialogForm, ITextHostProvider
    {
        /// <summary>
        /// The interaction
        /// </summary>
        private ILikertInteractionShape interaction;

        /// <summary>
        /// The scale translator
        /// </summary>
        private LikertScaleTranslator trans;

        public LikertScaleForm()
        {
            InitializeComponent();
            Text = Resources.LikertScaleFormText;
            InitGridList();
        }

        /// <summary>
        /// Loads the interaction data.
        /// </summary>
        /// <param name="likertInteraction">The likert interaction.</param>
        public void LoadInteractionData(ILikertInteractionShape likertInteraction)
        {
            // A fresh translator per load; its rows follow the order of ScaleItems.
            trans = new LikertScaleTranslator();

            foreach (var answerItem in likertInteraction.LikertScale.ScaleItems)
            {
                trans.AddItem(answerItem);
            }

            this.gridList.Group = trans;
            checkBoxShowNumbers.Checked = likertInteraction.LikertScale.ShowNumbers;
            // Kept for SaveInteractionData, which dereferences it, so a load must come first.
            this.interaction = likertInteraction;
        }

        /// <summary>
        /// Saves the interaction data.
        /// </summary>
        public void SaveInteractionData()
        {
            using (var undo = interaction.UndoManager.BeginUndoGrouping(Resources.UpdateScale))
            {
                // The scale is registered with the undo group before it is changed, so undo
                // restores the old items and flag.
                undo.Add(interaction.LikertScale);

                // The item list is rebuilt from the rows; a row whose plain text is empty is
                // dropped, so rows "Agree", "", "Disagree" give two items.
                interaction.LikertScale.ScaleItems.Clear();

                // With localization, each row's existing Answer is reused (a new one is attached
                // to the row if it has none) and only its text is updated, keeping its identity;
                // otherwise a new Answer is made for every non-empty row.
                if (Features.Localization.IsAvailable(false))
                {
                    foreach (var (scaleItem, answerItem) in trans.GridListItems.Cast<LikertScaleItemTranslator>()
                        .Where(t => !string.IsNullOrEmpty(Answer.GetPlainText(t.Text)))
                        .Select(t => new { t, a = t.Answer ?? (t.Answer = new Answer()) }).Select(a => (a.t, a.a)))
                    {
                        answerItem.Text = scaleItem.Text;
                        interaction.LikertScale.ScaleItems.Add(answerItem);
                    }
                }
                else
                {
                    foreach (LikertScaleItemTranslator item in trans.GridListItems)
                    {
                        if (!string.IsNullOrEmpty(Answer.GetPlainText(item.Text)))
                        {
                            var answerItem = new Answer
                            {
                                Text = item.Text
                            };
                            interaction.LikertScale.ScaleItems.Add(answerItem);
                        }
                    }
                }

                // The flag is set before UpdateScale so the rebuilt scale uses it.
                interaction.LikertScale.ShowNumbers = checkBoxShowNumbers.Checked;
                interaction.LikertScale.UpdateScale();
            }
        }


        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Commits the cell being edited so its text reaches the translator before the owner
            // calls SaveInteractionData.
            gridList.Commit();
        }


        /// <summary>
        /// Inits the grid list.
        /// </summary>
        private void InitGridList()
        {
            gridList.UseFixedRowCount = true;
            // Always shows ten rows, with no drag reordering.
            gridList.FixedRowCount = 10;
            gridList.AllowDragDrop = false;

            gridList.TextHostProvider = this;
            gridList.TextBox = new SimpleGridListTextBox(this);
            // A single stretching rich-text column; DeleteItemOnNull is set on it.
            GridListColumn[] columns =
            {
                new GridListColumn(Resources.ScaleLabel, LikertScaleItemTranslator.TextId, GridListItemDisplayType.EditableRichtext, 100, GridListColumnWidthType.Stretch) {DeleteItemOnNull = true}
            };

            gridList.Columns = columns;
        }

        /// <summary>
        /// Gets the text host.
        /// </summary>
        /// <param name="textControl">The text control.</param>
        /// <returns></returns>
        public ITextHost GetTextHost(ITextControl textControl)
        {
            // Each text control gets a new host whose context-menu events are routed to the two
            // methods below.
            var host = new GridListTextHost(textControl);

            host.BeforeShowContextMenu += (sender, args) => BeforeShowContextMenu(args.Value);
            host.AfterShowContextMenu += (sender, args) => AfterShowContextMenu(args.Value);

            return host;
        }

        /// <summary>
        /// Befores the context menu POPUP.
        /// </summary>
        /// <param name="textEditor">The text editor.</param>
        internal void BeforeShowContextMenu(ITextEditor textEditor)
        {
            // Only for the grid's own text box, an edit is begun so the menu works on the cell
            // being edited.
            if (ReferenceEquals(textEditor.Control, gridList.TextBox))
            {
                this.gridList.BeginEdit();
            }
        }

        /// <summary>
        /// Afters the context menu POPUP.
        /// </summary>
        /// <param name="textEditor">The text editor.</param>
        internal void AfterShowContextMenu(ITextEditor textEditor)
        {
            // Triggers and hyperlinks are detached from every editor once the menu closes.
            textEditor.TriggerProvider = null;
            textEditor.Hyperlinks = null;
            textEditor.Triggers = null;

            if (ReferenceEquals(textEditor.Control, gridList.TextBox))
            {
                gridList.EndEdit();

                // Focus goes back to the grid text box only when it can take it.
                if (gridList.TextBox.CanFocus)
                {
                    gridList.TextBox.Focus();
                }
            }
        }


        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The translator made by LoadInteractionData is disposed with the form.
            if (disposing && trans != null)
            {
                trans.Dispose();
                trans = null;
            }
            base.Dispose(disposing);
        }
    }
}
