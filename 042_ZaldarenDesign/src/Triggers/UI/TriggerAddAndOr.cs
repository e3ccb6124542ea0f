/*
 * Edits one trigger condition in a modal dialog. A condition either compares a variable with a
 * value or with another variable, tests an object's state, or tests whether the slide is
 * lightboxed, and it joins earlier conditions with AND or OR. ShowAddAndOr clones the condition,
 * calls Init to fill the variable, operator, shape and lightbox lists, and then assigns the live
 * condition to AndOrItem, which loads the radio buttons and runs UpdateUI. The control handlers
 * write each choice straight into that live item and lay the form out again, while the loading
 * flag keeps them quiet during programmatic updates. If the result is anything other than OK, the
 * clone's XML-attributed properties are copied back onto the live item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using Zaldaren.Design.Characters;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Modal editor for a single ITriggerConditionItem. It mutates the item it is given in place,
    /// so any rollback on cancel is done by ShowAddAndOr and not by the form itself.
    /// </summary>
    public sealed class TriggerAddAndOr : BaseDialogForm
    {
        // Spacing on UI of controls
        private const int ControlsMargin = 15;
        /// <summary>
        /// X coordinate of the field column: combos, spinners and the text box start here, to the
        /// right of the labels.
        /// </summary>
        private const int ControlsLeft = 115;
        /// <summary>
        /// Fields are placed 7 pixels above their label's top, so a combo and its label share
        /// roughly the same vertical centre.
        /// </summary>
        private const int ComboYOffset = -7;
        /// <summary>
        /// Extra padding added below the bottom panel when UpdateDialogSize computes the dialog
        /// height.
        /// </summary>
        private const int ControlsSpace = 12;
        /// <summary>
        /// Horizontal gap between the first-variable combo and the add-variable tool button to its
        /// right.
        /// </summary>
        private const int ToolButtonSpace = 5;

        /// <summary>
        /// Points the dialog's help link at the trigger interface content; ShowHelpLink is set in
        /// InitializeComponent.
        /// </summary>
        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.IX_FlashTriggerInterface;

        // UI For Ands and Logic
        private MetroComboBox comboBoxIfVarValue2;
        private MetroLabel labelIfvalue2;
        private MetroComboBox comboBoxIfVarValue1;
        private MetroLabel labelIfvalue1;
        private MetroLabel labelIfVarOperator;
        private MetroLabel labelIfVar;
        private MetroComboBox comboBoxIfVarOperator;
        private MetroComboBox comboBoxIfVar;
        private MetroToolButton buttonIfVar;
        private MetroComboBox comboBoxAndor;
        private MetroLabel labelAndOr;
        private MetroNumericUpDown spinButtonValue1;
        private MetroNumericUpDown spinButtonValue2;
        private MetroRadioButton radioButtonVars;
        private MetroRadioButton radioButtonShapes;
        private MetroLabel labelList;
        private MetroComboBox comboBoxShapes;
        private MetroComboBox comboBoxShapeStates;
        private MetroComboBox comboBoxShapeOperators;
        private MetroComboBox comboBoxIfVar2;
        private MetroComboBox comboBoxValueOrVar;
        private MetroLabel labelVarOrValue;
        private MetroRadioButton radioButtonWindow;
        private MetroComboBox comboBoxLightBox;
        private MetroTextBox textBoxStringVarValue;
        /// <summary>
        /// Container for designer components; Dispose releases it when it is not null.
        /// </summary>
        private readonly System.ComponentModel.Container components = null;

        /// <summary>
        /// True while code is pushing model values into controls; most change handlers return early
        /// while it is set, so programmatic selections do not write back into the condition or
        /// start another UpdateUI.
        /// </summary>
        private bool loading;
        /// <summary>
        /// The live condition being edited. The handlers write to this object directly, so edits
        /// are visible on it before the dialog closes.
        /// </summary>
        private ITriggerConditionItem andOrItem;

        /// <summary>
        /// Data type of the first chosen variable. It picks which value editor
        /// SetupUiForVariableValue shows, and it filters the second-variable list in
        /// FilterVars2List.
        /// </summary>
        private VariableDataType variabledatatype = VariableDataType.String;

        /// <summary>
        /// The fixed lists for AND/OR and Value/Variable are filled here. The variable, operator,
        /// shape and lightbox lists need the project and trigger, so they are filled later by Init.
        /// </summary>
        public TriggerAddAndOr()
        {
            InitializeComponent();
            LoadAndOr();
            FillComboBoxValueOrVar();
            // The stock add image is fetched and then replaced by a copy tinted with the theme's
            // base colour.
            buttonIfVar.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.AddObject);
            buttonIfVar.Image = ImagingHelper.TintBitmap((Bitmap)buttonIfVar.Image, MetroTheme.ColorTable.BaseColor);
            // While the shapes drop-down is open, hovering an entry highlights that shape on the
            // stage.
            comboBoxShapes.HighlightIndexChanged += HighlightIndexChanged;
            radioButtonWindow.CheckedChanged += radioButtonWindow_CheckedChanged;
            
            // Should be as tall as the original design / setup on item creation
            ClientSize = new Size(Width, 250);

            // Sets the localized tooltip after construction, so it overrides anything the designer
            // resources applied.
            InitResources();
        }

        private void InitResources()
        {
            buttonIfVar.Tooltip = Resources.CreateANewVariable;
        }

        /// <summary>
        /// Index 0 is AND and index 1 is OR. UpdateAndOrIndex, the AND/OR handler and ShowAddAndOr
        /// all depend on this order.
        /// </summary>
        private void LoadAndOr()
        {
            comboBoxAndor.Items.Clear();
            comboBoxAndor.Items.Add(Resources.AndCaps);
            comboBoxAndor.Items.Add(Resources.OrCaps);
        }

        /// <summary>
        /// Index 0 means a literal value and index 1 means another variable.
        /// UpdateVarValueOrVarIndex and comboBoxValueOrVar_SelectedIndexChanged map these indexes
        /// to VariableValue and VariableVariable.
        /// </summary>
        private void FillComboBoxValueOrVar()
        {
            comboBoxValueOrVar.Items.Clear();
            comboBoxValueOrVar.Items.Add(Resources.Value);
            comboBoxValueOrVar.Items.Add(Resources.Variable);
        }

        /// <summary>
        /// A shape is highlighted only while the list is dropped down and the hovered index is
        /// inside the item list. Any other case, such as index -1 after the list closes, clears the
        /// stage highlight.
        /// </summary>
        private void HighlightIndexChanged(object sender, HighlightIndexChangedArgs e)
        {
            if (e.Combo != null && e.Combo.DroppedDown && e.Index >= 0 && e.Index < e.Combo.Items.Count)
            {
                var item = (TriggerWizardComboItem)e.Combo.Items[e.Index];
                SelectItemOnStage(item);
            }
            else
            {
                SelectItemOnStage(null);
            }
        }

        /// <summary>
        /// Highlights the shape behind a combo entry on the current slide base if that slide base
        /// is an ITrigger. Group headers carry Guid.Empty, as do null items and shapes that are not
        /// found, and all of these clear the highlight instead.
        /// </summary>
        private void SelectItemOnStage(TriggerWizardComboItem item)
        {
            var trigger = ProjectProvider.CurrentSlideBase as ITrigger;
            
            if (item != null && item.Guid != Guid.Empty)
            {
                var shape = FindShape(item.Guid);
                if (shape != null && trigger != null)
                {
                    trigger.HighlightShape(shape);
                    return; //************************************* RETURN ***************************** \\
                }
            }
            
            //If we reach this far....
            if (trigger != null)
            {
                trigger.HighlightShape(null);
            }
        }

        /// <summary>
        /// Releases the shared resources of the object combo drawing as well as the designer
        /// components when the form is disposed explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ObjectComboDrawing.DisposeResources();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup. Both spinners accept the full double range. Each control is
        /// moved to child index 0 in turn, so the last one moved, the string value text box, ends
        /// up front-most.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerAddAndOr));
        	this.comboBoxIfVarValue2 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.labelIfvalue2 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        	this.comboBoxIfVarValue1 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.labelIfvalue1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        	this.labelIfVarOperator = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        	this.labelIfVar = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        	this.comboBoxIfVarOperator = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.comboBoxIfVar = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.buttonIfVar = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
        	this.labelAndOr = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        	this.comboBoxAndor = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.spinButtonValue1 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        	this.spinButtonValue2 = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        	this.radioButtonVars = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        	this.radioButtonShapes = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        	this.labelList = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        	this.comboBoxShapeStates = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.comboBoxShapeOperators = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.comboBoxIfVar2 = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.comboBoxValueOrVar = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.labelVarOrValue = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        	this.radioButtonWindow = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        	this.comboBoxShapes = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.comboBoxLightBox = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        	this.textBoxStringVarValue = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
        	this.bottomPanel.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.spinButtonValue1)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.spinButtonValue2)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// bottomPanel
        	// 
        	resources.ApplyResources(this.bottomPanel, "bottomPanel");
        	// 
        	// cancelButton
        	// 
        	resources.ApplyResources(this.cancelButton, "cancelButton");
        	// 
        	// okButton
        	// 
        	resources.ApplyResources(this.okButton, "okButton");
        	this.okButton.Click += new System.EventHandler(this.okButton_Click);
        	// 
        	// learnMoreLabel
        	// 
        	resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
        	// 
        	// comboBoxIfVarValue2
        	// 
        	this.comboBoxIfVarValue2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxIfVarValue2, "comboBoxIfVarValue2");
        	this.comboBoxIfVarValue2.Name = "comboBoxIfVarValue2";
        	// 
        	// labelIfvalue2
        	// 
        	resources.ApplyResources(this.labelIfvalue2, "labelIfvalue2");
        	this.labelIfvalue2.Name = "labelIfvalue2";
        	// 
        	// comboBoxIfVarValue1
        	// 
        	this.comboBoxIfVarValue1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxIfVarValue1, "comboBoxIfVarValue1");
        	this.comboBoxIfVarValue1.Name = "comboBoxIfVarValue1";
        	// 
        	// labelIfvalue1
        	// 
        	resources.ApplyResources(this.labelIfvalue1, "labelIfvalue1");
        	this.labelIfvalue1.Name = "labelIfvalue1";
        	// 
        	// labelIfVarOperator
        	// 
        	resources.ApplyResources(this.labelIfVarOperator, "labelIfVarOperator");
        	this.labelIfVarOperator.Name = "labelIfVarOperator";
        	// 
        	// labelIfVar
        	// 
        	resources.ApplyResources(this.labelIfVar, "labelIfVar");
        	this.labelIfVar.Name = "labelIfVar";
        	// 
        	// comboBoxIfVarOperator
        	// 
        	this.comboBoxIfVarOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxIfVarOperator, "comboBoxIfVarOperator");
        	this.comboBoxIfVarOperator.Name = "comboBoxIfVarOperator";
        	this.comboBoxIfVarOperator.SelectionChangeCommitted += new System.EventHandler(this.comboBoxIfVarOperator_SelectedIndexChanged);
        	// 
        	// comboBoxIfVar
        	// 
        	this.comboBoxIfVar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxIfVar, "comboBoxIfVar");
        	this.comboBoxIfVar.Name = "comboBoxIfVar";
        	this.comboBoxIfVar.SelectionChangeCommitted += new System.EventHandler(this.comboBoxIfVar_SelectedIndexChanged);
        	// 
        	// buttonIfVar
        	// 
        	resources.ApplyResources(this.buttonIfVar, "buttonIfVar");
        	this.buttonIfVar.Name = "buttonIfVar";
        	this.buttonIfVar.Click += new System.EventHandler(this.buttonIfVar_Click);
        	// 
        	// labelAndOr
        	// 
        	resources.ApplyResources(this.labelAndOr, "labelAndOr");
        	this.labelAndOr.Name = "labelAndOr";
        	// 
        	// comboBoxAndor
        	// 
        	this.comboBoxAndor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxAndor, "comboBoxAndor");
        	this.comboBoxAndor.Name = "comboBoxAndor";
        	this.comboBoxAndor.SelectionChangeCommitted += new System.EventHandler(this.comboBoxANDOR_SelectedIndexChanged);
        	// 
        	// spinButtonValue1
        	// 
        	this.spinButtonValue1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
        	this.spinButtonValue1.Increment = 1D;
        	this.spinButtonValue1.Indeterminate = false;
        	resources.ApplyResources(this.spinButtonValue1, "spinButtonValue1");
        	this.spinButtonValue1.Maximum = 1.7976931348623157E+308D;
        	this.spinButtonValue1.Minimum = -1.7976931348623157E+308D;
        	this.spinButtonValue1.Name = "spinButtonValue1";
        	this.spinButtonValue1.Value = 0;
        	this.spinButtonValue1.ValueAsFloat = 0F;
        	// 
        	// spinButtonValue2
        	// 
        	this.spinButtonValue2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
        	this.spinButtonValue2.Increment = 1D;
        	this.spinButtonValue2.Indeterminate = false;
        	resources.ApplyResources(this.spinButtonValue2, "spinButtonValue2");
        	this.spinButtonValue2.Maximum = 1.7976931348623157E+308D;
        	this.spinButtonValue2.Minimum = -1.7976931348623157E+308D;
        	this.spinButtonValue2.Name = "spinButtonValue2";
        	this.spinButtonValue2.Value = 0;
        	this.spinButtonValue2.ValueAsFloat = 0F;
        	// 
        	// radioButtonVars
        	// 
        	resources.ApplyResources(this.radioButtonVars, "radioButtonVars");
        	this.radioButtonVars.Name = "radioButtonVars";
        	this.radioButtonVars.TabStop = true;
        	this.radioButtonVars.CheckedChanged += new System.EventHandler(this.radioButtonVars_CheckedChanged);
        	// 
        	// radioButtonShapes
        	// 
        	resources.ApplyResources(this.radioButtonShapes, "radioButtonShapes");
        	this.radioButtonShapes.Name = "radioButtonShapes";
        	this.radioButtonShapes.TabStop = true;
        	this.radioButtonShapes.CheckedChanged += new System.EventHandler(this.radioButtonShapes_CheckedChanged);
        	// 
        	// labelList
        	// 
        	resources.ApplyResources(this.labelList, "labelList");
        	this.labelList.Name = "labelList";
        	// 
        	// comboBoxShapeStates
        	// 
        	this.comboBoxShapeStates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxShapeStates, "comboBoxShapeStates");
        	this.comboBoxShapeStates.Name = "comboBoxShapeStates";
        	this.comboBoxShapeStates.SelectionChangeCommitted += new System.EventHandler(this.comboBoxShapeStates_SelectedIndexChanged);
        	// 
        	// comboBoxShapeOperators
        	// 
        	this.comboBoxShapeOperators.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxShapeOperators, "comboBoxShapeOperators");
        	this.comboBoxShapeOperators.Name = "comboBoxShapeOperators";
        	this.comboBoxShapeOperators.SelectionChangeCommitted += new System.EventHandler(this.comboBoxShapeOperators_SelectedIndexChanged);
        	// 
        	// comboBoxIfVar2
        	// 
        	this.comboBoxIfVar2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxIfVar2, "comboBoxIfVar2");
        	this.comboBoxIfVar2.Name = "comboBoxIfVar2";
        	this.comboBoxIfVar2.SelectionChangeCommitted += new System.EventHandler(this.ComboBoxIfVar2OnSelectionChangeCommitted);
        	// 
        	// comboBoxValueOrVar
        	// 
        	this.comboBoxValueOrVar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxValueOrVar, "comboBoxValueOrVar");
        	this.comboBoxValueOrVar.Name = "comboBoxValueOrVar";
        	this.comboBoxValueOrVar.SelectionChangeCommitted += new System.EventHandler(this.comboBoxValueOrVar_SelectedIndexChanged);
        	// 
        	// labelVarOrValue
        	// 
        	resources.ApplyResources(this.labelVarOrValue, "labelVarOrValue");
        	this.labelVarOrValue.Name = "labelVarOrValue";
        	// 
        	// radioButtonWindow
        	// 
        	resources.ApplyResources(this.radioButtonWindow, "radioButtonWindow");
        	this.radioButtonWindow.Name = "radioButtonWindow";
        	this.radioButtonWindow.TabStop = true;
        	// 
        	// comboBoxShapes
        	// 
        	this.comboBoxShapes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxShapes, "comboBoxShapes");
        	this.comboBoxShapes.Name = "comboBoxShapes";
        	this.comboBoxShapes.SelectionChangeCommitted += new System.EventHandler(this.comboBoxShapes_SelectedIndexChanged);
        	// 
        	// comboBoxLightBox
        	// 
        	this.comboBoxLightBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	resources.ApplyResources(this.comboBoxLightBox, "comboBoxLightBox");
        	this.comboBoxLightBox.Name = "comboBoxLightBox";
        	// 
        	// textBoxStringVarValue
        	// 
        	resources.ApplyResources(this.textBoxStringVarValue, "textBoxStringVarValue");
        	this.textBoxStringVarValue.Name = "textBoxStringVarValue";
        	// 
        	// TriggerAddAndOr
        	// 
        	resources.ApplyResources(this, "$this");
        	this.Controls.Add(this.textBoxStringVarValue);
        	this.Controls.Add(this.comboBoxLightBox);
        	this.Controls.Add(this.radioButtonWindow);
        	this.Controls.Add(this.labelVarOrValue);
        	this.Controls.Add(this.comboBoxValueOrVar);
        	this.Controls.Add(this.comboBoxIfVar2);
        	this.Controls.Add(this.comboBoxShapeOperators);
        	this.Controls.Add(this.comboBoxShapeStates);
        	this.Controls.Add(this.comboBoxShapes);
        	this.Controls.Add(this.labelList);
        	this.Controls.Add(this.radioButtonShapes);
        	this.Controls.Add(this.radioButtonVars);
        	this.Controls.Add(this.labelAndOr);
        	this.Controls.Add(this.comboBoxAndor);
        	this.Controls.Add(this.comboBoxIfVarValue2);
        	this.Controls.Add(this.labelIfvalue2);
        	this.Controls.Add(this.comboBoxIfVarValue1);
        	this.Controls.Add(this.labelIfvalue1);
        	this.Controls.Add(this.labelIfVarOperator);
        	this.Controls.Add(this.labelIfVar);
        	this.Controls.Add(this.comboBoxIfVarOperator);
        	this.Controls.Add(this.comboBoxIfVar);
        	this.Controls.Add(this.buttonIfVar);
        	this.Controls.Add(this.spinButtonValue1);
        	this.Controls.Add(this.spinButtonValue2);
        	this.Name = "TriggerAddAndOr";
        	this.ShowHelpLink = true;
        	this.Controls.SetChildIndex(this.spinButtonValue2, 0);
        	this.Controls.SetChildIndex(this.spinButtonValue1, 0);
        	this.Controls.SetChildIndex(this.bottomPanel, 0);
        	this.Controls.SetChildIndex(this.buttonIfVar, 0);
        	this.Controls.SetChildIndex(this.comboBoxIfVar, 0);
        	this.Controls.SetChildIndex(this.comboBoxIfVarOperator, 0);
        	this.Controls.SetChildIndex(this.labelIfVar, 0);
        	this.Controls.SetChildIndex(this.labelIfVarOperator, 0);
        	this.Controls.SetChildIndex(this.labelIfvalue1, 0);
        	this.Controls.SetChildIndex(this.comboBoxIfVarValue1, 0);
        	this.Controls.SetChildIndex(this.labelIfvalue2, 0);
        	this.Controls.SetChildIndex(this.comboBoxIfVarValue2, 0);
        	this.Controls.SetChildIndex(this.comboBoxAndor, 0);
        	this.Controls.SetChildIndex(this.labelAndOr, 0);
        	this.Controls.SetChildIndex(this.radioButtonVars, 0);
        	this.Controls.SetChildIndex(this.radioButtonShapes, 0);
        	this.Controls.SetChildIndex(this.labelList, 0);
        	this.Controls.SetChildIndex(this.comboBoxShapes, 0);
        	this.Controls.SetChildIndex(this.comboBoxShapeStates, 0);
        	this.Controls.SetChildIndex(this.comboBoxShapeOperators, 0);
        	this.Controls.SetChildIndex(this.comboBoxIfVar2, 0);
        	this.Controls.SetChildIndex(this.comboBoxValueOrVar, 0);
        	this.Controls.SetChildIndex(this.labelVarOrValue, 0);
        	this.Controls.SetChildIndex(this.radioButtonWindow, 0);
        	this.Controls.SetChildIndex(this.comboBoxLightBox, 0);
        	this.Controls.SetChildIndex(this.textBoxStringVarValue, 0);
        	this.bottomPanel.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.spinButtonValue1)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.spinButtonValue2)).EndInit();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }

        /// <summary>
        /// Rebuilds the visible layout from scratch. It hides everything and then walks down the
        /// form, so top and tabIndex grow with each shown control and only the controls shown get
        /// consecutive tab stops. The last top value then sets the dialog height.
        /// </summary>
        private void UpdateUiLayout()
        {
            // Hiding a focused control moves the focus away, so the active control is saved here
            // and restored afterwards.
            Control previousActiveControl = ActiveControl;
            try
            {
                int top = 0;
                int tabIndex = 0;
                HideAllControls();
                PositionAndOrBlock(ref top, ref tabIndex);
                SetupUIForDataType(ref top, ref tabIndex);
                UpdateDialogSize(top);
            }
            finally
            {
                ActiveControl = previousActiveControl;
            }
        }

        /// <summary>
        /// Resizes the whole window and not just the client area, so the caption height is added
        /// back. For example, with a caption of 30, a final top of 180 and a bottom panel of 50,
        /// the height is 30+180+50+12 = 272.
        /// </summary>
        private void UpdateDialogSize(int top)
        {
            Rectangle caption = this.CaptionRectangle(ClientRectangle);
            Size = new Size(Width, caption.Height + top + bottomPanel.Height + ControlsSpace);
        }

        /// <summary>
        /// Places one control, makes it visible and gives it the next tab index. Because tabIndex
        /// is passed by ref, the callers' tab order follows the order in which controls are shown.
        /// </summary>
        private static void ShowControl(Control control, Point location, ref int tabIndex)
        {
            control.Location = location;
            control.Visible = true;
            control.TabIndex = tabIndex++;
        }

        /// <summary>
        /// Labels all sit at the left margin, x = 15, at the given top.
        /// </summary>
        private static void ShowLabel(Control label, int top, ref int tabIndex)
        {
            ShowControl(label, new Point(ControlsMargin, top), ref tabIndex);
        }

        /// <summary>
        /// Stretches a field from x = 115 to 15 pixels short of the right edge, aligns it 7 pixels
        /// above its label, and moves top to 15 pixels below the field. For a client width of 400,
        /// a label at top 30 and a field 23 high, the field is 270 wide at y = 23, and top becomes
        /// 61.
        /// </summary>
        private void ShowField(Control field, Control label, ref int top, ref int tabIndex)
        {
            field.Width = ClientRectangle.Width - ControlsMargin - ControlsLeft;
            ShowControl(field, new Point(ControlsLeft, label.Top + ComboYOffset), ref tabIndex);
            top = field.Bottom + ControlsMargin;
        }

        /// <summary>
        /// Adds the controls for the current condition type below the AND/OR block. Any type
        /// outside the four handled here throws.
        /// </summary>
        private void SetupUIForDataType(ref int top, ref int tabIndex)
        {
            switch (AndOrItem.TriggerConditionDataType)
            {
                case TriggerConditionDataType.ShapeState:
                    SetupUiForShapeState(ref top, ref tabIndex);
                    break;
                case TriggerConditionDataType.VariableValue:
                    SetupUiForVariableValue(ref top, ref tabIndex);
                    break;
                case TriggerConditionDataType.VariableVariable:
                    SetupUiForVariableVariable(ref top, ref tabIndex);
                    break;
                case TriggerConditionDataType.WindowType:
                    SetupUiForWindowType(ref top, ref tabIndex);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Shows the object state rows step by step: the shape row always appears, the operator row
        /// appears only after a shape is selected, and the state row appears only after an operator
        /// is selected.
        /// </summary>
        private void SetupUiForShapeState(ref int top, ref int tabIndex)
        {
            ShowLabel(labelIfVar, top, ref tabIndex);
            ShowField(comboBoxShapes, labelIfVar, ref top, ref tabIndex);

            if (comboBoxShapes.SelectedEnum == null)
                return;

            ShowLabel(labelIfVarOperator, top, ref tabIndex);
            ShowField(comboBoxShapeOperators, labelIfVarOperator, ref top, ref tabIndex);

            if (comboBoxShapeOperators.SelectedEnum == null)
                return;

            labelVarOrValue.Text = Resources.AndStateColon;
            ShowLabel(labelVarOrValue, top, ref tabIndex);
            ShowField(comboBoxShapeStates, labelVarOrValue, ref top, ref tabIndex);
        }

        /// <summary>
        /// Lays out the first-variable row with the add-variable button at the right edge. For a
        /// client width of 420 and a 24-pixel button, the button sits at x = 381 and the combo is
        /// 381-5-115 = 261 wide. The operator row and the Value/Variable row then appear only once
        /// the previous choice is made.
        /// </summary>
        private void SetupUiVariableButtonIf(ref int top, ref int tabIndex)
        {
            ShowLabel(labelIfVar, top, ref tabIndex);

            int buttonLeft = ClientRectangle.Width - ControlsMargin - buttonIfVar.Width;
            comboBoxIfVar.Width = buttonLeft - ToolButtonSpace - ControlsLeft;
            ShowControl(comboBoxIfVar, new Point(ControlsLeft, labelIfVar.Top + ComboYOffset), ref tabIndex);
            ShowControl(buttonIfVar, new Point(buttonLeft, labelIfVar.Top + ComboYOffset), ref tabIndex);
            top = comboBoxIfVar.Bottom + ControlsMargin;

            if (comboBoxIfVar.SelectedEnum == null)
                return;

            ShowLabel(labelIfVarOperator, top, ref tabIndex);
            ShowField(comboBoxIfVarOperator, labelIfVarOperator, ref top, ref tabIndex);

            if (comboBoxIfVarOperator.SelectedEnum == null)
                return;

            ShowLabel(labelVarOrValue, top, ref tabIndex);
            ShowField(comboBoxValueOrVar, labelVarOrValue, ref top, ref tabIndex);
        }

        /// <summary>
        /// Shows the value editor only after an operator is chosen and Value/Variable has a
        /// selection. Boolean and string editors appear only when Value is selected, at index 0. A
        /// number always gets spinners here.
        /// </summary>
        private void SetupUiForVariableValue(ref int top, ref int tabIndex)
        {
            SetupUiVariableButtonIf(ref top, ref tabIndex);

            if (comboBoxIfVarOperator.SelectedEnum == null || comboBoxValueOrVar.SelectedIndex == -1)
                return;

            switch (VariableDataType)
            {
                case VariableDataType.Boolean:
                    ShowLabel(labelIfvalue1, top, ref tabIndex);
                    if (comboBoxValueOrVar.SelectedIndex == 0)
                    {
                        labelIfvalue1.Text = Resources.AndValueColon;
                        ShowField(comboBoxIfVarValue1, labelIfvalue1, ref top, ref tabIndex);
                    }
                    break;
                case VariableDataType.String:
                    ShowLabel(labelIfvalue1, top, ref tabIndex);
                    if (comboBoxValueOrVar.SelectedIndex == 0)
                    {
                        labelIfvalue1.Text = Resources.AndValueColon;
                        textBoxStringVarValue.Text = AndOrItem.Value1;
                        ShowField(textBoxStringVarValue, labelIfvalue1, ref top, ref tabIndex);
                    }
                    break;
                case VariableDataType.Number:
                    ShowLabel(labelIfvalue1, top, ref tabIndex);
                    // Between needs two bounds side by side on one row: the lower-bound spinner,
                    // then the second label, then the upper-bound spinner at the right edge.
                    if (AndOrItem._Operator == Operators.Between)
                    {
                        labelIfvalue1.Text = Resources.AndGreaterThanColon;
                        // Splits the room left after both labels and a 10-pixel gap equally. With
                        // a client width of 420 and labels 60 and 40 wide, the result is
                        // (420-15-115-60-40-10)/2 = 90, so spinner 1 starts at x = 115, label 2 at
                        // 420-15-90-5-40 = 270, and spinner 2 at 315.
                        int spinWidth = (ClientRectangle.Width - ControlsMargin - ControlsLeft - labelIfvalue1.Width - labelIfvalue2.Width - 10) / 2;

                        spinButtonValue1.Width = spinWidth;
                        spinButtonValue1.Value = AndOrItem.FloatValue1;
                        ShowControl(spinButtonValue1, new Point(ControlsLeft, labelIfvalue1.Top + ComboYOffset), ref tabIndex);

                        ShowControl(labelIfvalue2,
                            new Point(ClientRectangle.Width - ControlsMargin - spinWidth - 5 - labelIfvalue2.Width, top),
                            ref tabIndex);

                        spinButtonValue2.Width = spinWidth;
                        spinButtonValue2.Value = AndOrItem.FloatValue2;
                        ShowControl(spinButtonValue2,
                            new Point(ClientRectangle.Width - ControlsMargin - spinWidth, labelIfvalue1.Top + ComboYOffset),
                            ref tabIndex);

                        // The row ends under the second spinner; it has the same height as the
                        // first because both use the same setup.
                        top = spinButtonValue2.Bottom + ControlsMargin;
                    }
                    else
                    {
                        labelIfvalue1.Text = Resources.AndValueColon;
                        spinButtonValue1.Value = AndOrItem.FloatValue1;
                        ShowField(spinButtonValue1, labelIfvalue1, ref top, ref tabIndex);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds the second-variable row only when Variable, at index 1, is chosen in the
        /// Value/Variable combo. Otherwise only the shared variable rows are shown.
        /// </summary>
        private void SetupUiForVariableVariable(ref int top, ref int tabIndex)
        {
            SetupUiVariableButtonIf(ref top, ref tabIndex);

            if (comboBoxValueOrVar.SelectedIndex != 1)
                return;

            labelIfvalue1.Text = Resources.AndVariableColon;
            ShowLabel(labelIfvalue1, top, ref tabIndex);
            comboBoxIfVar2.Text = AndOrItem.Value1;
            ShowField(comboBoxIfVar2, labelIfvalue1, ref top, ref tabIndex);
        }

        /// <summary>
        /// Window conditions need a single choice, lightboxed or player frame, so this block reuses
        /// the first label row.
        /// </summary>
        private void SetupUiForWindowType(ref int top, ref int tabIndex)
        {
            ShowLabel(labelIfVar, top, ref tabIndex);
            ShowField(comboBoxLightBox, labelIfVar, ref top, ref tabIndex);
        }

        /// <summary>
        /// Places the AND/OR row and then the three condition-kind radio buttons on one line.
        /// Variables sits at the field column, Window is right-aligned, and Shapes is centred in
        /// the space between them.
        /// </summary>
        private void PositionAndOrBlock(ref int top, ref int tabIndex)
        {
            ShowLabel(labelAndOr, ControlsMargin + top, ref tabIndex);
            ShowField(comboBoxAndor, labelAndOr, ref top, ref tabIndex);
            // Top is reset to the combo's bottom without a margin, because the radio row below
            // adds ControlsMargin to its own position.
            top = comboBoxAndor.Bottom;

            ShowLabel(labelList, ControlsMargin + top - 4, ref tabIndex);

            ShowControl(radioButtonVars, new Point(ControlsLeft, ControlsMargin + top + ComboYOffset), ref tabIndex);

            // Half of the free width between the right edge of Variables and the left edge of
            // Window, after the width of Shapes is taken out. For example, with a client right of
            // 420, Window 70 wide, Variables ending at 200 and Shapes 80 wide, the gap is
            // (420-70-15-200-80)/2 = 27.
            int gap = (ClientRectangle.Right - radioButtonWindow.Width - ControlsMargin - radioButtonVars.Right - radioButtonShapes.Width) / 2;
            ShowControl(radioButtonShapes, new Point(radioButtonVars.Right + gap, radioButtonVars.Top), ref tabIndex);
            ShowControl(radioButtonWindow,
                new Point(ClientRectangle.Right - radioButtonWindow.Width - ControlsMargin, radioButtonVars.Top),
                ref tabIndex);

            top = radioButtonWindow.Bottom + ControlsMargin;
        }

        /// <summary>
        /// Hides every direct child except the bottom panel and its contents, so OK and Cancel stay
        /// visible. The learn-more label is shown again at the end.
        /// </summary>
        private void HideAllControls()
        {
            foreach (Control control in Controls)
            {
                if (control != bottomPanel && control.Parent != bottomPanel)
                    control.Visible = false;
            }

            learnMoreLabel.Visible = true;
        }

        /// <summary>
        /// The trigger objects unique identifier guid
        /// This identitifier is used when the trigger is live that is the
        /// current slide is playing in edit mode.
        /// </summary>
        public Guid OwnerGuid { get; set; }

        public ITriggerBase Trigger { get; set; }

        /// <summary>
        /// Assigning the item loads the radio buttons and all the selections from it. The loading
        /// guard ignores an assignment made while a load is already running, so handlers fired by
        /// that load cannot re-enter. Init must have run first so that the lists being indexed are
        /// filled.
        /// </summary>
        public ITriggerConditionItem AndOrItem
        {
            get { return andOrItem; }
            set
            {
                if (loading) return;
                loading = true;
                try
                {
                    andOrItem = value;
                    LoadUISettings();
                    UpdateUI();
                }
                finally
                {
                    // UpdateUI clears loading in its own finally as well, so the flag is already
                    // false before this line runs.
                    loading = false;
                }

            }
        }

        /// <summary>
        /// Sets exactly one radio button from the condition type while loading suppresses their
        /// handlers. For shape conditions, the shape selection is restored first so that the
        /// operator and state lists can be rebuilt for that shape.
        /// </summary>
        private void LoadUISettings()
        {
            radioButtonVars.Checked = andOrItem.TriggerConditionDataType == TriggerConditionDataType.VariableValue ||
                                      andOrItem.TriggerConditionDataType == TriggerConditionDataType.VariableVariable;
            radioButtonShapes.Checked = andOrItem.TriggerConditionDataType == TriggerConditionDataType.ShapeState;

            if (radioButtonShapes.Checked)
            {
                UpdateShapeStateIndex();
                RedoShapeSelection();
            }

            radioButtonWindow.Checked = andOrItem.TriggerConditionDataType == TriggerConditionDataType.WindowType;
        }

        /// <summary>
        /// Searches the current slide's own shapes first and then the shapes of its subslides,
        /// returning the first match by Guid. It returns null when there is no current slide or the
        /// Guid is not found.
        /// </summary>
        private IShape FindShape(Guid shapeguid)
        {
            if (ProjectProvider.CurrentSlide != null)
            {
                //Check the main slide
                
                foreach (var shape in ProjectProvider.CurrentSlide.Shapes.Where(value => value.Guid == shapeguid))
                {
                    return shape;
                }

                //Search each subslide for the shape
                return ProjectProvider.CurrentSlide.SubSlides.SelectMany(subslide => subslide.Shapes).FirstOrDefault(value => value.Guid == shapeguid);
            }

            return null;
        }

        /// <summary>
        /// Pushes every field of the condition into the controls and then lays them out. The order
        /// matters: operators are reloaded for the variable's type before the operator index is
        /// matched, the second-variable list is refiltered before its index is set, and layout
        /// comes last because it reads all these selections.
        /// </summary>
        private void UpdateUI()
        {
            loading = true;
            try
            {
                //Move to first index always
                UpdateAndOrIndex();
                UpdateVariableIndex();
                UpdateVariableDataType();
                UpdateOperatorIndex();
                UpdateVarValue1();
                FilterVars2List();
                UpdateVariable2Index();
                UpdateShapeStateIndex();
                UpdateVarValueOrVarIndex();
                UpdateWindowIndex();
                UpdateUiLayout();
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Fills the value combo from the Boolean enum and selects the entry matching the stored
        /// BoolValue.
        /// </summary>
        private void UpdateVarValue1()
        {
            comboBoxIfVarValue1.Items.Clear();
            comboBoxIfVarValue1.LoadEnum(typeof(Zaldaren.Design.Triggers.UI.Boolean));
            comboBoxIfVarValue1.SelectedEnum = BooleanInfo.GetBoolean(AndOrItem.BoolValue);
        }

        /// <summary>
        /// Assigns the backing field instead of the VariableDataType property, because the property
        /// setter would call UpdateUI again from inside UpdateUI.
        /// </summary>
        private void UpdateVariableDataType()
        {
            TriggerWizard.LoadConditionalOperators(comboBoxIfVarOperator, AndOrItem.VariableGuid);
            variabledatatype = TriggerWizard.GetVariableType(AndOrItem.VariableGuid);
        }


        /// <summary>
        /// Index 0 means VariableValue and index 1 means VariableVariable. The combo is left alone
        /// for shape and window conditions.
        /// </summary>
        private void UpdateVarValueOrVarIndex()
        {
            if (AndOrItem.TriggerConditionDataType == TriggerConditionDataType.VariableValue ||
                AndOrItem.TriggerConditionDataType == TriggerConditionDataType.VariableVariable)
            {
                comboBoxValueOrVar.SelectedIndex = AndOrItem.TriggerConditionDataType == TriggerConditionDataType.VariableValue
                    ? 0
                    : 1;
            }
        }

        /// <summary>
        /// An empty ShapeGuid clears the selection. Otherwise the entry with a matching Guid is
        /// selected, and if no entry matches, the previous selection is kept.
        /// </summary>
        private void UpdateShapeStateIndex()
        {
            if (AndOrItem.ShapeGuid == Guid.Empty)
            {
                comboBoxShapes.SelectedIndex = -1;
                return;
            }

            foreach (var item in comboBoxShapes.Items)
            {
                var triggerShape = (TriggerWizardComboItem) item;

                if (triggerShape.Guid == AndOrItem.ShapeGuid)
                {
                    comboBoxShapes.SelectedIndex = comboBoxShapes.Items.IndexOf(item);
                    return;
                }
            }
        }


        /// <summary>
        /// Index 0 is the lightboxed option and index 1 is the player-frame option, matching the
        /// order in LoadLightBoxOptions, which must run first.
        /// </summary>
        private void UpdateWindowIndex()
        {
            comboBoxLightBox.SelectedIndex = AndOrItem.LightBoxed ? 0 : 1;
        }

        /// <summary>
        /// A null item defaults to AND. Otherwise the stored AndOrTemp picks index 0 for And and
        /// index 1 for Or.
        /// </summary>
        private void UpdateAndOrIndex()
        {
            if (AndOrItem == null)
            {
                comboBoxAndor.SelectedIndex = 0;
                return;
            }

            comboBoxAndor.SelectedIndex = AndOrItem.AndOrTemp == TriggerANDOR.And ? 0 : 1;
        }

        /// <summary>
        /// An empty VariableGuid clears the selection. Otherwise the first item whose Guid matches
        /// is selected, and if none matches, the selection is left as it was.
        /// </summary>
        private void UpdateVariableIndex()
        {
            if (AndOrItem == null || (AndOrItem != null && AndOrItem.VariableGuid == Guid.Empty))
            {
                comboBoxIfVar.SelectedIndex = -1;
                return;
            }


            for (int index = 0; index < comboBoxIfVar.Items.Count; index++)
            {
                if ((((IVariable) comboBoxIfVar.Items[index]).Guid == AndOrItem.VariableGuid))
                {
                    comboBoxIfVar.SelectedIndex = index; //while item is in the list.
                    return;
                }
            }
        }

        /// <summary>
        /// Same matching as UpdateVariableIndex, using Variable2Guid against the filtered
        /// second-variable list.
        /// </summary>
        private void UpdateVariable2Index()
        {
            if (AndOrItem == null || (AndOrItem != null && AndOrItem.Variable2Guid == Guid.Empty))
            {
                comboBoxIfVar2.SelectedIndex = -1;
                return;
            }


            for (int index = 0; index < comboBoxIfVar2.Items.Count; index++)
            {
                if ((((IVariable) comboBoxIfVar2.Items[index]).Guid == AndOrItem.Variable2Guid))
                {
                    comboBoxIfVar2.SelectedIndex = index; //while item is in the list.
                    return;
                }
            }
        }

        /// <summary>
        /// Operator entries carry their Operators value in Object. The first entry equal to the
        /// stored operator is selected, and none matching leaves the selection unchanged.
        /// </summary>
        private void UpdateOperatorIndex()
        {
            if (AndOrItem == null)
            {
                comboBoxIfVarOperator.SelectedIndex = -1;
                return;
            }

            for (int index = 0; index < comboBoxIfVarOperator.Items.Count; index++)
            {
                if (((Operators) ((TriggerWizardComboItem) comboBoxIfVarOperator.Items[index]).Object) ==
                    AndOrItem._Operator)
                {
                    comboBoxIfVarOperator.SelectedIndex = index; //while item is in the list.
                    return;
                }
            }
        }

        /// <summary>
        /// Ordinal comparison, so uppercase letters sort before lowercase: "Score" sorts before
        /// "count".
        /// </summary>
        private int CompareVarsByName(IVariable x, IVariable y)
        {
            return string.CompareOrdinal(x.Name, y.Name);
        }

        /// <summary>
        /// Builds the grouped list for a variable combo. A null datatype keeps every type, and
        /// excludeGuid drops one variable, which lets the second list omit the first. Read-only
        /// mode keeps only read-only variables, and any other mode keeps all access levels. The
        /// trigger's special variables that are missing are then added as System variables, but
        /// only when their properties can be resolved. The list is sorted by name and grouped with
        /// header entries.
        /// </summary>
        private IEnumerable<VariableListItem> GetVariablesToList(object datatype, Guid excludeGuid,
            VariableAccess accessmode)
        {
            List<Guid> specialvarGuids = null;
            if (Trigger != null && Trigger.ITrigger != null)
                specialvarGuids = Trigger.ITrigger.SpecialVariableGuids();

            if (specialvarGuids == null)
                specialvarGuids = new List<Guid>();


            var variables =
                ProjectFile.Current.Variables.Where(
                    variable =>
                    {
                        if (datatype != null && (VariableDataType) datatype != variable.VariableDataType)
                            return false;

                        if (variable.Guid == excludeGuid)
                            return false;

                        if (accessmode == VariableAccess._readonly)
                        {
                            if (variable.VariableAccess != accessmode)
                                return false;
                        }

                        return true;
                    })
                    .ToList();

            foreach (var itemguid in specialvarGuids)
            {
                // A special variable is skipped if it is the excluded one or is already in the
                // filtered list, which prevents duplicates.
                if (itemguid != excludeGuid && variables.All(variable => variable.Guid != itemguid))
                {
                    string name;
                    string objectproperty;
                    VariableDataType type;
                    VariableAccess access;
                    string description;
                    if (ProjectFile.Current.Variables.GetSpecialVariableProperties(itemguid, out name, out objectproperty,
                        out type, out access, out description))
                    {
                        variables.Add(new Variable(name, type, description, itemguid, VariableType.System)
                            {PropertyPath = objectproperty});
                    }
                }
            }

            //Sort the flat list by name
            variables.Sort(CompareVarsByName);

            //Create the  grouped list
            return
                new List<VariableListItem>(TriggerVariableItemGrouper.CreateGroupedVariableItems(variables,
                    variable => new VariableListItem(variable), VariableListItem.CreateHeader));
        }

        /// <summary>
        /// Clears and refills a combo between BeginUpdate and EndUpdate, and the finally ensures
        /// EndUpdate runs even if building the list throws.
        /// </summary>
        private void LoadVariables(MetroComboBox combo, object datatype, Guid excludeguid, VariableAccess accessmode)
        {
            combo.BeginUpdate();
            try
            {
                combo.Items.Clear();
                foreach (
                    var variable in
                        GetVariablesToList(datatype, excludeguid, accessmode))
                {
                    combo.AddItem(variable);
                }
            }
            finally
            {
                combo.EndUpdate();
            }
        }

        /// <summary>
        /// Must be called before AndOrItem is assigned, because assigning it selects indexes in the
        /// lists filled here. The first-variable list includes all data types.
        /// </summary>
        public void Init()
        {
            LoadVariables(comboBoxIfVar, null,
                Guid.Empty,
                VariableAccess.readwrite);

            TriggerWizard.LoadConditionalOperators(comboBoxIfVarOperator,
                AndOrItem == null ? Guid.Empty : AndOrItem.VariableGuid);

            LoadShapes();
            LoadLightBoxOptions();
        }

        /// <summary>
        /// Index 0 means lightboxed and index 1 means player frame; UpdateWindowIndex and
        /// okButton_Click rely on this order.
        /// </summary>
        private void LoadLightBoxOptions()
        {
            comboBoxLightBox.Items.Clear();
            comboBoxLightBox.Items.Add(Resources.ThisSlideIsLightBoxed);
            comboBoxLightBox.Items.Add(Resources.ThisSlideInPlayerFrame);
        }

        /// <summary>
        /// Lists only variables of the first variable's data type, without the first variable
        /// itself, so a variable cannot be compared with itself.
        /// </summary>
        private void FilterVars2List()
        {
            LoadVariables(comboBoxIfVar2,
                variabledatatype,
                AndOrItem.VariableGuid,
                VariableAccess.readwrite);
        }

        /// <summary>
        /// Opens the variable editor for a new variable. On OK, it adds the variable to the
        /// trigger, reloads the first-variable list, selects the new variable in the condition and
        /// marks the trigger dirty. UpdateUI runs after either result.
        /// </summary>
        private void buttonIfVar_Click(object sender, EventArgs e)
        {
            using (VariableEditor editor = new VariableEditor())
            {
                editor.Variable = null;
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    var newVarAdded = new Variable(editor.VariableName, editor.VariableDataType,
                        editor.VariableValue)
                    {
                        IsRandom = editor.Random,
                        RandomMin = editor.RandomMin,
                        RandomMax = editor.RandomMax
                    };
                    Trigger.AddVariable(newVarAdded);

                    LoadVariables(comboBoxIfVar, null,
                        Guid.Empty,
                        VariableAccess.readwrite);

                    //Load the new variable set the index to it
                    AndOrItem.VariableGuid = newVarAdded.Guid;
                    UpdateVariableIndex();
                    
                    //Notify that a variable has a new set of references
                    Trigger.NotifyVariableRefChanged(newVarAdded);
                    Trigger.MakeDirty();
                }
            }
            UpdateUI();
        }


        /// <summary>
        /// Stores the chosen operator, then rebuilds the Value/Variable choices, since Between
        /// allows only literal values, and lays the form out again.
        /// </summary>
        private void comboBoxIfVarOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading) return;
            if (comboBoxIfVarOperator.SelectedItem != null)
            {
                var operat = (TriggerWizardComboItem)comboBoxIfVarOperator.SelectedItem;
                AndOrItem._Operator = (Operators)operat.Object;
                UpdateTypeFilter();
                UpdateUiLayout();
            }
        }

        /// <summary>
        /// Between offers only Value and forces index 0. Any other operator offers both entries and
        /// takes the index from the condition type.
        /// </summary>
        private void UpdateTypeFilter()
        {
            comboBoxValueOrVar.BeginUpdate();
            try
            {
                comboBoxValueOrVar.Items.Clear();
                comboBoxValueOrVar.Items.Add(Resources.Value);

                //Cant use variables data types. Must use static static values.
                if (AndOrItem._Operator != Operators.Between)
                    comboBoxValueOrVar.Items.Add(Resources.Variable);
            }
            finally
            {
                comboBoxValueOrVar.EndUpdate();
            }


            if (AndOrItem._Operator != Operators.Between)
            {
                UpdateVarValueOrVarIndex();
            }
            else
            {
                comboBoxValueOrVar.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies the AND/OR choice into AndOrTemp. ShowAddAndOr reads the combo again on OK and
        /// commits it to AndOr.
        /// </summary>
        private void comboBoxANDOR_SelectedIndexChanged(object sender, EventArgs e)
        {
            AndOrItem.AndOrTemp = comboBoxAndor.SelectedIndex == 0 ? TriggerANDOR.And : TriggerANDOR.Or;
        }

        /// <summary>
        /// A group header cannot be a variable, so selecting one moves the selection to the next
        /// entry. For example, picking the header at index 3 selects index 4. The variable is then
        /// re-read only for variable-based conditions.
        /// </summary>
        private void comboBoxIfVar_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading)
                return;

            var selectedVariable = comboBoxIfVar.SelectedItem as VariableListItem;
            if (selectedVariable != null && selectedVariable.IsHeader)
            {
                comboBoxIfVar.SelectedIndex += 1;
            }

            if (AndOrItem.TriggerConditionDataType == TriggerConditionDataType.VariableValue ||
                AndOrItem.TriggerConditionDataType == TriggerConditionDataType.VariableVariable)
            {
                RedoVarSelection();
            }
        }

        /// <summary>
        /// Skips past a group header in the second-variable list in the same way. The chosen Guid
        /// is read later in okButton_Click.
        /// </summary>
        private void ComboBoxIfVar2OnSelectionChangeCommitted(object sender, EventArgs eventArgs)
        {
            var selectedVariable = comboBoxIfVar2.SelectedItem as VariableListItem;
            if (selectedVariable != null && selectedVariable.IsHeader)
            {
                comboBoxIfVar2.SelectedIndex += 1;
            }
        }

        /// <summary>
        /// Stores the selected variable, or Guid.Empty if none is selected, reloads the operators
        /// valid for its type, and records that type. Setting the property runs UpdateUI and
        /// refilters the second list before the final relayout.
        /// </summary>
        private void RedoVarSelection()
        {
            AndOrItem.VariableGuid = comboBoxIfVar.SelectedEnum != null
                ? ((VariableListItem) comboBoxIfVar.SelectedEnum).Guid
                : Guid.Empty;

            TriggerWizard.LoadConditionalOperators(comboBoxIfVarOperator,
                AndOrItem.VariableGuid);

            VariableDataType = TriggerWizard.GetVariableType(AndOrItem.VariableGuid);

            UpdateUiLayout();
        }

        /// <summary>
        /// Copies the editor values that no handler writes into the condition. Shape conditions
        /// need nothing here because their handlers already store the shape, operator and state.
        /// Both number values are stored even when the operator is not Between.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            switch (AndOrItem.TriggerConditionDataType)
            {
                    #region ShapeState
                case TriggerConditionDataType.ShapeState:
                    break;
                    #endregion ShapeState
                    #region Variable
                case TriggerConditionDataType.VariableValue:
                    switch (VariableDataType)
                    {
                        case VariableDataType.Boolean:
                            // With no selection, the Boolean value is stored as False.
                            AndOrItem.BoolValue = comboBoxIfVarValue1.SelectedEnum != null
                                ? BooleanInfo.GetSaveAsString((Zaldaren.Design.Triggers.UI.Boolean)comboBoxIfVarValue1.SelectedEnum)
                                : BooleanInfo.GetSaveAsString(Zaldaren.Design.Triggers.UI.Boolean.False);
                            break;
                        case VariableDataType.String:
                            AndOrItem.Value1 = textBoxStringVarValue.Text;
                            break;
                        case VariableDataType.Number:
                            AndOrItem.FloatValue1 = spinButtonValue1.ValueAsFloat;
                            AndOrItem.FloatValue2 = spinButtonValue2.ValueAsFloat;
                            break;
                    }
                    break;
                    #endregion Variable
                    #region Variable2
                case TriggerConditionDataType.VariableVariable:
                    AndOrItem.Variable2Guid = comboBoxIfVar2.SelectedEnum != null
                        ? ((VariableListItem) comboBoxIfVar2.SelectedEnum).Guid
                        : Guid.Empty;
                    break;
                    #endregion
                    #region Window
                case TriggerConditionDataType.WindowType:
                    // Index 0 is the lightboxed option, so any other index, including -1, stores
                    // false.
                    AndOrItem.LightBoxed = comboBoxLightBox.SelectedIndex == 0;
                    break;
                    #endregion Window
            }
        }

        /// <summary>
        /// Setting the type refreshes the whole UI and refilters the second-variable list, so code
        /// inside UpdateUI writes the backing field instead.
        /// </summary>
        public VariableDataType VariableDataType
        {
            get { return variabledatatype; }
            set
            {
                variabledatatype = value;
                UpdateUI();
                FilterVars2List();
            }
        }

        /// <summary>
        /// Switching to variables keeps whichever variable mode the Value/Variable combo shows:
        /// index 1 gives VariableVariable, and anything else gives VariableValue.
        /// </summary>
        private void radioButtonVars_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            if (radioButtonVars.Checked)
            {
                AndOrItem.TriggerConditionDataType = comboBoxValueOrVar.SelectedIndex == 1
                    ? TriggerConditionDataType.VariableVariable
                    : TriggerConditionDataType.VariableValue;
                UpdateUI();
            }
        }

        /// <summary>
        /// Switches the condition to a window-type test and rebuilds the UI. The handler is
        /// attached in the constructor rather than in InitializeComponent.
        /// </summary>
        private void radioButtonWindow_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            if (radioButtonWindow.Checked)
            {
                AndOrItem.TriggerConditionDataType = TriggerConditionDataType.WindowType;
                if (loading) return;
                UpdateUI();
            }
        }

        /// <summary>
        /// Switches the condition to a shape-state test and rebuilds the UI for it.
        /// </summary>
        private void radioButtonShapes_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            if (radioButtonShapes.Checked)
            {
                AndOrItem.TriggerConditionDataType = TriggerConditionDataType.ShapeState;
                if (loading) return;
                UpdateUI();
            }
        }

        /// <summary>
        /// The shape is always stored and the dependent lists are always reloaded, but the full UI
        /// refresh is skipped during loading.
        /// </summary>
        private void comboBoxShapes_SelectedIndexChanged(object sender, EventArgs e)
        {
            RedoShapeSelection();
            if (loading) return;
            UpdateUI();
        }

        /// <summary>
        /// A selected header, which cannot be selected as a shape, leaves ShapeGuid unchanged,
        /// while an empty selection clears it. The operator and state lists are rebuilt in both
        /// cases so that they match the current shape.
        /// </summary>
        private void RedoShapeSelection()
        {
            if (comboBoxShapes.SelectedItem != null)
            {
                if (((TriggerWizardComboItem) comboBoxShapes.SelectedItem).CanSelect)
                {
                    var item = (TriggerWizardComboItem) comboBoxShapes.Items[comboBoxShapes.SelectedIndex];
                    AndOrItem.ShapeGuid = item.Guid;
                }
            }
            else
            {
                AndOrItem.ShapeGuid = System.Guid.Empty;
            }

            LoadShapeStateOperators();
            LoadShapeStates();
        }

        /// <summary>
        /// With empty text, returns the first selectable item, so a new condition gets a default
        /// state. Otherwise it returns the first item whose display name matches without regard to
        /// case. Both paths return -1 when nothing qualifies.
        /// </summary>
        private int FindIndexOfDisplayName(ComboBox combo, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                //lets auto select the first item that is not a group or empty
                for (int index = 0; index <= combo.Items.Count - 1; index++)
                {
                    TriggerWizardComboItem item = combo.Items[index] as TriggerWizardComboItem;
                    if (item != null)
                    {
                        if (item.CanSelect)
                            return index;
                    }
                }

                return -1;
            }

            for (int index = 0; index <= combo.Items.Count - 1; index++)
            {
                if (combo.Items[index] is TriggerWizardComboItem)
                {
                    if (string.Compare(((TriggerWizardComboItem) combo.Items[index]).DisplayName, text,
                        StringComparison.OrdinalIgnoreCase) == 0)
                        return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Rebuilds the state list for the selected shape, which may be none, and then reselects
        /// the stored state by its local name. With no stored name, the first selectable state is
        /// chosen instead.
        /// </summary>
        private void LoadShapeStates()
        {
            var shapeitem = comboBoxShapes.SelectedIndex == -1
                ? null
                : comboBoxShapes.Items[comboBoxShapes.SelectedIndex] as TriggerWizardComboItem;

            IShape shape = shapeitem?.Object as IShape;

            comboBoxShapeStates.BeginUpdate();
            try
            {
                comboBoxShapeStates.Items.Clear();

                if (shape != null)
                {
                    var possibleStates = shape.GetAllStateNames();

                    // The builder is given an empty name map and an empty extra list, so the
                    // entries come from the shape's own state names. It adds plain entries through
                    // the first callback and entries under a header through the second.
                    new ShapeStateComboBoxItems(new Dictionary<string, IEnumerable<string>>(), possibleStates,
                        Enumerable.Empty<string>(),
                        toAdd => comboBoxShapeStates.Items.Add(new TriggerWizardComboItem(toAdd)),
                        (headerDescription, toAdd) =>
                            comboBoxShapeStates.Add(headerDescription, new TriggerWizardComboItem(toAdd)),
                        shape as ICharacterShape, Factory.CharacterFactory, new CharacterShapeFactory(),
                        new ComboBoxItemFactory())
                        .CreateSource();
                }
            }
            finally
            {
                comboBoxShapeStates.EndUpdate();
            }

            comboBoxShapeStates.SelectedIndex = FindIndexOfDisplayName(comboBoxShapeStates, AndOrItem.ShapeStateLocalName);
        }

        /// <summary>
        /// Returns false for a null slide, or for a slide with no shape that supports states.
        /// </summary>
        private bool HasShapesThatCanHaveStates(ISlideBase slidebase)
        {
            return slidebase?.Shapes.Any(shape => shape.SupportsStates) == true;
        }

        /// <summary>
        /// Sorts a copy of the shapes by group name and then by display name, and adds only shapes
        /// that support states. The input sequence itself is not reordered.
        /// </summary>
        private void AddShapes(MetroComboBox combo, IEnumerable<IShape> shapes)
        {
            if (shapes != null)
            {
                List<IShape> shapesToDisplay = new List<IShape>(shapes);
                shapesToDisplay.Sort(
                    (shape1, shape2) =>
                    {
                        int compareCategory = TriggerWizard.CompareStrings(shape1.ShapeGroup.ToString(), shape2.ShapeGroup.ToString());
                        if (compareCategory == 0)
                        {
                            compareCategory = TriggerWizard.CompareStrings(shape1.DisplayName, shape2.DisplayName);
                        }
                        return compareCategory;
                    });

                foreach (var shape in shapesToDisplay)
                {
                    if (shape.SupportsStates)
                        combo.AddItem(new TriggerWizardComboItem(shape.Guid, shape, shape.DisplayName,
                            shape.TypeName, shape.Name));
                }
            }
        }

        /// <summary>
        /// Groups state-capable shapes under a header per slide, and a header is added only when
        /// its slide has such shapes. When a subslide is current, the parent slide's shapes are
        /// listed before the subslide's. Otherwise the main slide is listed first, followed by each
        /// of its subslides.
        /// </summary>
        private void LoadShapes()
        {
            comboBoxShapes.BeginUpdate();
            try
            {
                comboBoxShapes.Items.Clear();
                if (ProjectProvider.CurrentSlideBase is ISubSlide)
                {
                    if (HasShapesThatCanHaveStates(ProjectProvider.CurrentSlide))
                    {
                        comboBoxShapes.AddItem(new TriggerWizardComboItem(Guid.Empty, null,
                            string.Format(Resources.ObjectsOnX,
                                ProjectProvider.CurrentSlide.DisplayName), true, true));
                        AddShapes(comboBoxShapes, ProjectProvider.CurrentSlide.Shapes);
                    }
                    if (HasShapesThatCanHaveStates(ProjectProvider.CurrentSlideBase))
                    {
                        comboBoxShapes.AddItem(new TriggerWizardComboItem(Guid.Empty, null,
                            string.Format(Resources.ObjectsOnX,
                                ProjectProvider.CurrentSlideBase.DisplayName), true, true));
                        AddShapes(comboBoxShapes, ProjectProvider.CurrentSlideBase.Shapes);
                    }
                }
                else if (ProjectProvider.CurrentSlideBase != null)
                {
                    if (HasShapesThatCanHaveStates(ProjectProvider.CurrentSlide))
                    {
                        comboBoxShapes.AddItem(new TriggerWizardComboItem(Guid.Empty, null,
                            string.Format(Resources.ObjectsOnX,
                                ProjectProvider.CurrentSlide.DisplayName), true, true));
                        AddShapes(comboBoxShapes, ProjectProvider.CurrentSlide.Shapes);
                    }

                    foreach (ISubSlide subslide in ProjectProvider.CurrentSlide.SubSlides)
                    {
                        if (HasShapesThatCanHaveStates(subslide))
                        {
                            comboBoxShapes.AddItem(new TriggerWizardComboItem(Guid.Empty, null,
                                string.Format(Resources.ObjectsOnX,
                                    subslide.DisplayName), true, true));
                            AddShapes(comboBoxShapes, subslide.Shapes);
                        }
                    }
                }
            }
            finally
            {
                comboBoxShapes.EndUpdate();
            }
        }

        /// <summary>
        /// Shape conditions allow only equality and inequality. The stored operator is reselected
        /// after the list is rebuilt.
        /// </summary>
        private void LoadShapeStateOperators()
        {
            comboBoxShapeOperators.BeginUpdate();
            try
            {
                comboBoxShapeOperators.Items.Clear();
                comboBoxShapeOperators.AddItem(new EnumItem(Operators.Equality));
                comboBoxShapeOperators.AddItem(new EnumItem(Operators.Inequality));
            }
            finally
            {
                comboBoxShapeOperators.EndUpdate();
            }
            comboBoxShapeOperators.SelectedEnum = AndOrItem.ShapeStateOperator;
        }

        /// <summary>
        /// Stores the operator when one is selected; while loading it is ignored.
        /// </summary>
        private void comboBoxShapeOperators_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading) return;
            if (comboBoxShapeOperators.SelectedIndex != -1)
            {
                AndOrItem.ShapeStateOperator = (Operators)comboBoxShapeOperators.SelectedEnum;
            }
        }


        /// <summary>
        /// The combo shows local state names, so the display name is translated before being stored
        /// as the condition's state name.
        /// </summary>
        private void comboBoxShapeStates_SelectedIndexChanged(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            if (combo != null)
            {
                if (combo.SelectedItem == null)
                    return;

                TriggerWizardComboItem item = (TriggerWizardComboItem) combo.SelectedItem;
                if (item != null)
                {
                    var translator = ShapeStateNameTranslator.CreateFromLocalName(item.DisplayName);
                    AndOrItem.ShapeStateName = translator.Name;
                }
            }
        }

        /// <summary>
        /// Blocks closing unless the dialog was cancelled and the required choices are missing. A
        /// shape condition needs a real shape, not a header, plus a state and an operator. A window
        /// condition needs a lightbox choice. Any other condition needs a variable and an operator.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.DialogResult != DialogResult.Cancel)
            {
                if (radioButtonShapes.Checked)
                {
                    var shapeItem = comboBoxShapes.SelectedItem != null
                        ? (TriggerWizardComboItem) comboBoxShapes.SelectedItem
                        : null;

                    if (shapeItem == null || !shapeItem.CanSelect)
                    {
                        e.Cancel = true;
                    }
                    else if (comboBoxShapeStates.SelectedIndex == -1 ||
                             comboBoxShapeOperators.SelectedIndex == -1)
                        e.Cancel = true;
                }
                else if (radioButtonWindow.Checked)
                {
                    e.Cancel = comboBoxLightBox.SelectedIndex == -1;
                }
                else if (comboBoxIfVar.SelectedIndex == -1 ||
                         comboBoxIfVarOperator.SelectedIndex == -1)
                    e.Cancel = true;
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Maps index 0 to VariableValue and any other index to VariableVariable, then lays the
        /// form out again so the matching value or second-variable row appears.
        /// </summary>
        private void comboBoxValueOrVar_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading) return;
            AndOrItem.TriggerConditionDataType = comboBoxValueOrVar.SelectedIndex == 0
                ? TriggerConditionDataType.VariableValue
                : TriggerConditionDataType.VariableVariable;
            UpdateUiLayout();
        }

        /// <summary>
        /// Copy the values from a trigger condition item to another.
        /// This method only copies properties that have the XmlAttrubyte defined.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        private static void CopyTriggerConditionItem(ITriggerConditionItem source, ITriggerConditionItem destination)
        {
            //Copy everything from live item to our temp item
            var stageType = typeof(TriggerConditionItem);
            var vector2dType = typeof(TriggerConditionItem);
            // Both branches reflect over TriggerConditionItem. Only writable properties marked
            // with XmlAttribute are copied, so any other state changed on the live item during
            // editing is not rolled back.
            foreach (PropertyInfo prop in FeatureExtensions.IsAvailable(Features.ModelChangeTriggers) ? stageType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) : vector2dType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (Attribute.IsDefined(prop, typeof(XmlAttributeAttribute)) && prop.CanWrite)
                    prop.SetValue(destination, prop.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// Runs the editor on the live condition and returns true on OK. On any other result, the
        /// properties saved in a clone taken beforehand are copied back. The clone is taken before
        /// the form exists, because the form writes into the item as soon as it is assigned.
        /// </summary>
        public static bool ShowAddAndOr(ITriggerBase trigger, ITriggerConditionItem conditionItem, Guid ownerobjectguid)
        {
            //We create a clone incase the user clicks cancel
            var tempConditionItem = (ITriggerConditionItem)conditionItem.Clone();

            using (TriggerAddAndOr editor = new TriggerAddAndOr())
            {
                editor.OwnerGuid = ownerobjectguid;
                editor.Trigger = trigger;
                editor.Init();
                // Assigned after Init, because assigning the item selects indexes in the lists
                // that Init fills.
                editor.AndOrItem = conditionItem;
                //Disable andor when we have 1 trigger condition
                int triggerCount = 0;
                if (trigger != null)
                    triggerCount += trigger.Conditions.Count(t => !t.MarkedForDeleting);
                // AND/OR is editable only when more than one condition is not marked for deletion
                // and this condition is not at index 0, since the first condition has nothing
                // before it to join. A null trigger counts as zero conditions.
                editor.labelAndOr.Enabled = triggerCount > 1 && conditionItem.Index > 0;
                editor.comboBoxAndor.Enabled = triggerCount > 1 && conditionItem.Index > 0;

                if (editor.ShowDialog() == DialogResult.OK)
                {
                    // The AND/OR choice is re-read from the combo and committed to AndOr only on
                    // OK. After cancel, the rollback restores the previous value.
                    conditionItem.AndOrTemp = editor.comboBoxAndor.SelectedIndex == 0 ? TriggerANDOR.And : TriggerANDOR.Or;
                    conditionItem.AndOr = conditionItem.AndOrTemp;
                    return true;
                }
            }

            //We cancelled so lets set 
            CopyTriggerConditionItem(tempConditionItem, conditionItem);
            // Reached after cancel or any other result that is not OK, once the clone's values
            // have been restored onto the live item.
            return false;
        }
    }
}
