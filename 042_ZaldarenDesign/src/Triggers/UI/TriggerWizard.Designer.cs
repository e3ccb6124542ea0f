namespace Zaldaren.Design.Triggers.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Windows.Forms.Metro;
    using Zaldaren.DataModel;
    using Zaldaren.Globalization;
    using Zaldaren.Player;

    public partial class TriggerWizard : BaseDialogForm
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerWizard));
            this.labelAction = new MetroLabel();
            this.comboBoxAction = new MetroComboBox();
            this.labelActionObject = new MetroLabel();
            this.labelSeekObject = new MetroLabel();
            this.comboBoxActionObject = new MetroComboBox();
            this.labelEvent = new MetroLabel();
            this.comboBoxEvent = new MetroComboBox();
            this.labelEventObject = new MetroLabel();
            this.comboBoxEventObject = new MetroComboBox();
            this.labelOnCondition = new MetroLabel();
            this.listBoxConditions = new System.Windows.Forms.ListBox();
            this.ButtonEditCondition = new MetroToolButton();
            this.ButtonDeleteCondition = new MetroToolButton();
            this.ButtonAddCondition = new MetroToolButton();
            this.spinButtonTime = new MetroNumericUpDown();
            this.hotKey = new MetroHotKey();
            this.labelKey = new MetroLabel();
            this.textBoxEx = new MetroTextBox();
            this.labelToState = new MetroLabel();
            this.comboBoxToState = new MetroComboBox();
            this.comboBoxAreNot = new MetroComboBox();
            this.comboBoxStates = new MetroComboBox();
            this.labelOperator = new MetroLabel();
            this.comboBoxOperators = new MetroComboBox();
            this.comboBoxVarTrueFalse = new MetroComboBox();
            this.labelVarvalue = new MetroLabel();
            this.ButtonShowConditions = new MetroButton();
            this.ButtonNewVariable = new MetroToolButton();
            this.labelListBox = new MetroLabel();
            this.labelVariable = new MetroLabel();
            this.comboboxVariable = new MetroComboBox();
            this.ButtonTestURL = new MetroToolButton();
            this.ButtonOpen = new MetroToolButton();
            this.comboboxVariable1 = new MetroComboBox();
            this.ValueOrVariableCombo = new MetroComboBox();
            this.buttonWindow = new MetroToolButton();
            this.checkBoxOption = new MetroCheckBox();
            this.checkBoxOption2 = new MetroCheckBox();
            this.labelSetVariableToTyped = new MetroLabel();
            this.checkBoxRestoreOnMouseLeave = new MetroCheckBox();
            this.comboBoxMotionPath = new MetroComboBox();
            this.labelMotionPath = new MetroLabel();
            this.labelAnimation = new MetroLabel();
            this.comboBoxAnimations = new MetroComboBox();
            this.comboBoxTime = new MetroComboBox();
            this.numericUpDownTime = new MetroNumericUpDown();
            this.comboBoxCuePoint = new MetroComboBox();
            this.comboBoxSeekTime = new MetroComboBox();
            this.numericUpDownSeekTime = new MetroNumericUpDown();
            this.comboBoxSeekCuePoint = new MetroComboBox();
            this.comboBoxSeekObject = new MetroComboBox();
            this.labelCondition = new MetroLabel();
            this.comboBoxConditions = new MetroComboBox();
            this.comboBoxConditionValue = new MetroComboBox();
            this.panelRandom = new System.Windows.Forms.Panel();
            this.spinButtonRandomMax = new MetroNumericUpDown();
            this.spinButtonRandomMin = new MetroNumericUpDown();
            this.labelBetween = new MetroLabel();
            this.labelFlag = new FlagLabel();
            this.checkedListBoxShapes = new TriggerCheckListBox();
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSeekTime)).BeginInit();
            this.panelRandom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonRandomMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonRandomMin)).BeginInit();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // labelAction
            // 
            resources.ApplyResources(this.labelAction, "labelAction");
            this.labelAction.Name = "labelAction";
            // 
            // comboBoxAction
            // 
            this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxAction, "comboBoxAction");
            this.comboBoxAction.Name = "comboBoxAction";
            this.comboBoxAction.SelectedIndexChanged += new System.EventHandler(this.ComboBoxActionSelectedIndexChanged);
            // 
            // labelActionObject
            // 
            resources.ApplyResources(this.labelActionObject, "labelActionObject");
            this.labelActionObject.Name = "labelActionObject";
            // 
            // labelSeekObject
            // 
            resources.ApplyResources(this.labelSeekObject, "labelSeekObject");
            this.labelSeekObject.Name = "labelSeekObject";
            // 
            // comboBoxActionObject
            // 
            this.comboBoxActionObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxActionObject, "comboBoxActionObject");
            this.comboBoxActionObject.Name = "comboBoxActionObject";
            this.comboBoxActionObject.SelectedIndexChanged += new System.EventHandler(this.ComboBoxActionObjectSelectedIndexChanged);
            // 
            // labelEvent
            // 
            resources.ApplyResources(this.labelEvent, "labelEvent");
            this.labelEvent.Name = "labelEvent";
            // 
            // comboBoxEvent
            // 
            this.comboBoxEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxEvent, "comboBoxEvent");
            this.comboBoxEvent.Name = "comboBoxEvent";
            // 
            // labelEventObject
            // 
            resources.ApplyResources(this.labelEventObject, "labelEventObject");
            this.labelEventObject.Name = "labelEventObject";
            // 
            // comboBoxEventObject
            // 
            this.comboBoxEventObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxEventObject, "comboBoxEventObject");
            this.comboBoxEventObject.Name = "comboBoxEventObject";
            // 
            // labelOnCondition
            // 
            resources.ApplyResources(this.labelOnCondition, "labelOnCondition");
            this.labelOnCondition.Name = "labelOnCondition";
            // 
            // listBoxConditions
            // 
            this.listBoxConditions.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            resources.ApplyResources(this.listBoxConditions, "listBoxConditions");
            this.listBoxConditions.Name = "listBoxConditions";
            this.listBoxConditions.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxConditions_DrawItem);
            this.listBoxConditions.SelectedIndexChanged += new System.EventHandler(this.ListBoxConditionsSelectedIndexChanged);
            this.listBoxConditions.DoubleClick += new System.EventHandler(this.ListBoxConditionsDoubleClick);
            this.listBoxConditions.MouseLeave += new System.EventHandler(this.listBoxConditions_MouseLeave);
            this.listBoxConditions.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxConditions_MouseMove);
            // 
            // ButtonEditCondition
            // 
            resources.ApplyResources(this.ButtonEditCondition, "ButtonEditCondition");
            this.ButtonEditCondition.Name = "ButtonEditCondition";
            this.ButtonEditCondition.Click += new System.EventHandler(this.ButtonEditCondition_Click);
            // 
            // ButtonDeleteCondition
            // 
            resources.ApplyResources(this.ButtonDeleteCondition, "ButtonDeleteCondition");
            this.ButtonDeleteCondition.Name = "ButtonDeleteCondition";
            this.ButtonDeleteCondition.Click += new System.EventHandler(this.ButtonDeleteCondition_Click);
            // 
            // ButtonAddCondition
            // 
            resources.ApplyResources(this.ButtonAddCondition, "ButtonAddCondition");
            this.ButtonAddCondition.Name = "ButtonAddCondition";
            this.ButtonAddCondition.Click += new System.EventHandler(this.ButtonAddCondition_Click);
            // 
            // spinButtonTime
            // 
            this.spinButtonTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            this.spinButtonTime.Increment = ((double)(0.25));
            this.spinButtonTime.Indeterminate = false;
            resources.ApplyResources(this.spinButtonTime, "spinButtonTime");
            this.spinButtonTime.Maximum = ((double)(1000));
            this.spinButtonTime.Minimum = ((double)(0));
            this.spinButtonTime.Name = "spinButtonTime";
            this.spinButtonTime.PostFix = "s";
            this.spinButtonTime.Value = ((double)(0));
            this.spinButtonTime.ValueAsFloat = 0F;
            this.spinButtonTime.ValueChanged += new System.EventHandler(this.SpinButtonTimeValueChanged);
            this.spinButtonTime.Leave += new System.EventHandler(this.SpinButtonTimeLeave);
            // 
            // hotKey
            // 
            this.hotKey.AllowSystemKeys = true;
            this.hotKey.InvalidKeys = Zaldaren.Windows.Forms.Metro.MetroHotKeyInvalidKeys.None;
            resources.ApplyResources(this.hotKey, "hotKey");
            this.hotKey.Modifiers = Zaldaren.Windows.Forms.Metro.MetroHotKeyModifiers.None;
            this.hotKey.Name = "hotKey";
            this.hotKey.HotKeyChanged += new System.EventHandler(this.HotKeyHotKeyChanged);
            this.hotKey.Enter += new System.EventHandler(this.HotKeyEnter);
            this.hotKey.Leave += new System.EventHandler(this.HotKeyLeave);
            // 
            // labelKey
            // 
            resources.ApplyResources(this.labelKey, "labelKey");
            this.labelKey.Name = "labelKey";
            // 
            // textBoxEx
            // 
            resources.ApplyResources(this.textBoxEx, "textBoxEx");
            this.textBoxEx.Name = "textBoxEx";
            this.textBoxEx.TextChanged += new System.EventHandler(this.TextBoxExTextChanged);
            // 
            // labelToState
            // 
            resources.ApplyResources(this.labelToState, "labelToState");
            this.labelToState.Name = "labelToState";
            // 
            // comboBoxToState
            // 
            this.comboBoxToState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxToState, "comboBoxToState");
            this.comboBoxToState.Name = "comboBoxToState";
            this.comboBoxToState.SelectedIndexChanged += new System.EventHandler(this.ComboBoxToStateSelectedIndexChanged);
            // 
            // comboBoxAreNot
            // 
            this.comboBoxAreNot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxAreNot, "comboBoxAreNot");
            this.comboBoxAreNot.Name = "comboBoxAreNot";
            // 
            // comboBoxStates
            // 
            this.comboBoxStates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxStates, "comboBoxStates");
            this.comboBoxStates.Name = "comboBoxStates";
            this.comboBoxStates.SelectedIndexChanged += new System.EventHandler(this.ComboBoxStatesSelectedIndexChanged);
            // 
            // labelOperator
            // 
            resources.ApplyResources(this.labelOperator, "labelOperator");
            this.labelOperator.Name = "labelOperator";
            // 
            // comboBoxOperators
            // 
            this.comboBoxOperators.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxOperators, "comboBoxOperators");
            this.comboBoxOperators.Name = "comboBoxOperators";
            this.comboBoxOperators.SelectedIndexChanged += new System.EventHandler(this.ComboBoxOperatorsSelectedIndexChanged);
            // 
            // comboBoxVarTrueFalse
            // 
            this.comboBoxVarTrueFalse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxVarTrueFalse, "comboBoxVarTrueFalse");
            this.comboBoxVarTrueFalse.Name = "comboBoxVarTrueFalse";
            this.comboBoxVarTrueFalse.SelectedIndexChanged += new System.EventHandler(this.ComboBoxVarTrueFalseSelectedIndexChanged);
            // 
            // labelVarvalue
            // 
            resources.ApplyResources(this.labelVarvalue, "labelVarvalue");
            this.labelVarvalue.Name = "labelVarvalue";
            // 
            // ButtonShowConditions
            // 
            resources.ApplyResources(this.ButtonShowConditions, "ButtonShowConditions");
            this.ButtonShowConditions.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonShowConditions.Name = "ButtonShowConditions";
            this.ButtonShowConditions.Click += new System.EventHandler(this.ButtonShowConditions_Click);
            // 
            // ButtonNewVariable
            // 
            resources.ApplyResources(this.ButtonNewVariable, "ButtonNewVariable");
            this.ButtonNewVariable.Name = "ButtonNewVariable";
            this.ButtonNewVariable.Click += new System.EventHandler(this.ButtonNewVariable_Click);
            // 
            // labelListBox
            // 
            resources.ApplyResources(this.labelListBox, "labelListBox");
            this.labelListBox.Name = "labelListBox";
            // 
            // labelVariable
            // 
            resources.ApplyResources(this.labelVariable, "labelVariable");
            this.labelVariable.Name = "labelVariable";
            // 
            // comboboxVariable
            // 
            this.comboboxVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboboxVariable, "comboboxVariable");
            this.comboboxVariable.Name = "comboboxVariable";
            // 
            // ButtonTestURL
            // 
            resources.ApplyResources(this.ButtonTestURL, "ButtonTestURL");
            this.ButtonTestURL.Name = "ButtonTestURL";
            this.ButtonTestURL.Click += new System.EventHandler(this.ButtonTestUrlClick);
            // 
            // ButtonOpen
            // 
            resources.ApplyResources(this.ButtonOpen, "ButtonOpen");
            this.ButtonOpen.Name = "ButtonOpen";
            this.ButtonOpen.Click += new System.EventHandler(this.ButtonOpen_Click);
            // 
            // comboboxVariable1
            // 
            this.comboboxVariable1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboboxVariable1, "comboboxVariable1");
            this.comboboxVariable1.Name = "comboboxVariable1";
            // 
            // ValueOrVariableCombo
            // 
            this.ValueOrVariableCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ValueOrVariableCombo, "ValueOrVariableCombo");
            this.ValueOrVariableCombo.Name = "ValueOrVariableCombo";
            // 
            // buttonWindow
            // 
            resources.ApplyResources(this.buttonWindow, "buttonWindow");
            this.buttonWindow.Name = "buttonWindow";
            this.buttonWindow.Click += new System.EventHandler(this.buttonWindow_Click);
            // 
            // checkBoxOption
            // 
            resources.ApplyResources(this.checkBoxOption, "checkBoxOption");
            this.checkBoxOption.Name = "checkBoxOption";
            this.checkBoxOption.WordWrap = false;
            // 
            // checkBoxOption2
            // 
            resources.ApplyResources(this.checkBoxOption2, "checkBoxOption2");
            this.checkBoxOption2.Name = "checkBoxOption2";
            this.checkBoxOption2.WordWrap = false;
            // 
            // labelSetVariableToTyped
            // 
            resources.ApplyResources(this.labelSetVariableToTyped, "labelSetVariableToTyped");
            this.labelSetVariableToTyped.Name = "labelSetVariableToTyped";
            // 
            // checkBoxRestoreOnMouseLeave
            // 
            resources.ApplyResources(this.checkBoxRestoreOnMouseLeave, "checkBoxRestoreOnMouseLeave");
            this.checkBoxRestoreOnMouseLeave.Checked = true;
            this.checkBoxRestoreOnMouseLeave.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxRestoreOnMouseLeave.Name = "checkBoxRestoreOnMouseLeave";
            this.checkBoxRestoreOnMouseLeave.WordWrap = false;
            // 
            // comboBoxMotionPath
            // 
            this.comboBoxMotionPath.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxMotionPath, "comboBoxMotionPath");
            this.comboBoxMotionPath.Name = "comboBoxMotionPath";
            this.comboBoxMotionPath.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMotionPathSelectedIndexChanged);
            // 
            // labelMotionPath
            // 
            resources.ApplyResources(this.labelMotionPath, "labelMotionPath");
            this.labelMotionPath.Name = "labelMotionPath";
            // 
            // labelAnimation
            // 
            resources.ApplyResources(this.labelAnimation, "labelAnimation");
            this.labelAnimation.Name = "labelAnimation";
            // 
            // comboBoxAnimations
            // 
            this.comboBoxAnimations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxAnimations, "comboBoxAnimations");
            this.comboBoxAnimations.Name = "comboBoxAnimations";
            this.comboBoxAnimations.SelectionChangeCommitted += new System.EventHandler(this.comboBoxAnimations_SelectionChangeCommitted);
            // 
            // comboBoxTime
            // 
            this.comboBoxTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxTime, "comboBoxTime");
            this.comboBoxTime.Name = "comboBoxTime";
            this.comboBoxTime.SelectedIndexChanged += new System.EventHandler(this.comboBoxTime_SelectedIndexChanged);
            this.comboBoxTime.SelectionChangeCommitted += new System.EventHandler(this.comboBoxTime_SelectionChangeCommitted);
            // 
            // numericUpDownTime
            // 
            this.numericUpDownTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            this.numericUpDownTime.Increment = ((double)(0.25));
            this.numericUpDownTime.Indeterminate = false;
            resources.ApplyResources(this.numericUpDownTime, "numericUpDownTime");
            this.numericUpDownTime.Maximum = ((double)(1000));
            this.numericUpDownTime.Minimum = ((double)(0));
            this.numericUpDownTime.Name = "numericUpDownTime";
            this.numericUpDownTime.PostFix = " sec";
            this.numericUpDownTime.Value = ((double)(0));
            this.numericUpDownTime.ValueAsFloat = 0F;
            this.numericUpDownTime.ValueChanged += new System.EventHandler(this.numericUpDownTime_ValueChanged);
            // 
            // comboBoxCuePoint
            // 
            this.comboBoxCuePoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCuePoint, "comboBoxCuePoint");
            this.comboBoxCuePoint.Name = "comboBoxCuePoint";
            this.comboBoxCuePoint.SelectedIndexChanged += new System.EventHandler(this.comboBoxCuePoint_SelectedIndexChanged);
            // 
            // comboBoxSeekTime
            // 
            this.comboBoxSeekTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSeekTime, "comboBoxSeekTime");
            this.comboBoxSeekTime.Name = "comboBoxSeekTime";
            this.comboBoxSeekTime.SelectedIndexChanged += new System.EventHandler(this.comboBoxSeekTime_SelectedIndexChanged);
            this.comboBoxSeekTime.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSeekTime_SelectionChangeCommitted);
            // 
            // numericUpDownSeekTime
            // 
            this.numericUpDownSeekTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            this.numericUpDownSeekTime.Increment = ((double)(0.25));
            this.numericUpDownSeekTime.Indeterminate = false;
            resources.ApplyResources(this.numericUpDownSeekTime, "numericUpDownSeekTime");
            this.numericUpDownSeekTime.Maximum = ((double)(1000));
            this.numericUpDownSeekTime.Minimum = ((double)(0));
            this.numericUpDownSeekTime.Name = "numericUpDownSeekTime";
            this.numericUpDownSeekTime.PostFix = " sec";
            this.numericUpDownSeekTime.Value = ((double)(0));
            this.numericUpDownSeekTime.ValueAsFloat = 0F;
            this.numericUpDownSeekTime.ValueChanged += new System.EventHandler(this.numericUpDownSeekTime_ValueChanged);
            // 
            // comboBoxSeekCuePoint
            // 
            this.comboBoxSeekCuePoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSeekCuePoint, "comboBoxSeekCuePoint");
            this.comboBoxSeekCuePoint.Name = "comboBoxSeekCuePoint";
            this.comboBoxSeekCuePoint.SelectedIndexChanged += new System.EventHandler(this.comboBoxSeekCuePoint_SelectedIndexChanged);
            // 
            // comboBoxSeekObject
            // 
            this.comboBoxSeekObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxSeekObject, "comboBoxSeekObject");
            this.comboBoxSeekObject.Name = "comboBoxSeekObject";
            this.comboBoxSeekObject.SelectedIndexChanged += new System.EventHandler(this.comboBoxSeekObject_SelectedIndexChanged);
            // 
            // labelCondition
            // 
            resources.ApplyResources(this.labelCondition, "labelCondition");
            this.labelCondition.Name = "labelCondition";
            // 
            // comboBoxConditions
            // 
            this.comboBoxConditions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxConditions, "comboBoxConditions");
            this.comboBoxConditions.Name = "comboBoxConditions";
            this.comboBoxConditions.SelectedIndexChanged += new System.EventHandler(this.comboBoxConditions_SelectedIndexChanged);
            // 
            // comboBoxConditionValue
            // 
            this.comboBoxConditionValue.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.comboBoxConditionValue.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            resources.ApplyResources(this.comboBoxConditionValue, "comboBoxConditionValue");
            this.comboBoxConditionValue.Name = "comboBoxConditionValue";
            // 
            // panelRandom
            // 
            this.panelRandom.BackColor = System.Drawing.Color.White;
            this.panelRandom.Controls.Add(this.spinButtonRandomMax);
            this.panelRandom.Controls.Add(this.spinButtonRandomMin);
            this.panelRandom.Controls.Add(this.labelBetween);
            resources.ApplyResources(this.panelRandom, "panelRandom");
            this.panelRandom.Name = "panelRandom";
            // 
            // spinButtonRandomMax
            // 
            this.spinButtonRandomMax.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            this.spinButtonRandomMax.DecimalPlaces = 0;
            this.spinButtonRandomMax.Increment = ((double)(1));
            this.spinButtonRandomMax.Indeterminate = false;
            resources.ApplyResources(this.spinButtonRandomMax, "spinButtonRandomMax");
            this.spinButtonRandomMax.Maximum = ((double)(10000));
            this.spinButtonRandomMax.Minimum = ((double)(0));
            this.spinButtonRandomMax.Name = "spinButtonRandomMax";
            this.spinButtonRandomMax.Value = ((double)(0));
            this.spinButtonRandomMax.ValueAsFloat = 0F;
            // 
            // spinButtonRandomMin
            // 
            this.spinButtonRandomMin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            this.spinButtonRandomMin.DecimalPlaces = 0;
            this.spinButtonRandomMin.Increment = ((double)(1));
            this.spinButtonRandomMin.Indeterminate = false;
            resources.ApplyResources(this.spinButtonRandomMin, "spinButtonRandomMin");
            this.spinButtonRandomMin.Maximum = ((double)(10000));
            this.spinButtonRandomMin.Minimum = ((double)(0));
            this.spinButtonRandomMin.Name = "spinButtonRandomMin";
            this.spinButtonRandomMin.Value = ((double)(0));
            this.spinButtonRandomMin.ValueAsFloat = 0F;
            // 
            // labelBetween
            // 
            resources.ApplyResources(this.labelBetween, "labelBetween");
            this.labelBetween.Name = "labelBetween";
            // 
            // labelFlag
            // 
            resources.ApplyResources(this.labelFlag, "labelFlag");
            this.labelFlag.Name = "labelFlag";
            // 
            // checkedListBoxShapes
            // 
            this.checkedListBoxShapes.FormattingEnabled = true;
            resources.ApplyResources(this.checkedListBoxShapes, "checkedListBoxShapes");
            this.checkedListBoxShapes.Name = "checkedListBoxShapes";
            // 
            // TriggerWizard
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelRandom);
            this.Controls.Add(this.comboBoxConditionValue);
            this.Controls.Add(this.comboBoxConditions);
            this.Controls.Add(this.labelCondition);
            this.Controls.Add(this.comboBoxCuePoint);
            this.Controls.Add(this.numericUpDownTime);
            this.Controls.Add(this.comboBoxTime);
            this.Controls.Add(this.comboBoxAnimations);
            this.Controls.Add(this.labelAnimation);
            this.Controls.Add(this.labelMotionPath);
            this.Controls.Add(this.comboBoxMotionPath);
            this.Controls.Add(this.checkBoxRestoreOnMouseLeave);
            this.Controls.Add(this.labelSetVariableToTyped);
            this.Controls.Add(this.checkBoxOption2);
            this.Controls.Add(this.checkBoxOption);
            this.Controls.Add(this.buttonWindow);
            this.Controls.Add(this.ValueOrVariableCombo);
            this.Controls.Add(this.comboboxVariable1);
            this.Controls.Add(this.ButtonOpen);
            this.Controls.Add(this.ButtonTestURL);
            this.Controls.Add(this.labelVariable);
            this.Controls.Add(this.comboboxVariable);
            this.Controls.Add(this.labelListBox);
            this.Controls.Add(this.ButtonNewVariable);
            this.Controls.Add(this.ButtonShowConditions);
            this.Controls.Add(this.labelVarvalue);
            this.Controls.Add(this.comboBoxVarTrueFalse);
            this.Controls.Add(this.labelOperator);
            this.Controls.Add(this.comboBoxOperators);
            this.Controls.Add(this.ButtonDeleteCondition);
            this.Controls.Add(this.ButtonAddCondition);
            this.Controls.Add(this.ButtonEditCondition);
            this.Controls.Add(this.labelFlag);
            this.Controls.Add(this.comboBoxStates);
            this.Controls.Add(this.comboBoxAreNot);
            this.Controls.Add(this.checkedListBoxShapes);
            this.Controls.Add(this.labelToState);
            this.Controls.Add(this.comboBoxToState);
            this.Controls.Add(this.textBoxEx);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.hotKey);
            this.Controls.Add(this.spinButtonTime);
            this.Controls.Add(this.listBoxConditions);
            this.Controls.Add(this.labelOnCondition);
            this.Controls.Add(this.labelEventObject);
            this.Controls.Add(this.comboBoxEventObject);
            this.Controls.Add(this.labelEvent);
            this.Controls.Add(this.comboBoxEvent);
            this.Controls.Add(this.labelSeekObject);
            this.Controls.Add(this.labelActionObject);
            this.Controls.Add(this.comboBoxActionObject);
            this.Controls.Add(this.labelAction);
            this.Controls.Add(this.comboBoxAction);
            this.Controls.Add(this.comboBoxSeekTime);
            this.Controls.Add(this.comboBoxSeekCuePoint);
            this.Controls.Add(this.numericUpDownSeekTime);
            this.Controls.Add(this.comboBoxSeekObject);
            this.Name = "TriggerWizard";
            this.ShowHelpLink = true;
            this.Controls.SetChildIndex(this.comboBoxSeekObject, 0);
            this.Controls.SetChildIndex(this.numericUpDownSeekTime, 0);
            this.Controls.SetChildIndex(this.comboBoxSeekCuePoint, 0);
            this.Controls.SetChildIndex(this.comboBoxSeekTime, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.comboBoxAction, 0);
            this.Controls.SetChildIndex(this.labelAction, 0);
            this.Controls.SetChildIndex(this.comboBoxActionObject, 0);
            this.Controls.SetChildIndex(this.labelActionObject, 0);
            this.Controls.SetChildIndex(this.labelSeekObject, 0);
            this.Controls.SetChildIndex(this.comboBoxEvent, 0);
            this.Controls.SetChildIndex(this.labelEvent, 0);
            this.Controls.SetChildIndex(this.comboBoxEventObject, 0);
            this.Controls.SetChildIndex(this.labelEventObject, 0);
            this.Controls.SetChildIndex(this.labelOnCondition, 0);
            this.Controls.SetChildIndex(this.listBoxConditions, 0);
            this.Controls.SetChildIndex(this.spinButtonTime, 0);
            this.Controls.SetChildIndex(this.hotKey, 0);
            this.Controls.SetChildIndex(this.labelKey, 0);
            this.Controls.SetChildIndex(this.textBoxEx, 0);
            this.Controls.SetChildIndex(this.comboBoxToState, 0);
            this.Controls.SetChildIndex(this.labelToState, 0);
            this.Controls.SetChildIndex(this.checkedListBoxShapes, 0);
            this.Controls.SetChildIndex(this.comboBoxAreNot, 0);
            this.Controls.SetChildIndex(this.comboBoxStates, 0);
            this.Controls.SetChildIndex(this.labelFlag, 0);
            this.Controls.SetChildIndex(this.ButtonEditCondition, 0);
            this.Controls.SetChildIndex(this.ButtonAddCondition, 0);
            this.Controls.SetChildIndex(this.ButtonDeleteCondition, 0);
            this.Controls.SetChildIndex(this.comboBoxOperators, 0);
            this.Controls.SetChildIndex(this.labelOperator, 0);
            this.Controls.SetChildIndex(this.comboBoxVarTrueFalse, 0);
            this.Controls.SetChildIndex(this.labelVarvalue, 0);
            this.Controls.SetChildIndex(this.ButtonShowConditions, 0);
            this.Controls.SetChildIndex(this.ButtonNewVariable, 0);
            this.Controls.SetChildIndex(this.labelListBox, 0);
            this.Controls.SetChildIndex(this.comboboxVariable, 0);
            this.Controls.SetChildIndex(this.labelVariable, 0);
            this.Controls.SetChildIndex(this.ButtonTestURL, 0);
            this.Controls.SetChildIndex(this.ButtonOpen, 0);
            this.Controls.SetChildIndex(this.comboboxVariable1, 0);
            this.Controls.SetChildIndex(this.ValueOrVariableCombo, 0);
            this.Controls.SetChildIndex(this.buttonWindow, 0);
            this.Controls.SetChildIndex(this.checkBoxOption, 0);
            this.Controls.SetChildIndex(this.checkBoxOption2, 0);
            this.Controls.SetChildIndex(this.labelSetVariableToTyped, 0);
            this.Controls.SetChildIndex(this.checkBoxRestoreOnMouseLeave, 0);
            this.Controls.SetChildIndex(this.comboBoxMotionPath, 0);
            this.Controls.SetChildIndex(this.labelMotionPath, 0);
            this.Controls.SetChildIndex(this.labelAnimation, 0);
            this.Controls.SetChildIndex(this.comboBoxAnimations, 0);
            this.Controls.SetChildIndex(this.comboBoxTime, 0);
            this.Controls.SetChildIndex(this.numericUpDownTime, 0);
            this.Controls.SetChildIndex(this.comboBoxCuePoint, 0);
            this.Controls.SetChildIndex(this.labelCondition, 0);
            this.Controls.SetChildIndex(this.comboBoxConditions, 0);
            this.Controls.SetChildIndex(this.comboBoxConditionValue, 0);
            this.Controls.SetChildIndex(this.panelRandom, 0);
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSeekTime)).EndInit();
            this.panelRandom.ResumeLayout(false);
            this.panelRandom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonRandomMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonRandomMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
