/*
 * Edits a free-form question, where each choice row stands for a shape on the slide. The
 * constructor puts a drop-down combo into the choices grid. Moving through combo entries or
 * changing the selected grid row highlights the matching shape on stage through the HighlightStage
 * overloads. The Add and Delete buttons change the item list and then redraw the grid.
 * LoadInteraction runs InitGridList before the base load, so the combo column and the fixed row
 * count are in place when the items arrive. Edits to choice text share one undo step with the glow
 * and group-id changes on the shape.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Resources;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using IShape = Zaldaren.Design.IShape;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    public class FreeFormQuestionControlBase : QuestionControlBase
    {
        private IContainer components;
        protected ZaldarenButton buttonAdd;
        protected ZaldarenButton buttonDelete;

        public FreeFormQuestionControlBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor only builds the designer layout. This one also wires the
        /// combo, the grid and the buttons. buttonAdd is hidden here, so only Delete is visible in
        /// PanelBelowMain.
        /// </summary>
        public FreeFormQuestionControlBase(IInteractionBaseShape interaction) : base(interaction)
        {
            InitializeComponent();
            PanelTopHidden.Hide();
            MetroComboBox cb = new MetroComboBox();
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            ChoicesGridList.ComboBox = cb;
            cb.HighlightIndexChanged += cb_HighlightIndexChanged;
            cb.VisibleChanged += CbVisibleChanged;
            ChoicesGridList.SelectedItemChanged += ChoicesGridListSelectedItemChanged;
            buttonAdd.Image = StockResources.GetSharedImage(StockImages.Add16);
            buttonDelete.Image = StockResources.GetSharedImage(StockImages.Delete16);
            buttonAdd.Click += ButtonAddClick;
            buttonDelete.Click += ButtonDeleteClick;
            buttonAdd.Hide();
            PanelBelowMain.Show();
        }

        void cb_HighlightIndexChanged(object sender, HighlightIndexChangedArgs e)
        {
            HighlightStage(e.Combo, e.Index);
        }

        private void CbVisibleChanged(object sender, EventArgs eventArgs)
        {
            UpdateHighlight();
        }


        /// <summary>
        /// Only acts while a choice row is selected. On the interaction-text or matching-text
        /// column, each value in the row with that column's DataID that wraps a FreeFormItemValue
        /// has its shape highlighted. Any other column clears the highlight with null. With a row
        /// but no selected column, the method returns and leaves the highlight as it was.
        /// </summary>
        private void UpdateHighlight()
        {
            GridListChoiceTranslator translator = ChoicesGridList.SelectedItem as GridListChoiceTranslator;
            if (translator != null)
            {
                GridListColumn c = ChoicesGridList.SelectedColumn;
                if (c != null)
                {
                    if (c.DataID == "dataIDInteractionText" || c.DataID == "dataIDMatchingText")
                    {
                        foreach (GridListItemValue v in translator.Values)
                        {
                            if (v.DataID == c.DataID)
                            {
                                GridListChoiceItemValue itemValue = v as GridListChoiceItemValue;
                                if (itemValue != null)
                                {
                                    FreeFormItemValue value = itemValue.Value as FreeFormItemValue;
                                    if (value != null)
                                    {
                                        HighlightStage(value.Shape);
                                    }
                                }
                            }
                        }
                        return;
                    }
                    HighlightStage(null);
                }
                return;
            }
            HighlightStage(null);
        }

        private void ChoicesGridListSelectedItemChanged(object sender, EventArgs eventArgs)
        {
            UpdateHighlight();
        }

        /// <summary>
        /// The buttons are null until InitializeComponent runs, so a size change raised before that
        /// must skip them.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (buttonAdd != null)
            {
                buttonAdd.Refresh();
            }
            if (buttonDelete != null)
            {
                buttonDelete.Refresh();
            }
        }

        /// <summary>
        /// Removes the selected row's translator from the grid group. Nothing happens unless a
        /// choice row is selected.
        /// </summary>
        private void ButtonDeleteClick(object sender, EventArgs e)
        {
            GridListChoiceTranslator translator = ChoicesGridList.SelectedItem as GridListChoiceTranslator;
            if (translator != null)
            {
                ChoicesGridList.Group.RemoveItem(translator);
                ChoicesGridList.UpdateGrid();
            }
        }

        private void ButtonAddClick(object sender, EventArgs e)
        {
            InteractionData.AddItem();
            ChoicesGridList.UpdateGrid();
        }

        protected override void OnChoiceTextChanged(ChoiceEventArgs args)
        {
            // The text change and the shape updates below go into one undo group, so a single undo
            // reverts both.
            using (Interaction.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.EditChoice, null))
            {
                base.OnChoiceTextChanged(args);
                PersistChoiceStates(args.Choice);
            }
        }

        /// <summary>
        /// Only free-form choices whose ShapeGuid resolves to a shape on the slide get the glow and
        /// a group id. Other choices are ignored.
        /// </summary>
        protected virtual void PersistChoiceStates(IScoringDataProvider choice)
        {
            IInteractionFreeFormChoice ffc = choice as IInteractionFreeFormChoice;
            if (ffc != null)
            {
                IShape shape = Interaction.Slide.GetShape(ffc.ShapeGuid);
                if (shape != null)
                {
                    AddStateIfMissing(shape);
                    Interaction.AddGroupId(shape);
                }
            }
        }

        /// <summary>
        /// Applies the selected glow whenever the interaction is free-form. For any other
        /// interaction type it does nothing.
        /// </summary>
        protected void AddStateIfMissing(IShape shape)
        {
            IFreeFormInteractionBaseShape freeFormInteraction = Interaction as IFreeFormInteractionBaseShape;
            if (freeFormInteraction != null)
            {
                freeFormInteraction.ApplySelectedGlow(shape);
            }
        }

        /// <summary>
        /// Counts the slide shapes that can be choices. Interaction shapes, grouped shapes,
        /// non-visual shapes and videos are excluded. Example: a title, two pictures, the
        /// interaction and a video give 3.
        /// </summary>
        protected virtual int GetFixedRowCount()
        {
            int c = 0;
            foreach (IShape shape in Interaction.Slide.Shapes)
            {
                // Count number of items not used for the interaction
                if (!(shape is IInteractionBaseShape) && !shape.IsGrouped && !shape.IsNonVisual && !(shape is Zaldaren.Design.Shapes.Controls.IVideoShape))
                {
                    c++;
                }
            }
            return c;
        }

        protected override void InitGridList()
        {
            base.InitGridList();
            ColumnChoice.DisplayType = GridListItemDisplayType.Combo;
            ChoicesGridList.UseFixedRowCount = true;
            // The grid keeps one row per counted shape, not one per stored item.
            ChoicesGridList.FixedRowCount = GetFixedRowCount();
            ChoicesGridList.AllowDragDrop = false;
        }

        protected override void AddGridListColumns()
        {
            GridListColumn[] columns = { ColumnCorrect, ColumnChoice, ColumnFeedback, ColumnPoints };
            ChoicesGridList.Columns = columns;
        }

        /// <summary>
        /// An index of -1 means no entry is highlighted. In that case, or when the entry is not a
        /// FreeFormItemValue, the current highlight stays as it is, unlike UpdateHighlight, which
        /// clears it.
        /// </summary>
        protected void HighlightStage(ComboBox cb, int index)
        {
            FreeFormItemValue item = null;
            if (index > -1)
            {
                item = cb.Items[index] as FreeFormItemValue;
            }
            if (item != null)
            {
                HighlightStage(item.Shape);
            }
        }

        /// <summary>
        /// InitGridList must run first so the base load fills a grid that is already configured.
        /// </summary>
        protected override void LoadInteraction()
        {
            InitGridList();
            base.LoadInteraction();
        }

        /// <summary>
        /// Any number of choices is accepted, including zero.
        /// </summary>
        protected override bool ValidateChoiceCount()
        {
            return true;
        }

        protected override bool ValidateCorrectChoice()
        {
            // An interaction with no items passes. Otherwise the base rule for the correct choice
            // applies.
            return InteractionData.GridListItems.Length == 0 || base.ValidateCorrectChoice();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Layout stays suspended while the buttons are added to panelBelowMain
        /// and resources are applied, and is resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FreeFormQuestionControlBase));
            this.buttonAdd = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.buttonDelete = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.panelBelowMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelQuestion
            // 
            resources.ApplyResources(this.labelQuestion, "labelQuestion");
            // 
            // labelChoices
            // 
            resources.ApplyResources(this.labelChoices, "labelChoices");
            // 
            // panelBelowMain
            // 
            resources.ApplyResources(this.panelBelowMain, "panelBelowMain");
            this.panelBelowMain.Controls.Add(this.buttonAdd);
            this.panelBelowMain.Controls.Add(this.buttonDelete);
            // 
            // panelLeftOfMain
            // 
            resources.ApplyResources(this.panelLeftOfMain, "panelLeftOfMain");
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.BackColor = System.Drawing.Color.White;
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.BackColor = System.Drawing.Color.White;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            // 
            // FreeFormQuestionControlBase
            // 
            this.Name = "FreeFormQuestionControlBase";
            this.panelBelowMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
