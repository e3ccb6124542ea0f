/*
 * Shows and edits the text-box formatting of the selected shapes in a WinForms tool tab: vertical
 * alignment, text direction, autofit and wrapping, overflow scrolling, internal margins,
 * multi-line entry and character limit. SetShapes stores the selection and redraws every control
 * while the `updating` counter is raised, so the control event handlers do not write those values
 * back. SetAppearances and the display-language subscription both route through SetShapes. User
 * edits go from the handlers to the public properties, which read one shared value across all
 * shapes and write to every shape inside undo groups. Each margin side keeps its own undo group,
 * so successive edits to that margin append to one entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Autofac;
using System.ComponentModel;

using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;

using System.Reactive.Concurrency;
using System.Reactive.Linq;

using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Enums;
using static Zaldaren.Globalization.Translation.Messages;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Toolbox.Tools;

public sealed class AccessibleTextBoxTab : ToolTab
{
    /// <summary>
    /// Returned by GetCommonCharacterLimit when there are no length-limited entries or their limits
    /// differ. UpdateCharacterLimitControls then marks the spin box as indeterminate.
    /// </summary>
    const int InvalidCharacterLimit = -1;

	private readonly System.ComponentModel.IContainer components;

	private MetroRadioButton radioButtonFixedSize;
	private MetroRadioButton radioButtonExpandHeight;
	private MetroComboBox comboBoxAlignment;
	private MetroLabel labelAutofit;
	private MetroLabel labelMargins;
	private MetroLabel labelLeft;
	private MetroLabel labelRight;
	private MetroLabel labelTop;
	private MetroLabel labelBottom;
	private MetroNumericUpDown spinButtonRight;
	private MetroNumericUpDown spinButtonTop;
	private MetroNumericUpDown spinButtonBottom;
	private MetroNumericUpDown spinButtonLeft;
	private MetroLabel labelAlignment;
	private MetroComboBox comboBoxDirection;
	private MetroLabel labelDirection;

    /// <summary>
    /// Null until the first SetShapes call, and the getters treat null as "no value". SetShapes
    /// replaces it with a read-only list that holds no null entries.
    /// </summary>
    private IList<ITextBoxBase> shapes;
	/// <summary>
	/// This is a counter rather than a flag because SetShapes raises it and then calls
	/// UpdateAutofit, which raises it again. The inner finally block must not clear the outer
	/// guard.
	/// </summary>
	private int updating = 0;
    /// <summary>
    /// Kept between edits and passed back by ref to SetCommonMargin, so repeated spins of one
    /// margin join the same undo group. ResetHistory clears these groups.
    /// </summary>
    private IUndoGroup marginLeftHistory;
    private IUndoGroup marginTopHistory;
    private IUndoGroup marginRightHistory;
    private MetroRadioButton radioButtonExpandWidth;
    private Label labelDivider1;
    private Label labelDivider2;
    private Panel panelLegacy;
    private MetroCheckBox checkBoxWrap;
    private PictureBox imgAutofitPreview;
    private MetroRadioButton radioButtonDoNotAutofit;
    private MetroRadioButton radioButtonShrinkText;
    private MetroRadioButton radioButtonResizeShape;
    private MetroButton buttonUpgradeAutofit;
    private MetroLabel labelOverflowHandling;
    private Panel panelOverflowHandling;
    private MetroRadioButton radioButtonAddScrollbars;
    private MetroRadioButton radioButtonOverflow;
	private MetroCheckBox checkBoxMultiLine;
	private MetroCheckBox checkBoxCharacterLimit;
	private MetroNumericUpDown spinButtonCharacterLimit;
    private IUndoGroup marginBottomHistory;

    public VerticalAlign TextAlign
    {
        // NotSet doubles as the "mixed or unset" result, so a selection that disagrees reads as
        // NotSet.
        get { return GetCommonEnum(VerticalAlign.NotSet, shape => shape.VerticalAlign); }
        set { SetCommonEnum(value, (shape, vAlign) => shape.VerticalAlign = vAlign); }
    }

    public TextDirection TextDirection
    {
        get { return GetCommonEnum(TextDirection.NotSet, shape => shape.TextDirection); }
        set { SetCommonEnum(value, (shape, textDirection) => shape.TextDirection = textDirection); }
    }

    public Autofit Autofit
    {
        // The read skips text-entry shapes, but the setter writes to every shape. Because None is
        // the fallback, a mixed selection reads as None.
        get { return GetCommonEnum(Autofit.None, shape => shape.Autofit, shape => !(shape is ITextEntryBase)); }
        set { SetCommonEnum(value, (shape, autofit) => shape.Autofit = autofit); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BoolState ScrollOnOverflow
    {
        // Maps each shape's bool to a BoolState. Indeterminate is the fallback for a mixed
        // selection, and text entries are left out as in Autofit.
        get { return GetCommonEnum(BoolState.Indeterminate, shape => shape.ScrollOnOverflow ? BoolState.True : BoolState.False, shape => !(shape is ITextEntryBase)); }
        set
        {
            // Indeterminate is only a display state, so assigning it changes nothing.
            if (value == BoolState.Indeterminate) { return; }
            SetCommonEnum(value, (shape, scroll) => shape.ScrollOnOverflow = scroll == BoolState.True);
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public BoolState WrapText
    {
        get { return GetCommonEnum(BoolState.Indeterminate, shape => shape.WrapText ? BoolState.True : BoolState.False); }
        set
        {
            if (value == BoolState.Indeterminate) { return; }
            SetCommonEnum(value, (shape, wrap) => shape.WrapText = wrap == BoolState.True);
            // Of all the setters here, only the wrap setter notifies FormatterContext after
            // writing.
            FormatterContext.NotifyChange();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public float MarginLeft
    {
        // Returns float.MaxValue when the shapes disagree; UpdateMarginControls treats that value
        // as indeterminate.
        get { return GetCommonMargin(shape => shape.TextMarginLeft); }
        // Passing the field by ref lets SetCommonMargin store the group it began or appended to.
        set { SetCommonMargin(value, (shape, margin) => shape.TextMarginLeft = margin, ref marginLeftHistory); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public float MarginTop
    {
        get { return GetCommonMargin(shape => shape.TextMarginTop); }
        set { SetCommonMargin(value, (shape, margin) => shape.TextMarginTop = margin, ref marginTopHistory); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public float MarginRight
    {
        get { return GetCommonMargin(shape => shape.TextMarginRight); }
        set { SetCommonMargin(value, (shape, margin) => shape.TextMarginRight = margin, ref marginRightHistory); }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public float MarginBottom
    {
        get { return GetCommonMargin(shape => shape.TextMarginBottom); }
        set { SetCommonMargin(value, (shape, margin) => shape.TextMarginBottom = margin, ref marginBottomHistory); }
    }

    /// <summary>
    /// Text entries that support changing the max length of the textbox
    /// </summary>
    private IEnumerable<ILengthLimitedTextEntry> LengthLimitedTextEntries
    {
        get
        {
            // Filters lazily, so each enumeration reflects the current `shapes` field.
            return shapes.OfType<ILengthLimitedTextEntry>();
        }
    }

	public AccessibleTextBoxTab()
	{
        // InitializeComponent must run first: Init fills the combo boxes it creates, and the label
        // text read next already has its resources applied.
        InitializeComponent();
        Init();
        // Captured once so UpdateMultiLine can restore the autofit heading after switching it to
        // the text-entry wording.
        defaultAutoFitLabelText = labelAutofit.Text;

        MouseEnter += OnMouseEnterActivate;
        // Disabled controls raise no mouse events of their own, so the tab and the two panels that
        // host the autofit radio buttons watch the pointer and find the child under it themselves.
        MouseMove += OnMouseMoveDisabledToolTip;
        panelOverflowHandling.MouseMove += OnMouseMoveDisabledToolTip;
        panelLegacy.MouseMove += OnMouseMoveDisabledToolTip;

        // A language change re-runs SetShapes on the current dispatcher, the UI thread, so enabled
        // states that depend on the displayed language are recomputed. The subscription is
        // disposed in Dispose.
        displayLanguageChangedSubscription = ApplicationDispatcher.Messages.Observe<DisplayLanguageUpdated>()
            .ObserveOn(DispatcherScheduler.Current)
            .Subscribe(_ =>
            {
                if (shapes != null)
                {
                    SetShapes(shapes);
                }
            });
    }

    /// <summary>
    /// Creates the child controls, applies localized resources and wires most handlers.
    /// radioButtonOverflow shares radioButtonAddScrollbars_CheckedChanged, while the multi-line and
    /// character-limit handlers are wired later in Init. The margin spins run 0 to 2112 and the
    /// character limit 0 to 5000.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(AccessibleTextBoxTab));
        this.radioButtonFixedSize = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.radioButtonExpandHeight = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.radioButtonExpandWidth = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.comboBoxAlignment = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelAlignment = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelAutofit = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelMargins = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonRight = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelRight = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonTop = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelTop = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonBottom = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelBottom = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.spinButtonLeft = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.labelLeft = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxDirection = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.labelDirection = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.labelDivider1 = new System.Windows.Forms.Label();
        this.labelDivider2 = new System.Windows.Forms.Label();
        this.panelLegacy = new System.Windows.Forms.Panel();
        this.checkBoxMultiLine = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        this.checkBoxCharacterLimit = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        this.spinButtonCharacterLimit = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
        this.radioButtonDoNotAutofit = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.radioButtonShrinkText = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.radioButtonResizeShape = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.checkBoxWrap = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        this.imgAutofitPreview = new System.Windows.Forms.PictureBox();
        this.buttonUpgradeAutofit = new Zaldaren.Windows.Forms.Metro.MetroButton();
        this.labelOverflowHandling = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.panelOverflowHandling = new System.Windows.Forms.Panel();
        this.radioButtonAddScrollbars = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.radioButtonOverflow = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonRight)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonTop)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonBottom)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonLeft)).BeginInit();
        this.panelLegacy.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.imgAutofitPreview)).BeginInit();
        this.panelOverflowHandling.SuspendLayout();
        this.SuspendLayout();
        // 
        // labelDescription
        // 
        componentResourceManager.ApplyResources(this.labelDescription, "labelDescription");
        this.labelDescription.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.labelDescription.DoubleClick += new System.EventHandler(this.labelDescription_DoubleClick);
        // 
        // radioButtonFixedSize
        // 
        componentResourceManager.ApplyResources(this.radioButtonFixedSize, "radioButtonFixedSize");
        this.radioButtonFixedSize.Name = "radioButtonFixedSize";
        this.radioButtonFixedSize.TabStop = true;
        this.radioButtonFixedSize.CheckedChanged += new System.EventHandler(this.radioButtonFixedSize_CheckedChanged);
        // 
        // radioButtonExpandHeight
        // 
        componentResourceManager.ApplyResources(this.radioButtonExpandHeight, "radioButtonExpandHeight");
        this.radioButtonExpandHeight.Name = "radioButtonExpandHeight";
        this.radioButtonExpandHeight.TabStop = true;
        this.radioButtonExpandHeight.CheckedChanged += new System.EventHandler(this.radioButtonExpandHeight_CheckedChanged);
        // 
        // radioButtonExpandWidth
        // 
        componentResourceManager.ApplyResources(this.radioButtonExpandWidth, "radioButtonExpandWidth");
        this.radioButtonExpandWidth.Name = "radioButtonExpandWidth";
        this.radioButtonExpandWidth.TabStop = true;
        this.radioButtonExpandWidth.CheckedChanged += new System.EventHandler(this.radioButtonExpandWidth_CheckedChanged);
        // 
        // comboBoxAlignment
        // 
        this.comboBoxAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        componentResourceManager.ApplyResources(this.comboBoxAlignment, "comboBoxAlignment");
        this.comboBoxAlignment.Name = "comboBoxAlignment";
        this.comboBoxAlignment.SelectedIndexChanged += new System.EventHandler(this.comboBoxAlignment_SelectedIndexChanged);
        // 
        // labelAlignment
        // 
        componentResourceManager.ApplyResources(this.labelAlignment, "labelAlignment");
        this.labelAlignment.Name = "labelAlignment";
        this.labelAlignment.DoubleClick += new System.EventHandler(this.labelAlignment_DoubleClick);
        // 
        // labelAutofit
        // 
        this.labelAutofit.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        componentResourceManager.ApplyResources(this.labelAutofit, "labelAutofit");
        this.labelAutofit.Name = "labelAutofit";
        this.labelAutofit.DoubleClick += new System.EventHandler(this.labelAutofit_DoubleClick);
        // 
        // labelMargins
        // 
        this.labelMargins.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        componentResourceManager.ApplyResources(this.labelMargins, "labelMargins");
        this.labelMargins.Name = "labelMargins";
        // 
        // spinButtonRight
        // 
        this.spinButtonRight.AlwaysShowDecimals = false;
        this.spinButtonRight.BackColor = System.Drawing.Color.White;
        this.spinButtonRight.DecimalPlaces = 0;
        this.spinButtonRight.Increment = 1D;
        this.spinButtonRight.Indeterminate = false;
        componentResourceManager.ApplyResources(this.spinButtonRight, "spinButtonRight");
        this.spinButtonRight.Maximum = 2112D;
        this.spinButtonRight.Minimum = 0D;
        this.spinButtonRight.Name = "spinButtonRight";
        this.spinButtonRight.TabStop = false;
        this.spinButtonRight.Value = 10D;
        this.spinButtonRight.ValueAsFloat = 10F;
        this.spinButtonRight.ValueChanged += new System.EventHandler(this.spinButtonRight_ValueChanged);
        // 
        // labelRight
        // 
        componentResourceManager.ApplyResources(this.labelRight, "labelRight");
        this.labelRight.Name = "labelRight";
        // 
        // spinButtonTop
        // 
        this.spinButtonTop.AlwaysShowDecimals = false;
        this.spinButtonTop.BackColor = System.Drawing.Color.White;
        this.spinButtonTop.DecimalPlaces = 0;
        this.spinButtonTop.Increment = 1D;
        this.spinButtonTop.Indeterminate = false;
        componentResourceManager.ApplyResources(this.spinButtonTop, "spinButtonTop");
        this.spinButtonTop.Maximum = 2112D;
        this.spinButtonTop.Minimum = 0D;
        this.spinButtonTop.Name = "spinButtonTop";
        this.spinButtonTop.TabStop = false;
        this.spinButtonTop.Value = 10D;
        this.spinButtonTop.ValueAsFloat = 10F;
        this.spinButtonTop.ValueChanged += new System.EventHandler(this.spinButtonTop_ValueChanged);
        // 
        // labelTop
        // 
        componentResourceManager.ApplyResources(this.labelTop, "labelTop");
        this.labelTop.Name = "labelTop";
        // 
        // spinButtonBottom
        // 
        this.spinButtonBottom.AlwaysShowDecimals = false;
        this.spinButtonBottom.BackColor = System.Drawing.Color.White;
        this.spinButtonBottom.DecimalPlaces = 0;
        this.spinButtonBottom.Increment = 1D;
        this.spinButtonBottom.Indeterminate = false;
        componentResourceManager.ApplyResources(this.spinButtonBottom, "spinButtonBottom");
        this.spinButtonBottom.Maximum = 2112D;
        this.spinButtonBottom.Minimum = 0D;
        this.spinButtonBottom.Name = "spinButtonBottom";
        this.spinButtonBottom.TabStop = false;
        this.spinButtonBottom.Value = 10D;
        this.spinButtonBottom.ValueAsFloat = 10F;
        this.spinButtonBottom.ValueChanged += new System.EventHandler(this.spinButtonBottom_ValueChanged);
        // 
        // labelBottom
        // 
        componentResourceManager.ApplyResources(this.labelBottom, "labelBottom");
        this.labelBottom.Name = "labelBottom";
        // 
        // spinButtonLeft
        // 
        this.spinButtonLeft.AlwaysShowDecimals = false;
        this.spinButtonLeft.BackColor = System.Drawing.Color.White;
        this.spinButtonLeft.DecimalPlaces = 0;
        this.spinButtonLeft.Increment = 1D;
        this.spinButtonLeft.Indeterminate = false;
        componentResourceManager.ApplyResources(this.spinButtonLeft, "spinButtonLeft");
        this.spinButtonLeft.Maximum = 2112D;
        this.spinButtonLeft.Minimum = 0D;
        this.spinButtonLeft.Name = "spinButtonLeft";
        this.spinButtonLeft.TabStop = false;
        this.spinButtonLeft.Value = 10D;
        this.spinButtonLeft.ValueAsFloat = 10F;
        this.spinButtonLeft.ValueChanged += new System.EventHandler(this.spinButtonLeft_ValueChanged);
        // 
        // labelLeft
        // 
        componentResourceManager.ApplyResources(this.labelLeft, "labelLeft");
        this.labelLeft.Name = "labelLeft";
        // 
        // comboBoxDirection
        // 
        this.comboBoxDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        componentResourceManager.ApplyResources(this.comboBoxDirection, "comboBoxDirection");
        this.comboBoxDirection.Name = "comboBoxDirection";
        this.comboBoxDirection.SelectedIndexChanged += new System.EventHandler(this.comboBoxDirection_SelectedIndexChanged);
        // 
        // labelDirection
        // 
        componentResourceManager.ApplyResources(this.labelDirection, "labelDirection");
        this.labelDirection.Name = "labelDirection";
        this.labelDirection.DoubleClick += new System.EventHandler(this.labelDirection_DoubleClick);
        // 
        // labelDivider1
        // 
        this.labelDivider1.BackColor = System.Drawing.Color.Silver;
        componentResourceManager.ApplyResources(this.labelDivider1, "labelDivider1");
        this.labelDivider1.Name = "labelDivider1";
        // 
        // labelDivider2
        // 
        this.labelDivider2.BackColor = System.Drawing.Color.Silver;
        componentResourceManager.ApplyResources(this.labelDivider2, "labelDivider2");
        this.labelDivider2.Name = "labelDivider2";
        // 
        // panelLegacy
        // 
        this.panelLegacy.Controls.Add(this.radioButtonDoNotAutofit);
        this.panelLegacy.Controls.Add(this.radioButtonShrinkText);
        this.panelLegacy.Controls.Add(this.radioButtonResizeShape);
        this.panelLegacy.Controls.Add(this.checkBoxWrap);
        componentResourceManager.ApplyResources(this.panelLegacy, "panelLegacy");
        this.panelLegacy.Name = "panelLegacy";
        // 
        // checkBoxMultiLine
        // 
        componentResourceManager.ApplyResources(this.checkBoxMultiLine, "checkBoxMultiLine");
        this.checkBoxMultiLine.Name = "checkBoxMultiLine";
        this.checkBoxMultiLine.WordWrap = false;
        // 
        // checkBoxCharacterLimit
        // 
        componentResourceManager.ApplyResources(this.checkBoxCharacterLimit, "checkBoxCharacterLimit");
        this.checkBoxCharacterLimit.Name = "checkBoxCharacterLimit";
        this.checkBoxCharacterLimit.WordWrap = false;
        // 
        // spinButtonCharacterLimit
        // 
        componentResourceManager.ApplyResources(this.spinButtonCharacterLimit, "spinButtonCharacterLimit");
        this.spinButtonCharacterLimit.Name = "spinButtonCharacterLimit";
        this.spinButtonCharacterLimit.Minimum = 0D;
        this.spinButtonCharacterLimit.Maximum = 5000D;

        // 
        // radioButtonDoNotAutofit
        // 
        componentResourceManager.ApplyResources(this.radioButtonDoNotAutofit, "radioButtonDoNotAutofit");
        this.radioButtonDoNotAutofit.Name = "radioButtonDoNotAutofit";
        this.radioButtonDoNotAutofit.TabStop = true;
        this.radioButtonDoNotAutofit.CheckedChanged += new System.EventHandler(this.radioButtonDoNotAutofit_CheckedChanged);
        // 
        // radioButtonShrinkText
        // 
        componentResourceManager.ApplyResources(this.radioButtonShrinkText, "radioButtonShrinkText");
        this.radioButtonShrinkText.Name = "radioButtonShrinkText";
        this.radioButtonShrinkText.TabStop = true;
        this.radioButtonShrinkText.CheckedChanged += new System.EventHandler(this.radioButtonShrinkText_CheckedChanged);
        // 
        // radioButtonResizeShape
        // 
        componentResourceManager.ApplyResources(this.radioButtonResizeShape, "radioButtonResizeShape");
        this.radioButtonResizeShape.Name = "radioButtonResizeShape";
        this.radioButtonResizeShape.TabStop = true;
        this.radioButtonResizeShape.CheckedChanged += new System.EventHandler(this.radioButtonResizeShape_CheckedChanged);
        // 
        // checkBoxWrap
        // 
        componentResourceManager.ApplyResources(this.checkBoxWrap, "checkBoxWrap");
        this.checkBoxWrap.Name = "checkBoxWrap";
        this.checkBoxWrap.WordWrap = false;
        this.checkBoxWrap.CheckedChanged += new System.EventHandler(this.checkBoxWrap_CheckedChanged);
        // 
        // imgAutofitPreview
        // 
        this.imgAutofitPreview.Image = global::Zaldaren.Design.Properties.Resources.expandheight_preview;
        componentResourceManager.ApplyResources(this.imgAutofitPreview, "imgAutofitPreview");
        this.imgAutofitPreview.Name = "imgAutofitPreview";
        this.imgAutofitPreview.TabStop = false;
        // 
        // buttonUpgradeAutofit
        // 
        componentResourceManager.ApplyResources(this.buttonUpgradeAutofit, "buttonUpgradeAutofit");
        this.buttonUpgradeAutofit.Name = "buttonUpgradeAutofit";
        this.buttonUpgradeAutofit.Click += new System.EventHandler(this.buttonUpgradeAutofit_Click);
        // 
        // labelOverflowHandling
        // 
        componentResourceManager.ApplyResources(this.labelOverflowHandling, "labelOverflowHandling");
        this.labelOverflowHandling.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.labelOverflowHandling.Name = "labelOverflowHandling";
        // 
        // panelOverflowHandling
        // 
        this.panelOverflowHandling.Controls.Add(this.radioButtonAddScrollbars);
        this.panelOverflowHandling.Controls.Add(this.radioButtonOverflow);
        componentResourceManager.ApplyResources(this.panelOverflowHandling, "panelOverflowHandling");
        this.panelOverflowHandling.Name = "panelOverflowHandling";
        // 
        // radioButtonAddScrollbars
        // 
        componentResourceManager.ApplyResources(this.radioButtonAddScrollbars, "radioButtonAddScrollbars");
        this.radioButtonAddScrollbars.Name = "radioButtonAddScrollbars";
        this.radioButtonAddScrollbars.TabStop = true;
        this.radioButtonAddScrollbars.CheckedChanged += new System.EventHandler(this.radioButtonAddScrollbars_CheckedChanged);
        // 
        // radioButtonOverflow
        // 
        this.radioButtonOverflow.AutoToolTip = false;
        componentResourceManager.ApplyResources(this.radioButtonOverflow, "radioButtonOverflow");
        this.radioButtonOverflow.Name = "radioButtonOverflow";
        this.radioButtonOverflow.TabStop = true;
        this.radioButtonOverflow.CheckedChanged += new System.EventHandler(this.radioButtonAddScrollbars_CheckedChanged);
        // 
        // AccessibleTextBoxTab
        // 
        componentResourceManager.ApplyResources(this, "$this");
        this.Controls.Add(this.checkBoxMultiLine);
        this.Controls.Add(this.checkBoxCharacterLimit);
        this.Controls.Add(this.spinButtonCharacterLimit);
        this.Controls.Add(this.panelOverflowHandling);
        this.Controls.Add(this.labelOverflowHandling);
        this.Controls.Add(this.imgAutofitPreview);
        this.Controls.Add(this.panelLegacy);
        this.Controls.Add(this.labelDivider2);
        this.Controls.Add(this.labelDivider1);
        this.Controls.Add(this.comboBoxDirection);
        this.Controls.Add(this.comboBoxAlignment);
        this.Controls.Add(this.labelDirection);
        this.Controls.Add(this.labelAlignment);
        this.Controls.Add(this.spinButtonLeft);
        this.Controls.Add(this.spinButtonBottom);
        this.Controls.Add(this.labelBottom);
        this.Controls.Add(this.spinButtonTop);
        this.Controls.Add(this.labelTop);
        this.Controls.Add(this.spinButtonRight);
        this.Controls.Add(this.labelRight);
        this.Controls.Add(this.labelMargins);
        this.Controls.Add(this.labelLeft);
        this.Controls.Add(this.radioButtonExpandWidth);
        this.Controls.Add(this.radioButtonExpandHeight);
        this.Controls.Add(this.radioButtonFixedSize);
        this.Controls.Add(this.labelAutofit);
        this.Controls.Add(this.buttonUpgradeAutofit);
        this.Name = "AccessibleTextBoxTab";
        this.DoubleClick += new System.EventHandler(this.TextBoxTab_DoubleClick);
        this.Controls.SetChildIndex(this.buttonUpgradeAutofit, 0);
        this.Controls.SetChildIndex(this.labelAutofit, 0);
        this.Controls.SetChildIndex(this.radioButtonFixedSize, 0);
        this.Controls.SetChildIndex(this.radioButtonExpandHeight, 0);
        this.Controls.SetChildIndex(this.radioButtonExpandWidth, 0);
        this.Controls.SetChildIndex(this.labelLeft, 0);
        this.Controls.SetChildIndex(this.labelMargins, 0);
        this.Controls.SetChildIndex(this.labelRight, 0);
        this.Controls.SetChildIndex(this.spinButtonRight, 0);
        this.Controls.SetChildIndex(this.labelTop, 0);
        this.Controls.SetChildIndex(this.spinButtonTop, 0);
        this.Controls.SetChildIndex(this.labelBottom, 0);
        this.Controls.SetChildIndex(this.spinButtonBottom, 0);
        this.Controls.SetChildIndex(this.spinButtonLeft, 0);
        this.Controls.SetChildIndex(this.labelAlignment, 0);
        this.Controls.SetChildIndex(this.labelDirection, 0);
        this.Controls.SetChildIndex(this.comboBoxAlignment, 0);
        this.Controls.SetChildIndex(this.comboBoxDirection, 0);
        this.Controls.SetChildIndex(this.labelDivider1, 0);
        this.Controls.SetChildIndex(this.labelDivider2, 0);
        this.Controls.SetChildIndex(this.panelLegacy, 0);
        this.Controls.SetChildIndex(this.imgAutofitPreview, 0);
        this.Controls.SetChildIndex(this.labelDescription, 0);
        this.Controls.SetChildIndex(this.labelOverflowHandling, 0);
        this.Controls.SetChildIndex(this.panelOverflowHandling, 0);
        this.Controls.SetChildIndex(this.checkBoxMultiLine, 0);
        this.Controls.SetChildIndex(this.checkBoxCharacterLimit, 0);
        this.Controls.SetChildIndex(this.spinButtonCharacterLimit, 0);
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonRight)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonTop)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonBottom)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinButtonLeft)).EndInit();
        this.panelLegacy.ResumeLayout(false);
        this.panelLegacy.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.imgAutofitPreview)).EndInit();
        this.panelOverflowHandling.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

	/// <summary>
	/// Rebuilds the tab for a new selection. Each section flag is ANDed across shapes, so a section
	/// stays enabled only if every shape enables it. inDocument requires every shape to be a text
	/// entry, while includeTextEntries turns true as soon as any numeric text entry appears. On an
	/// empty list the flags stay true, but `enabled` turns false.
	/// </summary>
	public void SetShapes(IList<ITextBoxBase> selectedShapes)
	{
        bool alignSectionEnabled = true;
        bool autofitSectionEnabled = true;
        bool internalMarginSectionEnabled = true;

        bool inDocument = true;

        bool includeTextEntries = false;

        var shapes = new List<ITextBoxBase>(selectedShapes.Count);
        // Null entries are dropped here, so later code can index and dereference shapes without
        // null checks.
        foreach (var shape in selectedShapes.Where(s => s != null))
		{
			alignSectionEnabled = alignSectionEnabled && shape.EnabledTextFormatSections.HasFlag(TextTabSection.Aligment);
            autofitSectionEnabled = autofitSectionEnabled && shape.EnabledTextFormatSections.HasFlag(TextTabSection.Autofit);
            internalMarginSectionEnabled = internalMarginSectionEnabled && shape.EnabledTextFormatSections.HasFlag(TextTabSection.InternalMargin);
            
            inDocument = inDocument && shape is ITextEntryBase;
            includeTextEntries = includeTextEntries || shape is ITextEntryBase textEntryBase && textEntryBase.Numeric;

            shapes.Add(shape);
		}
        // The field is assigned before the refresh below, because the property getters read the
        // field, not this local list of the same name.
        this.shapes = shapes.AsReadOnly();

        var project = ProjectFile.Current?.Project;
        // SupportsText being Indeterminate still counts as enabled; only an explicit False
        // disables the tab.
        bool enabled = this.shapes.Count > 0 && project != null && FormatterContext.SupportsText != BoolState.False;
        inDocument = inDocument && enabled;

        // While raised, setting SelectedIndex, Checked or Value below fires handlers that return
        // early instead of writing to the shapes and adding undo entries.
        updating++;
		try
		{			
            // The enum value is used directly as the combo index, so its numeric order must match
            // the item order added in Init.
            UpdateCombo(labelAlignment, comboBoxAlignment, (int)TextAlign, enabled, alignSectionEnabled);
            // Stacked has no combo item and is shown as Horizontal; for example, a Stacked shape
            // selects the first item.
            UpdateCombo(labelDirection, comboBoxDirection, (int)(TextDirection == TextDirection.Stacked ? TextDirection.Horizontal : TextDirection), enabled, alignSectionEnabled);
            UpdateAutofit(enabled && autofitSectionEnabled);
            
            UpdateMarginControls(labelLeft, spinButtonLeft, MarginLeft, shape => shape.TextMarginLeft, enabled, internalMarginSectionEnabled);
            UpdateMarginControls(labelTop, spinButtonTop, MarginTop, shape => shape.TextMarginTop, enabled, internalMarginSectionEnabled);
            UpdateMarginControls(labelRight, spinButtonRight, MarginRight, shape => shape.TextMarginRight, enabled, internalMarginSectionEnabled);
            UpdateMarginControls(labelBottom, spinButtonBottom, MarginBottom, shape => shape.TextMarginBottom, enabled, internalMarginSectionEnabled);

            // Without a project the multi-line pass is skipped, so those controls keep their
            // previous visibility.
            if (project != null)
            {
                UpdateMultiLine(inDocument, includeTextEntries, project);                
            }

            UpdateCharacterLimitControls(enabled, includeTextEntries);
        }
		finally
		{
            updating--;
        }
    }

    /// <summary>
    /// float.MaxValue means the shapes disagree. In that case the spin shows the first shape's
    /// margin and is marked indeterminate; for example, left margins of 4 and 8 show 4 as
    /// indeterminate. `enabled` implies at least one shape, so shapes[0] exists whenever it is
    /// read.
    /// </summary>
    private void UpdateMarginControls(MetroLabel label, MetroNumericUpDown spin, float value,
        Func<ITextBoxBase, int> getFunc, bool enabled, bool enableMargin)
    {
        label.Enabled = enabled;
        // The label follows only the tab-wide state, while the spin also needs the margin section
        // to be enabled.
        spin.Enabled = enabled && enableMargin;

        if (FloatingPointHelper.Equal(value, float.MaxValue, 1e-5))
        {
            spin.Value = enabled ? getFunc(shapes[0]) : 0;
        }
        else
        {
            spin.Value = value;
        }

        spin.Indeterminate = FloatingPointHelper.Equal(value, float.MaxValue, 1e-5);
    }

    /// <summary>
    /// Redraws both autofit layouts, the newer radio set and the legacy panel, choosing which one
    /// is visible by the project's defaults. It returns early if there is no selection or project,
    /// or if any shape has no project.
    /// </summary>
    private void UpdateAutofit(bool autofitSectionEnabled)
    {
        var project = ProjectFile.Current?.Project;
        if (shapes == null || project == null || shapes.Any(s => s.Project == null)) { return; }

        // The value is kept as the enabled state the section was last drawn with.
        lastAutofitSectionEnabled = autofitSectionEnabled;
        // This raises the counter itself because the radio handlers call it after a user change,
        // when the counter is zero. Setting Checked below would otherwise fire them again.
        updating ++;

        try
        {
            var autofit = Autofit;
            var autofitWrap = WrapText;

            bool legacyDefaults = !project.UseNewAutofitDefaults;
            bool translatedLanguageDisplayed = project.IsDisplayingTranslatedLanguage();
            // While a translated language is displayed the whole section is disabled;
            // OnMouseMoveDisabledToolTip explains why to the user.
            bool enableAutofitSection = autofitSectionEnabled && !translatedLanguageDisplayed;

            // The upgrade button is shown only for projects still on legacy defaults, and only
            // when the feature is available.
            buttonUpgradeAutofit.Visible = legacyDefaults && Features.AutofitImprovements.IsAvailable();
            buttonUpgradeAutofit.Enabled = enableAutofitSection;

            radioButtonExpandHeight.Enabled = enableAutofitSection; 
            radioButtonExpandWidth.Enabled = enableAutofitSection;
            radioButtonFixedSize.Enabled = enableAutofitSection;

            radioButtonExpandHeight.Visible = !legacyDefaults;
            radioButtonExpandWidth.Visible = !legacyDefaults;
            radioButtonFixedSize.Visible = !legacyDefaults;

            // The two settings map to one choice: Resize with wrap means expand height, Resize
            // without wrap means expand width, and None or Shrink mean fixed size. Resize with
            // mixed wrap checks none of the three.
            radioButtonExpandHeight.Checked = (autofit == Autofit.Resize && autofitWrap == BoolState.True);
            radioButtonExpandWidth.Checked = (autofit == Autofit.Resize && autofitWrap == BoolState.False);
            radioButtonFixedSize.Checked = (autofit == Autofit.None || autofit == Autofit.Shrink);

            panelOverflowHandling.Visible = !legacyDefaults;
            labelOverflowHandling.Visible = !legacyDefaults;

            // Overflow handling applies only to fixed-size boxes, since growing boxes do not
            // overflow in these modes.
            bool enableOverflowHandling = enableAutofitSection && radioButtonFixedSize.Checked;

            radioButtonAddScrollbars.Enabled = enableOverflowHandling;
            radioButtonOverflow.Enabled = enableOverflowHandling;
            
            // Both overflow options stay unchecked when the shapes disagree about scrolling.
            radioButtonAddScrollbars.Checked = radioButtonFixedSize.Checked 
                && ScrollOnOverflow == BoolState.True;
            radioButtonOverflow.Checked = radioButtonFixedSize.Checked 
                && ScrollOnOverflow == BoolState.False;

            // This must come after the Checked states above, because the preview is chosen from
            // them.
            UpdateAutofitPreview();
            imgAutofitPreview.Visible = !legacyDefaults;

            panelLegacy.Visible = legacyDefaults;

            checkBoxWrap.Enabled = enableAutofitSection;
            radioButtonDoNotAutofit.Enabled = enableAutofitSection;
            radioButtonShrinkText.Enabled = enableAutofitSection;
            radioButtonResizeShape.Enabled = enableAutofitSection;

            checkBoxWrap.Checked = autofitWrap == BoolState.True;
            radioButtonDoNotAutofit.Checked = autofit == Autofit.None;
            radioButtonShrinkText.Checked = autofit == Autofit.Shrink;
            radioButtonResizeShape.Checked = autofit == Autofit.Resize;

            // The enabled states may just have changed, so any tooltip explaining a disabled
            // control is dropped.
            HideDisabledControlToolTip();
        }
        finally
        {
            updating--;
        }
    }

    /// <summary>
    /// Activates the owning form when the pointer enters the tab while some other form is active.
    /// </summary>
    private void OnMouseEnterActivate(object sender, EventArgs e)
    {
        var form = FindForm();
        if (form != null && !ReferenceEquals(Form.ActiveForm, form))
        {
            // If form is not active - activate it.
            form.Activate();
        }
    }

    /// <summary>
    /// disabledControlToolTip is shown manually and disposed in Dispose. activeToolTipTarget
    /// records which control it currently describes.
    /// </summary>
    private readonly ToolTip disabledControlToolTip = new ToolTip();
    private readonly string defaultAutoFitLabelText;
    private Control activeToolTipTarget;
    private readonly IDisposable displayLanguageChangedSubscription;
    private bool lastAutofitSectionEnabled;

    /// <summary>
    /// Shows the translated-language tooltip while the pointer is over a disabled autofit or
    /// overflow control, and hides it otherwise. If the pointer stays over the same target, the
    /// tooltip is not shown again, which avoids flicker on every mouse move.
    /// </summary>
    private void OnMouseMoveDisabledToolTip(object sender, MouseEventArgs e)
    {
        // e.Location is relative to the sender, which is the tab or one of the two panels, so the
        // child is found in that sender's own coordinates.
        var child = ((Control)sender).GetChildAtPoint(e.Location, GetChildAtPointSkip.Invisible);
        var project = ProjectFile.Current?.Project;

        if (child != null && !child.IsDisposed && project != null && !child.Enabled && IsAutofitOrOverflowControl(child)
            && project.IsDisplayingTranslatedLanguage())
        {
            if (!ReferenceEquals(activeToolTipTarget, child))
            {                
                ShowDisabledControlToolTip(child);
            }
        }
        else if (activeToolTipTarget != null)
        {            
            HideDisabledControlToolTip();
        }
    }

    private bool IsAutofitOrOverflowControl(Control control)
    {
        return ReferenceEquals(control, radioButtonFixedSize)
            || ReferenceEquals(control, radioButtonExpandHeight)
            || ReferenceEquals(control, radioButtonExpandWidth)
            || ReferenceEquals(control, radioButtonAddScrollbars)
            || ReferenceEquals(control, radioButtonOverflow)
            || ReferenceEquals(control, checkBoxWrap)
            || ReferenceEquals(control, radioButtonDoNotAutofit)
            || ReferenceEquals(control, radioButtonShrinkText)
            || ReferenceEquals(control, radioButtonResizeShape)
            || ReferenceEquals(control, buttonUpgradeAutofit);
    }

    private void ShowDisabledControlToolTip(Control child)
    {
        // Places the tip just below the control's bottom-left corner, converted into this tab's
        // client coordinates because the tooltip is shown relative to the tab.
        var screenLocation = child.PointToScreen(new Point(0, child.Height));
        var clientLocation = PointToClient(screenLocation);

        disabledControlToolTip.Show(Zaldaren.Design.Properties.Resources.FormatTextBoxAutofitTargetLanguageToolTip, this, clientLocation.X, clientLocation.Y);

        activeToolTipTarget = child;
    }

    private void HideDisabledControlToolTip()
    {
        disabledControlToolTip.Hide(this);
        activeToolTipTarget = null;
    }

    // Show the label for a multi-line text entry rather than autofit
    private void UpdateMultiLine(bool showMultiLine, bool includesNumeric, IProject project)
    {
        // showMultiLine is true only when every shape is a text entry. Any numeric entry hides
        // both the heading and the multi-line checkbox.
        labelAutofit.Text = showMultiLine ? Zaldaren.Design.Properties.Resources.TextEntry : defaultAutoFitLabelText;
        labelAutofit.Visible = !showMultiLine || !includesNumeric;

        checkBoxMultiLine.Visible = showMultiLine && !includesNumeric;

        // This runs after UpdateAutofit in SetShapes, so these visibility settings override the
        // ones UpdateAutofit chose. For example, with all non-numeric text entries, every autofit
        // control is hidden.
        panelLegacy.Visible = !project.UseNewAutofitDefaults && !showMultiLine;        
        var autofitSettingsVisible = project.UseNewAutofitDefaults && !showMultiLine;
        panelOverflowHandling.Visible = autofitSettingsVisible;
        labelOverflowHandling.Visible = autofitSettingsVisible;

        radioButtonExpandHeight.Visible = autofitSettingsVisible;
        radioButtonExpandWidth.Visible = autofitSettingsVisible;
        radioButtonFixedSize.Visible = autofitSettingsVisible;

        imgAutofitPreview.Visible = autofitSettingsVisible;

        // This runs while SetShapes holds `updating`, so CheckBoxMultiLine_CheckedChanged does not
        // write the value back.
        if (showMultiLine)
        {
            // Update the multi line checkbox to wrap
            checkBoxMultiLine.Checked = WrapText == BoolState.True;
        }
    }

    /// <summary>
    /// The limit controls are shown only when the tab is enabled, no numeric entry is selected, and
    /// every shape supports a length limit. A limit of 0 means no limit. With limits of 10 and 20,
    /// the result is -1: the checkbox is unchecked, and the spin shows 25 as indeterminate.
    /// </summary>
    private void UpdateCharacterLimitControls(bool enabled, bool includesNumeric)
    {
        var showCharacterLimit = enabled && !includesNumeric && shapes.All(s => s is ILengthLimitedTextEntry);
        checkBoxCharacterLimit.Visible = showCharacterLimit;
        checkBoxCharacterLimit.Enabled = showCharacterLimit;

        spinButtonCharacterLimit.Visible = showCharacterLimit;
        spinButtonCharacterLimit.Enabled = showCharacterLimit;
        
        if (!showCharacterLimit) { return; }

        var maxLength = GetCommonCharacterLimit();

        bool hasMaxLength = maxLength > 0;
        checkBoxCharacterLimit.Checked = hasMaxLength;
        spinButtonCharacterLimit.Enabled = hasMaxLength;

        spinButtonCharacterLimit.Value = hasMaxLength ? maxLength : 25;

        spinButtonCharacterLimit.Indeterminate = maxLength == InvalidCharacterLimit;
    }

    private void UpdateAutofitPreview()
    {
        // Falls back to no image when no option is checked, for example with mixed Resize
        // wrapping.
        imgAutofitPreview.Image = radioButtonExpandHeight.Checked
            ? Properties.Resources.expandheight_preview
            : radioButtonExpandWidth.Checked
                ? Properties.Resources.expandwidth_preview
                : radioButtonFixedSize.Checked
                    ? Properties.Resources.fixedsize_preview
                    : (Bitmap)null;
    }

    /// <summary>
    /// Setting SelectedIndex fires SelectedIndexChanged. ExecuteComboBoxCommand ignores it while
    /// updating, but the direction handler still updates the alignment label text.
    /// </summary>
    private void UpdateCombo(MetroLabel label, MetroComboBox combo, int selectedIndex, bool dialogEnabled, bool alignmentEnabled)
	{
		label.Enabled = dialogEnabled;
		combo.Enabled = dialogEnabled && alignmentEnabled;
		combo.SelectedIndex = selectedIndex;
	}

    public override void SetAppearances(IReadOnlyList<IAppearance> newAppearances)
    {
        base.SetAppearances(newAppearances);

        // Margin undo groups are cleared before the new selection is shown, so margin edits to the
        // new selection start a fresh undo entry unless an outer group is open.
        ResetHistory();

        // Uses an empty selection when the context has no shapes, which disables the tab.
        var shapes = FormatterContext.Shapes?.OfType<ITextBoxBase>().ToList() ?? new List<ITextBoxBase>();
        SetShapes(shapes.AsReadOnly());
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            displayLanguageChangedSubscription?.Dispose();
            components?.Dispose();
            disabledControlToolTip.Dispose();
        }
        base.Dispose(disposing);
    }

    private void Init()
	{
		// The item order must match the numeric order of VerticalAlign and TextDirection, because
		// SetShapes selects by casting the enum to an index.
		comboBoxAlignment.Items.AddRange(new[] {
			new CommandComboBoxItem(Command.GetCommand("TextAlignTop")),
			new CommandComboBoxItem(Command.GetCommand("TextAlignMiddle")),
			new CommandComboBoxItem(Command.GetCommand("TextAlignBottom"))
		});

        comboBoxDirection.Items.AddRange(new[] {
            new CommandComboBoxItem(Command.GetCommand("TextDirectionHorizontal")),
            new CommandComboBoxItem(Command.GetCommand("TextDirectionRotate90")),
			new CommandComboBoxItem(Command.GetCommand("TextDirectionRotate270"))
		});

        comboBoxAlignment.DropDownWidth = 158;
        comboBoxAlignment.DropDownHeight = 182;
        comboBoxAlignment.MaxDropDownItems = 3;
        
        comboBoxDirection.DropDownWidth = 158;
        comboBoxDirection.DropDownHeight = 182;
        comboBoxDirection.MaxDropDownItems = 3;

        spinButtonRight.PostFix = Zaldaren.Design.Properties.Resources.PixelsPostFix;
        spinButtonTop.PostFix = Zaldaren.Design.Properties.Resources.PixelsPostFix;
        spinButtonBottom.PostFix = Zaldaren.Design.Properties.Resources.PixelsPostFix;
        spinButtonLeft.PostFix = Zaldaren.Design.Properties.Resources.PixelsPostFix;

        labelDivider1.BackColor = MetroTheme.ColorTable.SeparatorLightColor;
        labelDivider2.BackColor = MetroTheme.ColorTable.SeparatorLightColor;

        // Listen for updates
        checkBoxMultiLine.CheckedChanged += CheckBoxMultiLine_CheckedChanged;
        checkBoxCharacterLimit.CheckedChanged += CheckBoxCharacterLimit_CheckedChanged;
        spinButtonCharacterLimit.ValueChanged += SpinButtonCharacterLimit_ValueChanged;
    }

    /// <summary>
    /// Returns unsetValue when there is no selection. Shapes rejected by `supports` are ignored.
    /// Only leading values equal to unsetValue are skipped: for [NotSet, Top, Top] the NotSet is
    /// dropped before the consistency check, but for [Top, NotSet] it is kept.
    /// </summary>
    private T GetCommonEnum<T>(T unsetValue, Func<ITextBoxBase, T> get, Func<ITextBoxBase, bool> supports = null) where T : System.Enum
    {
        if (shapes == null) { return unsetValue; }
        return shapes.Where(shape => supports == null || supports(shape))
            .Select(get)
            .SkipWhile(value => value.Equals(unsetValue))
            .GetConsistentValue(unsetValue);
    }

    private void SetCommonEnum<T>(T value, Action<ITextBoxBase,T> assign) where T : System.Enum
    {
        if (shapes == null) { return; }
        // All shapes change inside one undo group, and each shape is added to the group before it
        // is modified.
        using (var history = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.FormatTextBox))
        {
            foreach (var shape in shapes)
            {
                history.Add(shape);
                assign(shape, value);
            }
        }
    }

    private int GetCommonCharacterLimit()
    {
        var commonTextboxes = LengthLimitedTextEntries.ToList();
        // If there are no entries, this gives -1. Skip(1).All on an empty list is true, so -1 is
        // returned unchanged.
        int firstLimit = commonTextboxes.FirstOrDefault()?.MaxLength ?? InvalidCharacterLimit;

        if (commonTextboxes.Skip(1).All(tb => tb.MaxLength == firstLimit))
        {
            // All the textboxes have a common max length
            return firstLimit;
        }

        return InvalidCharacterLimit;
    }

    private float GetCommonMargin(Func<ITextBoxBase, float> get)
    {
        // Leading margins equal to int.MaxValue are skipped; equality is tested with a tolerance.
        // A null selection also gives float.MaxValue.
        return shapes?
            .Select(get)
            .SkipWhile(margin => FloatingPointHelper.Equal(margin, int.MaxValue))
            .GetConsistentValue(float.MaxValue, (left, right) => FloatingPointHelper.Equal(left, right)) ?? float.MaxValue;
    }

    /// <summary>
    /// The value is truncated to int, so 4.7 becomes 4. The group is written back through
    /// `undoGroup` before it is disposed, so the next call with the same field appends to it.
    /// Outside a TabDialog the group is null, and the shapes still change without an undo entry.
    /// </summary>
    private void SetCommonMargin(float value, Action<ITextBoxBase, int> assign, ref IUndoGroup undoGroup)
    {
        if (shapes != null)
        {
            var localUndo = undoGroup = BeginOrAppendToUndoGrouping(undoGroup, Zaldaren.Design.Properties.Resources.FormatTextBox);
            try
            {
                foreach (var shape in shapes)
                {
                    undoGroup?.Add(shape);
                    assign(shape, (int)value);
                    shape.MakeDirty(true);
                }
            }
            finally
            {
                localUndo?.Dispose();
            }
        }
    }

    /// <summary>
    /// Returns null when the tab is not inside a TabDialog; the `using` statements in the radio
    /// handlers accept null.
    /// </summary>
    private IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName)
    {
        if (ParentForm is TabDialog dialog)
        {
            return dialog.BeginOrAppendToUndoGrouping(UndoManager, appendToUndoGroup, actionName);
        }
        return null;
    }

    private void ResetHistory()
    {
        // While the undo manager is mid-group, the margin groups are kept, so edits stay part of
        // the enclosing operation.
        if (UndoManager is { IsGrouping: true })
        {
            return;
        }

        // Reset if not nested in a larger operation
        marginLeftHistory = null;
        marginTopHistory = null;
        marginRightHistory = null;
        marginBottomHistory = null;
    }

    private void ExecuteComboBoxCommand(ComboBox comboBox)
	{
		// Items that are not CommandComboBoxItem, or whose command is not a CommandBase, are
		// silently ignored.
		if (!Updating)
		{
			((comboBox.SelectedItem as CommandComboBoxItem)?.Command as CommandBase)?.Execute();
		}
    }

    private bool Updating { get { return updating > 0; } }
    
    private void comboBoxAlignment_SelectedIndexChanged(object sender, EventArgs e)
    {
        ExecuteComboBoxCommand(sender as ComboBox);
    }

    private void comboBoxDirection_SelectedIndexChanged(object sender, EventArgs e)
    {
		var combo = sender as ComboBox;
        ExecuteComboBoxCommand(combo);

        // Horizontal text pairs with vertical alignment and the rotated directions pair with
        // horizontal alignment. Any other direction leaves the label text as it was.
        if(combo?.SelectedItem != null)
        {
            switch ((((CommandComboBoxItem)combo.SelectedItem).Command as TextDirectionBaseCommand)?.TextDirection)
            {
                case TextDirection.Horizontal:
                    labelAlignment.Text = Zaldaren.Design.Properties.Resources.AndVerticalAlignmentColon;
                    break;
                case TextDirection.Vertical:
                case TextDirection.Vertical270:
                    labelAlignment.Text = Zaldaren.Design.Properties.Resources.AndHorizontalAlignmentColon;
                    break;
            }

            comboBoxAlignment.Refresh();
        }
    }

    private void radioButtonExpandWidth_CheckedChanged(object sender, EventArgs e)
    {
        // Unchecking a sibling also raises CheckedChanged, so only the newly checked button acts.
        // Autofit and wrap then change inside one shared undo grouping.
        if (!Updating && radioButtonExpandWidth.Checked)
        {
            using (BeginOrAppendToUndoGrouping(null, Zaldaren.Design.Properties.Resources.FormatTextBox))
            {
                Autofit = Autofit.Resize;
                WrapText = BoolState.False;
            }
            // Redraws with the section treated as enabled, without rechecking the per-shape
            // section flags.
            UpdateAutofit(true);
        }
    }
    
    private void radioButtonExpandHeight_CheckedChanged(object sender, EventArgs e)
    {
        if (!Updating && radioButtonExpandHeight.Checked)
        {
            using (BeginOrAppendToUndoGrouping(null, Zaldaren.Design.Properties.Resources.FormatTextBox))
            {
                Autofit = Autofit.Resize;
                WrapText = BoolState.True;
            }
            UpdateAutofit(true);
        }
    }

    private void radioButtonFixedSize_CheckedChanged(object sender, EventArgs e)
    {
        if (!Updating && radioButtonFixedSize.Checked)
        {
            using (BeginOrAppendToUndoGrouping(null, Zaldaren.Design.Properties.Resources.FormatTextBox))
            {
                Autofit = Autofit.None;
                // Fixed size also turns wrapping on, so switching away from expand-width leaves
                // the text wrapped.
                WrapText = BoolState.True;
            }
            UpdateAutofit(true);
        }
    }

    private void radioButtonDoNotAutofit_CheckedChanged(object sender, EventArgs e)
    {
        // The legacy options change only Autofit and leave WrapText as it is; wrapping is set
        // separately through checkBoxWrap.
        if (!Updating && radioButtonDoNotAutofit.Checked)
        {
            using (BeginOrAppendToUndoGrouping(null, Zaldaren.Design.Properties.Resources.FormatTextBox))
            {
                Autofit = Autofit.None;
            }
            UpdateAutofit(true);
        }
    }

    private void radioButtonShrinkText_CheckedChanged(object sender, EventArgs e)
    {
        if (!Updating && radioButtonShrinkText.Checked)
        {
            using (BeginOrAppendToUndoGrouping(null, Zaldaren.Design.Properties.Resources.FormatTextBox))
            {
                Autofit = Autofit.Shrink;
            }
            UpdateAutofit(true);
        }
    }

    private void radioButtonResizeShape_CheckedChanged(object sender, EventArgs e)
    {
        if (!Updating && radioButtonResizeShape.Checked)
        {
            using (BeginOrAppendToUndoGrouping(null, Zaldaren.Design.Properties.Resources.FormatTextBox))
            {
                Autofit = Autofit.Resize;
            }
            UpdateAutofit(true);
        }
    }

    private void checkBoxWrap_CheckedChanged(object sender, EventArgs e)
    {
        if (!Updating)
        {
            WrapText = checkBoxWrap.Checked
                ? BoolState.True
                : BoolState.False;
        }
    }

    private void CheckBoxMultiLine_CheckedChanged(object sender, EventArgs e)
    {
        if (!Updating)
        {
            // Multi-line is stored as the wrap setting of the text entries.
            WrapText = checkBoxMultiLine.Checked
                ? BoolState.True
                : BoolState.False;
        }
    }

    private void CheckBoxCharacterLimit_CheckedChanged(object sender, EventArgs e)
    {
        SetMaxLength();
    }

    private void SpinButtonCharacterLimit_ValueChanged(object sender, EventArgs e)
    {
        SetMaxLength();
    }

    /// <summary>
    /// Update the max length of the selected textboxes from the GUI controls
    /// </summary>
    private void SetMaxLength()
    {
        // A box without a limit is stored as 0, matching UpdateCharacterLimitControls, which
        // treats 0 as "no limit".
        if (Updating) { return; }

        bool hasMaxLength = checkBoxCharacterLimit.Checked;
        int maxLength = hasMaxLength ? (int)spinButtonCharacterLimit.Value : 0;

        foreach (var text in LengthLimitedTextEntries)
        {
            text.MaxLength = maxLength;
        }

        spinButtonCharacterLimit.Enabled = hasMaxLength;
        // After a user edit, every entry shares the value just written, so the spin is no longer
        // indeterminate.
        spinButtonCharacterLimit.Indeterminate = false;        
    }
   
    /// <summary>
    /// Both overflow radios share this handler. Checking Overflow unchecks AddScrollbars, and
    /// either event computes False from that radio's state.
    /// </summary>
    private void radioButtonAddScrollbars_CheckedChanged(object sender, EventArgs e)
    {
        if (Updating) { return; }

        ScrollOnOverflow = radioButtonAddScrollbars.Checked
            ? BoolState.True
            : BoolState.False;
    }

    private void spinButtonLeft_ValueChanged(object sender, EventArgs e)
    {
        if (Updating) { return; }

        // Goes through the MarginLeft setter, so the change joins marginLeftHistory.
        MarginLeft = spinButtonLeft.ValueAsFloat;
    }

    private void spinButtonTop_ValueChanged(object sender, EventArgs e)
    {
        if (Updating) { return; }

        MarginTop = spinButtonTop.ValueAsFloat;
    }

    private void spinButtonRight_ValueChanged(object sender, EventArgs e)
    {
        if (Updating) { return; }

        MarginRight = spinButtonRight.ValueAsFloat;
    }

    private void spinButtonBottom_ValueChanged(object sender, EventArgs e)
    {
        if (Updating) { return; }

        MarginBottom = spinButtonBottom.ValueAsFloat;
    }

    private void labelAlignment_DoubleClick(object sender, EventArgs e)
    {
        ResetVerticalAlign();
    }

    /// <summary>
    /// With the Conditional attribute, calls are removed unless DEBUG is defined, so in other
    /// builds double-clicking the label does nothing.
    /// </summary>
    [Conditional("DEBUG")]
    private void ResetVerticalAlign()
    {
        foreach (var shape in shapes)
        {
            shape.VerticalAlign = VerticalAlign.NotSet;
        }
        // Re-runs SetShapes so the controls show the reset values.
        SetShapes(shapes);
    }

    private void labelDirection_DoubleClick(object sender, EventArgs e)
    {
        ResetHorizontalAlign();
    }

    [Conditional("DEBUG")]
    private void ResetHorizontalAlign()
    {
        foreach (var shape in shapes)
        {
            shape.HorizontalAlign = HorizontalAlign.NotSet;
        }
        SetShapes(shapes);
    }

    private void labelAutofit_DoubleClick(object sender, EventArgs e)
    {
        ResetAutofit();
    }

    [Conditional("DEBUG")]
    private void ResetAutofit()
    {
        foreach (var shape in shapes)
        {
            shape.Autofit = Autofit.None;
        }
        SetShapes(shapes);
    }

    [Conditional("DEBUG")]
    private void ResetWrapText()
    {
        foreach (var shape in shapes)
        {
            shape.ResetWrapText();
        }
        SetShapes(shapes);
    }

    private void TextBoxTab_DoubleClick(object sender, EventArgs e)
    {
    }

    [Conditional("DEBUG")]
    private void ResetAppearance()
    {
        foreach (var shape in shapes)
        {
            shape.Reset();
        }
        SetShapes(shapes);
    }

    private void labelDescription_DoubleClick(object sender, EventArgs e)
    {
        ResetAppearance();
    }

    private void buttonUpgradeAutofit_Click(object sender, EventArgs e)
    {
	    // SetShapes is called after the command so the tab re-reads the project's autofit defaults
	    // and switches layouts.
	    var command = Command.GetCommand<RibbonUpgradeAutofitCommand>();
	    command.Execute();

	    SetShapes(shapes);
    } 
}
