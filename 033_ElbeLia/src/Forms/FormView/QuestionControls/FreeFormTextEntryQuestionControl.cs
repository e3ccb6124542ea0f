/*
 * The editor for a free-form text-entry question: it lets the author list acceptable answers in a
 * single editable grid column, turn case sensitivity on or off, choose which text-entry shape and
 * which other slide shape act as the field and the submit trigger, and set shortcut keys. Each
 * edit goes straight into InteractionData through an event handler. UpdateControls reads
 * InteractionData back into the controls, rebuilding both combo boxes from the slide's shapes and
 * reselecting entries by shape GUID. Layout is adjusted in several places: the case-sensitivity
 * checkbox on resize and update, and the shortcut-keys panel at construction and whenever
 * visibility changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Controls;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using IContainer = System.ComponentModel.IContainer;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    public class FreeFormTextEntryQuestionControl : FreeFormQuestionControlBase
    {
        public override string DisplayName => Resources.TextSpaceEntry;

        /// <summary>
        /// Captured from labelQuestion.Left in the constructor, so labelChoices can be moved back
        /// here after UpdateTextEntryControl has centered it.
        /// </summary>
        private readonly int labelleft;
        private readonly string labeltext;
        private const int FixedRowCount = 10;

        private IContainer components;
        protected MetroCheckBox checkBoxCaseSensitive;
        protected MetroLabel labelKeys;
        protected MetroToolTextButton buttonClearKeys;
        protected MetroLabel labelField;
        protected MetroComboBox comboBoxButton;
        protected MetroLabel labelButton;
        protected MetroComboBox comboBoxField;
        protected PanelEx panelSubmitKeys;
        protected MetroHotKey hotKey;

        /// <summary>
        /// InitializeComponent must run first, because every control field stays null until it does
        /// and the handler wiring below dereferences them.
        /// </summary>
        public FreeFormTextEntryQuestionControl(IInteractionBaseShape interaction)
            : base(interaction)
        {
            InitializeComponent();

            //we do this to prevent the actual control size from changing
            panelBelowMain.Show();

            labelleft = labelQuestion.Left;
            labeltext = Resources.TextEntryAcceptableAnswersLabel;

            checkBoxCaseSensitive.CheckedChanged += CheckBoxCaseSensitiveCheckedChanged;
            buttonAdd.Hide();
            buttonDelete.Hide();
            buttonClearKeys.Click += ButtonClearKeysClick;

            comboBoxButton.SelectionChangeCommitted += comboBoxButton_SelectionChangeCommitted;
            comboBoxField.SelectionChangeCommitted += comboBoxField_SelectionChangeCommitted;

            // Runs after InitializeComponent so its settings replace the designer's values, for
            // example AllowSystemKeys false becoming true.
            InitHotKey();
            InitPanelBelowMain();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            
            //the sizing of this control isn't always accurate because the panelSubmitKeys anchors to the right
            //side of the panel. Thus if we were to update the position back to the left... it would never get updated
            LayoutPanelSubmitKeys();
        }

        /// <summary>
        /// Outside design mode, when the project rules lack trigger support, both pickers are
        /// hidden and the method returns before panelSubmitKeys is moved. When
        /// FieldToEvaluateVisible is false, the button label and combo take over the field's slot.
        /// In either remaining case the keys panel then starts at the right edge of comboBoxButton.
        /// </summary>
        private void InitPanelBelowMain()
        {
            if (!IDE.DesignMode && !ProjectFile.ProjectRules.SupportsTriggers)
            {
                labelField.Hide();
                comboBoxField.Hide();
                labelButton.Hide();
                comboBoxButton.Hide();
                return;
            }

            if (!FieldToEvaluateVisible)
            {
                labelField.Visible = false;
                comboBoxField.Visible = false;
                labelButton.Location = labelField.Location;
                comboBoxButton.Location = comboBoxField.Location;
            }
            panelSubmitKeys.Left = comboBoxButton.Right;
        }

        /// <summary>
        /// Puts labelKeys 5 px to the left of hotKey. If it would overflow, the panel grows and its
        /// contents shift right. Example: hotKey.Left 60 and label width 80 give Left -25, so the
        /// panel widens by 30, the label moves to 5 and hotKey to 90. A later call then computes 5
        /// and changes nothing.
        /// </summary>
        private void LayoutPanelSubmitKeys()
        {
            labelKeys.Left = hotKey.Left - labelKeys.Width - 5;

            // Are we overflowing to the left?
            if (labelKeys.Left < 0)
            {
                panelSubmitKeys.Width += System.Math.Abs(labelKeys.Left) + 5;
                labelKeys.Left = 5;
                hotKey.Left = labelKeys.Right + 5;
                buttonClearKeys.Left = hotKey.Right + 5;
            }
        }

        /// <summary>
        /// Stores the chosen shape's GUID. The trailing "no text entry" item has no shape, so
        /// choosing it stores Guid.Empty.
        /// </summary>
        void comboBoxField_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var item = comboBoxField.SelectedItem as ComboItem;
            if (item != null)
            {
                InteractionData.TextEntryGuid = item.ShapeGuid;
            }
        }

        void comboBoxButton_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var item = comboBoxButton.SelectedItem as ComboItem;
            if (item != null)
            {
                InteractionData.SubmitGuid = item.ShapeGuid;
            }
        }

        /// <summary>
        /// Designer-only constructor: it builds the child controls but wires no handlers and
        /// performs no layout.
        /// </summary>
        public FreeFormTextEntryQuestionControl()
        {
            InitializeComponent();
        }

        private void ButtonClearKeysClick(object sender, EventArgs e)
        {
            InteractionData.ShortcutKeys = Keys.None;
            hotKey.Keys = InteractionData.ShortcutKeys;
        }

        /// <summary>
        /// Both HotKeyChanged and TextChanged copy hotKey.Keys into InteractionData, so a change
        /// reported by either event is saved.
        /// </summary>
        private void InitHotKey()
        {
            hotKey.AllowSystemKeys = true;
            hotKey.InvalidKeys = MetroHotKeyInvalidKeys.None;
            hotKey.Modifiers = MetroHotKeyModifiers.None;
            hotKey.HotKeyChanged += HotkeyHotKeyChanged;
            hotKey.TextChanged += HotkeyTextChanged;
        }

        protected override int MinimumWidth => 715;

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            PositionCheckBoxCaseSensitive();
        }

        /// <summary>
        /// The null check covers size changes raised before InitializeComponent has created the
        /// checkbox. The checkbox is kept 46 px in from this control's right edge, plus its own
        /// width.
        /// </summary>
        private void PositionCheckBoxCaseSensitive()
        {
            if (checkBoxCaseSensitive != null)
            {
                checkBoxCaseSensitive.Left = Right - checkBoxCaseSensitive.Width - 46;
            }
        }

        /// <summary>
        /// Formatting is disabled only for the grid's editing text box, so the acceptable answers
        /// stay plain text.
        /// </summary>
        public override bool TextBoxSupportsFormatting(ITextControl textBox)
        {
            return textBox != ChoicesGridList.TextBox;
        }

        /// <summary>
        /// In design mode only the base update runs, because the text-entry and combo updates
        /// depend on live slide and interaction data.
        /// </summary>
        public override void UpdateControls(bool historyChange)
        {
            base.UpdateControls(historyChange);
            if (!IDE.DesignMode)
            {
                UpdateTextEntryControl();
                UpdateCombos();
                if (hotKey != null && InteractionData != null)
                {
                    hotKey.Keys = InteractionData.ShortcutKeys;
                }
                PositionCheckBoxCaseSensitive();
            }
        }

        protected virtual bool FieldToEvaluateVisible => true;

        /// <summary>
        /// BeginUpdate and EndUpdate sit in a try/finally so the early return, taken once the
        /// submit item is matched, still ends both updates. Items are matched by GUID. A stored
        /// Guid.Empty matches the trailing "none" item, because that item's ShapeGuid is
        /// Guid.Empty.
        /// </summary>
        private void UpdateCombos()
        {
            comboBoxButton.BeginUpdate();
            comboBoxField.BeginUpdate();
            
            try
            {
                PopulateCombos();

                foreach (ComboItem item in comboBoxField.Items)
                {
                    if (InteractionData.TextEntryGuid == item.ShapeGuid)
                    {
                        comboBoxField.SelectedItem = item;
                        break;
                    }
                }

                foreach (ComboItem item in comboBoxButton.Items)
                {
                    if (InteractionData.SubmitGuid == item.ShapeGuid)
                    {
                        comboBoxButton.SelectedItem = item;
                        return;
                    }
                }
            }
            finally
            {
                comboBoxButton.EndUpdate();
                comboBoxField.EndUpdate();
            }
        }

        /// <summary>
        /// Each slide shape goes to exactly one list. Text-entry shapes go to the field combo.
        /// Every other shape goes to the button combo, except the interaction itself and
        /// placeholders. One shapeless "none" item is appended to each list last.
        /// </summary>
        private void PopulateCombos()
        {
            comboBoxButton.Items.Clear();
            comboBoxField.Items.Clear();

            //populate a list of all the shapes on the canvas.
            foreach (var shape in Interaction.Slide.Shapes)
            {
                if (shape is ITextEntryShape)
                {
                    comboBoxField.Items.Add(new ComboItem(shape, ComboItemType.TextEntry));
                }
                else if (shape != Interaction && !(shape is IPlaceholderShape))
                {
                    comboBoxButton.Items.Add(new ComboItem(shape, ComboItemType.Button));
                }
            }

            comboBoxButton.Items.Add((new ComboItem(null, ComboItemType.Button)));
            comboBoxField.Items.Add((new ComboItem(null, ComboItemType.TextEntry)));
        }

        /// <summary>
        /// The answer grid and the case-sensitivity checkbox are shown only when the score type is
        /// not None. Otherwise the label's text switches to a different resource.
        /// </summary>
        protected virtual void UpdateTextEntryControl()
        {
            if (InteractionData == null)
            {
                return;
            }

            ChoicesGridList.Visible = InteractionData.ScoreType != InteractionScoreType.None;
            
            //set the label on the left also..
            if (ChoicesGridList.Visible)
            {
                labelChoices.Text = labeltext;
                labelChoices.Left = labelleft;
            }
            else
            {
                labelChoices.Text = Resources.TextEntryQuestionControlLabelChoices;

                //this centers the label in the middle of the page.
                labelChoices.Left = (PanelMain.Width - labelChoices.Width)/2;
            }

            if (checkBoxCaseSensitive!=null)
            {
                checkBoxCaseSensitive.Visible = ChoicesGridList.Visible;
                checkBoxCaseSensitive.Checked = InteractionData.CaseSensitive;
            }
        
            PositionCheckBoxCaseSensitive();
        }

        /// <summary>
        /// Always succeeds, because a free-form answer list has no single choice that must be
        /// marked correct.
        /// </summary>
        protected override bool ValidateCorrectChoice()
        {
            return true;
        }

        protected override void InitGridList()
        {
            base.InitGridList();
            ColumnChoice.Title = Resources.AcceptableAnswers;
            ColumnChoice.DisplayType = GridListItemDisplayType.EditableText;
        }

        /// <summary>
        /// The grid has a single answer column, and clearing a cell's value deletes that row.
        /// </summary>
        protected override void AddGridListColumns()
        {
            ColumnChoice.DeleteItemOnNull = true;
            ChoicesGridList.Columns = new[]
            {
                ColumnChoice
            };
        }

        protected override int GetFixedRowCount()
        {
            return FixedRowCount;
        }

        void HotkeyHotKeyChanged(object sender, EventArgs e)
        {
            InteractionData.ShortcutKeys = hotKey.Keys;
        }

        void HotkeyTextChanged(object sender, EventArgs e)
        {
            InteractionData.ShortcutKeys = hotKey.Keys;
        }

        void CheckBoxCaseSensitiveCheckedChanged(object sender, EventArgs e)
        {
            InteractionData.CaseSensitive = checkBoxCaseSensitive.Checked;
        }

        /// <summary>
        /// Tab would normally move focus. While hotKey has focus it is offered to HotKeyProcessKey
        /// first, so Tab can be recorded as a shortcut.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (hotKey.Focused)
            {
                if (HotKeyProcessKey(keyData))
                {
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// The first Tab is stored as the key and consumed. If hotKey already holds Tab, this
        /// returns false and Tab moves focus normally, so pressing Tab a second time leaves the
        /// field.
        /// </summary>
        private bool HotKeyProcessKey(Keys key)
        {
            //handle the tab key when trying to designate a trigger setting
            if (hotKey.Keys != Keys.Tab)
            {
                if (key == Keys.Tab)
                {
                    hotKey.Keys = Keys.Tab;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElbeLia.Forms.FormView.QuestionControls.FreeFormTextEntryQuestionControl));
            this.checkBoxCaseSensitive = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.labelKeys = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.hotKey = new Zaldaren.Windows.Forms.Metro.MetroHotKey();
            this.buttonClearKeys = new Zaldaren.Windows.Forms.Metro.MetroToolTextButton();
            this.labelField = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelButton = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxButton = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.comboBoxField = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.panelSubmitKeys = new Zaldaren.Windows.Forms.PanelEx();
            this.panelBelowMain.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelSubmitKeys.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            // 
            // labelQuestion
            // 
            resources.ApplyResources(this.labelQuestion, "labelQuestion");
            // 
            // panelBelowMain
            // 
            this.panelBelowMain.Controls.Add(this.panelSubmitKeys);
            this.panelBelowMain.Controls.Add(this.comboBoxField);
            this.panelBelowMain.Controls.Add(this.comboBoxButton);
            this.panelBelowMain.Controls.Add(this.labelButton);
            this.panelBelowMain.Controls.Add(this.labelField);
            resources.ApplyResources(this.panelBelowMain, "panelBelowMain");
            this.panelBelowMain.Controls.SetChildIndex(this.labelField, 0);
            this.panelBelowMain.Controls.SetChildIndex(this.labelButton, 0);
            this.panelBelowMain.Controls.SetChildIndex(this.comboBoxButton, 0);
            this.panelBelowMain.Controls.SetChildIndex(this.comboBoxField, 0);
            this.panelBelowMain.Controls.SetChildIndex(this.panelSubmitKeys, 0);
            this.panelBelowMain.Controls.SetChildIndex(this.buttonDelete, 0);
            this.panelBelowMain.Controls.SetChildIndex(this.buttonAdd, 0);
            // 
            // panelLeftOfMain
            // 
            resources.ApplyResources(this.panelLeftOfMain, "panelLeftOfMain");
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.checkBoxCaseSensitive);
            this.panelMain.Controls.SetChildIndex(this.checkBoxCaseSensitive, 0);
            this.panelMain.Controls.SetChildIndex(this.labelChoices, 0);
            // 
            // checkBoxCaseSensitive
            // 
            resources.ApplyResources(this.checkBoxCaseSensitive, "checkBoxCaseSensitive");
            this.checkBoxCaseSensitive.Name = "checkBoxCaseSensitive";
            this.checkBoxCaseSensitive.WordWrap = false;
            // 
            // labelKeys
            // 
            resources.ApplyResources(this.labelKeys, "labelKeys");
            this.labelKeys.Name = "labelKeys";
            // 
            // hotKey
            // 
            this.hotKey.AllowSystemKeys = false;
            resources.ApplyResources(this.hotKey, "hotKey");
            this.hotKey.Modifiers = Zaldaren.Windows.Forms.Metro.MetroHotKeyModifiers.None;
            this.hotKey.Name = "hotKey";
            // 
            // buttonClearKeys
            // 
            resources.ApplyResources(this.buttonClearKeys, "buttonClearKeys");
            this.buttonClearKeys.Name = "buttonClearKeys";
            // 
            // labelField
            // 
            resources.ApplyResources(this.labelField, "labelField");
            this.labelField.Name = "labelField";
            // 
            // labelButton
            // 
            resources.ApplyResources(this.labelButton, "labelButton");
            this.labelButton.Name = "labelButton";
            // 
            // comboBoxButton
            // 
            this.comboBoxButton.BackColor = System.Drawing.Color.White;
            this.comboBoxButton.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxButton.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxButton, "comboBoxButton");
            this.comboBoxButton.Name = "comboBoxButton";
            // 
            // comboBoxField
            // 
            this.comboBoxField.BackColor = System.Drawing.Color.White;
            this.comboBoxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxField.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxField, "comboBoxField");
            this.comboBoxField.Name = "comboBoxField";
            // 
            // panelSubmitKeys
            // 
            this.panelSubmitKeys.Controls.Add(this.labelKeys);
            this.panelSubmitKeys.Controls.Add(this.hotKey);
            this.panelSubmitKeys.Controls.Add(this.buttonClearKeys);
            resources.ApplyResources(this.panelSubmitKeys, "panelSubmitKeys");
            this.panelSubmitKeys.Name = "panelSubmitKeys";
            // 
            // FreeFormTextEntryQuestionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "FreeFormTextEntryQuestionControl";
            this.panelBelowMain.ResumeLayout(false);
            this.panelBelowMain.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelSubmitKeys.ResumeLayout(false);
            this.panelSubmitKeys.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Decides which "none" text a shapeless ComboItem shows.
        /// </summary>
        enum ComboItemType
        {
            TextEntry,
            Button
        }

        /// <summary>
        /// A combo entry wrapping a slide shape, or null for the "none" choice. Selection code
        /// relies on ShapeGuid, and ToString returns Description so the list shows a readable name.
        /// </summary>
        class ComboItem : IMetroComboBoxItem
        {
            private readonly IShape shape;
            private readonly ComboItemType type;

            public ComboItem(IShape shape, ComboItemType type)
            {
                this.shape = shape;
                this.type = type;
            }

            public override string ToString()
            {
                return Description;
            }

            /// <summary>
            /// A null shape maps to Guid.Empty, which is the value the selection handlers store for
            /// "none".
            /// </summary>
            public Guid ShapeGuid=>(shape == null) ? Guid.Empty : shape.Guid;
            
            public object Value => shape;

            /// <summary>
            /// Uses the shape's display name when a shape is present. Otherwise it returns the
            /// NoButton or NoTextEntry resource, depending on the item type.
            /// </summary>
            public string Description
            {
                get
                {
                    if (shape != null)
                    {
                        return shape.DisplayName;
                    }
                    if (type == ComboItemType.Button)
                    {
                        return Resources.NoButton;
                    }
                    return Resources.NoTextEntry;
                }
            }

            public string Warning => string.Empty;

            public bool CanSelect => true;
            
            public bool IsHeader => false;
            
            public bool IsEnabled => true;
            
            public Image Image => null;

            public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

            /// <summary>
            /// Every item is drawn at a fixed height of 24 with no image.
            /// </summary>
            public int ItemHeight => 24;
        }
    }

    /// <summary>
    /// A MetroButton that shows a drop-down arrow. It is kept out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    internal sealed class HotspotDropDown : MetroButton
    {
        public HotspotDropDown()
        {
            ShowDropArrow = true;
        }
    }
}
