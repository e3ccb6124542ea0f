/*
 * Edits the gradient of a list of appearances, either the fill gradient or the line gradient as
 * chosen by the EffectType. SetAppearances stores the list and loads the controls while the
 * updating flag is raised, so the control events it triggers do not write back. After that, each
 * user edit goes through a property setter that applies the value to every appearance inside an
 * undo group. Stops are edited by index: the combo box entry at position i stands for stop i in
 * every appearance, and the list is only filled when all appearances share identical stops.
 * CheckButtons then enables each editor from the stop count and the gradient type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Controls;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Toolbox
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// Hidden from the designer toolbox; the control is created in code and fed through
    /// SetAppearances.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class GradientBase : BaseUserControl
    {
        private MetroNumericUpDown numericUpDownGradientAngle;
        private MetroLabel labelGradientAngle;
        private FormDropDownButton buttonGradientDirection;
        private MetroLabel labelGradientDirection;
        private MetroComboBox comboBoxGradientType;
        private MetroLabel labelGradientType;
        private FormDropDownButton buttonGradientPreset;
        private MetroLabel labelGradientPreset;
        private Slider sliderStopPosition;
        private MetroComboBox comboBoxStops;
        private MetroButton buttonAddStop;
        private MetroButton buttonRemoveStop;
        public MetroCheckBox checkBoxRotate;
        private MetroLabel labelGradientColor;
        private Slider sliderTransparency;
        private MetroColorPickerButton colorPickerGradient;
        private MetroLabel labelGradentStops2;
        private MetroLabel labelGradientStops;
        /// <summary>
        /// Container for designer components; it stays null here, and Dispose only disposes it when
        /// it is set.
        /// </summary>
        private readonly Container components = null;

        /// <summary>
        /// Null when there is no current project file; ResetHistory checks for that, but other
        /// setters call it directly.
        /// </summary>
        private static IUndoManager UndoManager => ProjectFile.Current?.UndoManager;
        /// <summary>
        /// Delegates to the hosting TabDialog so a series of edits to the same property can share
        /// one undo group. It returns null when the parent form is not a TabDialog.
        /// </summary>
        private IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName)
        {
            if (this.ParentForm is TabDialog tabDialog)
            {
                return tabDialog.BeginOrAppendToUndoGrouping(UndoManager, appendToUndoGroup, actionName);
            }
            return null;
        }

        /// <summary>
        /// Drops the four stored undo groups so the next edit of each property starts a fresh
        /// group, for example after a new selection is loaded. It returns early while the undo
        /// manager is grouping, so edits made inside an outer group keep appending.
        /// </summary>
        private void ResetHistory()
        {
            if (UndoManager != null)
            {
                // If the history is part of an undo grouping then this method should not reset the history.
                if (UndoManager.IsGrouping)
                {
                    return;
                }
            }
            stopColorHistory = null;
            stopPositionHistory = null;
            gradientTypeHistory = null;
            angleHistory = null;
        }

        /// <summary>
        /// Combo box entry for one color stop; the stop sits in Value and the label shown comes
        /// from Description through ToString.
        /// </summary>
        private sealed class ColorStopComboBoxItem : IMetroComboBoxItem
        {
            /// <summary>
            /// Forces the first Index assignment to build Description even when the index is 0.
            /// Without it, 0 equals the field's default and Description would stay null.
            /// </summary>
            private bool indexSet;
            private int index;

            public ColorStopComboBoxItem(ColorStop value, int index)
            {
                this.Index = index;
                this.Value = value;
            }

            public int Index
            {
                get
                {
                    return index;
                }
                set
                {
                    // Description is rebuilt only when the index really changes or was never set.
                    // Index 2 gives the resource format the number 3, so labels count from one.
                    if (!indexSet || index != value)
                    {
                        index = value;
                        Description = string.Format(Resources.GradientStopX, index + 1);
                        indexSet = true;
                    }
                }
            }

            public object Value { get; private set; }

            public string Description { get; private set; }

            public string Warning => String.Empty;

            public Boolean CanSelect => true;

            public Boolean IsHeader => false;

            public Boolean IsEnabled => true;

            public Image Image => null;

            public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

            public int ItemHeight => 24;

            public override string ToString()
                => Description;

        }

        /// <summary>
        /// Raised while code pushes model values into the controls. Every change handler checks it
        /// so that loading the UI is not written back to the appearances as an edit.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Undo groups kept per property across edits. Each setter assigns the group returned by
        /// BeginOrAppendToUndoGrouping to its field, so later edits of the same kind append to it
        /// until ResetHistory clears the fields.
        /// </summary>
        private IUndoGroup stopColorHistory;
        private IUndoGroup stopPositionHistory;
        private IUndoGroup gradientTypeHistory;
        private IUndoGroup angleHistory;
        /// <summary>
        /// Appearances being edited; null means nothing is loaded, and every getter then returns
        /// its neutral value.
        /// </summary>
        private IReadOnlyList<IAppearance> appearances;
        /// <summary>
        /// Chooses GradientFill or GradientLine on each appearance; every getter and setter repeats
        /// this choice.
        /// </summary>
        private EffectType effecttype;

        /// <summary>
        /// InitializeComponent must run before Init, because Init sets text on the controls it
        /// creates. Presets are skipped in design mode.
        /// </summary>
        public GradientBase()
        {
            InitializeComponent();
            this.Init();
            if (!IDE.DesignMode)
            {
                LoadGradientPresets();
            }
        }

        /// <summary>
        /// Applies localized tooltips and the label and suffix texts of the two sliders, replacing
        /// the placeholder text set during component setup.
        /// </summary>
        private void Init()
        {
            buttonGradientPreset.Tooltip = Resources.PresetColors;
            buttonGradientDirection.Tooltip = Resources.Direction;
            colorPickerGradient.Tooltip = Resources.Color;
            sliderTransparency.LabelText = Resources.AndTransparencyColon;
            sliderTransparency.Suffix = Resources.Percentage;
            sliderStopPosition.LabelText = Resources.AndStopPositionColon;
            sliderStopPosition.Suffix = Resources.Percentage;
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
        /// Creates the child controls, applies layout and text from the resource manager, and
        /// connects each editor's change event to its handler below.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GradientBase));
            this.labelGradientColor = new MetroLabel();
            this.numericUpDownGradientAngle = new MetroNumericUpDown();
            this.labelGradientAngle = new MetroLabel();
            this.buttonGradientDirection = new FormDropDownButton();
            this.labelGradientDirection = new MetroLabel();
            this.comboBoxGradientType = new MetroComboBox();
            this.labelGradientType = new MetroLabel();
            this.buttonGradientPreset = new FormDropDownButton();
            this.labelGradientPreset = new MetroLabel();
            this.labelGradentStops2 = new MetroLabel();
            this.comboBoxStops = new MetroComboBox();
            this.buttonAddStop = new MetroButton();
            this.buttonRemoveStop = new MetroButton();
            this.checkBoxRotate = new MetroCheckBox();
            this.labelGradientStops = new MetroLabel();
            this.sliderStopPosition = new Slider();
            this.colorPickerGradient = new MetroColorPickerButton();
            this.sliderTransparency = new Slider();
            ((ISupportInitialize)(this.numericUpDownGradientAngle)).BeginInit();
            this.SuspendLayout();
            // 
            // labelGradientColor
            // 
            resources.ApplyResources(this.labelGradientColor, "labelGradientColor");
            this.labelGradientColor.Name = "labelGradientColor";
            // 
            // numericUpDownGradientAngle
            // 
            resources.ApplyResources(this.numericUpDownGradientAngle, "numericUpDownGradientAngle");
            this.numericUpDownGradientAngle.AlwaysShowDecimals = false;
            this.numericUpDownGradientAngle.BackColor = Color.White;
            this.numericUpDownGradientAngle.DecimalPlaces = 0;
            this.numericUpDownGradientAngle.Increment = 1D;
            this.numericUpDownGradientAngle.Indeterminate = false;
            this.numericUpDownGradientAngle.Maximum = 359.8999938964844D;
            this.numericUpDownGradientAngle.Minimum = 0D;
            this.numericUpDownGradientAngle.Name = "numericUpDownGradientAngle";
            this.numericUpDownGradientAngle.TabStop = false;
            this.numericUpDownGradientAngle.Value = 0D;
            this.numericUpDownGradientAngle.ValueAsFloat = 0F;
            this.numericUpDownGradientAngle.ValueChanged += new EventHandler(this.numericUpDownGradientAngle_ValueChanged);
            // 
            // labelGradientAngle
            // 
            resources.ApplyResources(this.labelGradientAngle, "labelGradientAngle");
            this.labelGradientAngle.Name = "labelGradientAngle";
            // 
            // buttonGradientDirection
            // 
            resources.ApplyResources(this.buttonGradientDirection, "buttonGradientDirection");
            this.buttonGradientDirection.AllowDown = true;
            this.buttonGradientDirection.DrawBlock = true;
            this.buttonGradientDirection.Name = "buttonGradientDirection";
            this.buttonGradientDirection.PopUpHeight = 138;
            this.buttonGradientDirection.PopUpWidth = 184;
            this.buttonGradientDirection.ShowDropArrow = true;
            this.buttonGradientDirection.SelectionChange += new EventHandler(this.buttonGradientDirection_SelectionChange);
            this.buttonGradientDirection.BeforePopup += new EventHandler(this.buttonGradientDirection_BeforePopup);
            // 
            // labelGradientDirection
            // 
            resources.ApplyResources(this.labelGradientDirection, "labelGradientDirection");
            this.labelGradientDirection.Name = "labelGradientDirection";
            // 
            // comboBoxGradientType
            // 
            resources.ApplyResources(this.comboBoxGradientType, "comboBoxGradientType");
            this.comboBoxGradientType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxGradientType.Name = "comboBoxGradientType";
            this.comboBoxGradientType.SelectedIndexChanged += new EventHandler(this.comboBoxGradientType_SelectedIndexChanged);
            // 
            // labelGradientType
            // 
            resources.ApplyResources(this.labelGradientType, "labelGradientType");
            this.labelGradientType.Name = "labelGradientType";
            // 
            // buttonGradientPreset
            // 
            resources.ApplyResources(this.buttonGradientPreset, "buttonGradientPreset");
            this.buttonGradientPreset.AllowDown = true;
            this.buttonGradientPreset.DrawBlock = true;
            this.buttonGradientPreset.Name = "buttonGradientPreset";
            this.buttonGradientPreset.PopUpHeight = 224;
            this.buttonGradientPreset.PopUpWidth = 224;
            this.buttonGradientPreset.ShowDropArrow = true;
            this.buttonGradientPreset.SelectionChange += new EventHandler(this.buttonGradientPreset_SelectionChange);
            // 
            // labelGradientPreset
            // 
            resources.ApplyResources(this.labelGradientPreset, "labelGradientPreset");
            this.labelGradientPreset.Name = "labelGradientPreset";
            // 
            // labelGradentStops2
            // 
            resources.ApplyResources(this.labelGradentStops2, "labelGradentStops2");
            this.labelGradentStops2.Name = "labelGradentStops2";
            // 
            // comboBoxStops
            // 
            resources.ApplyResources(this.comboBoxStops, "comboBoxStops");
            this.comboBoxStops.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxStops.Name = "comboBoxStops";
            this.comboBoxStops.SelectedIndexChanged += new EventHandler(this.comboBoxStops_SelectedIndexChanged);
            // 
            // buttonAddStop
            // 
            resources.ApplyResources(this.buttonAddStop, "buttonAddStop");
            this.buttonAddStop.Name = "buttonAddStop";
            this.buttonAddStop.Click += new EventHandler(this.buttonAddStop_Click);
            // 
            // buttonRemoveStop
            // 
            resources.ApplyResources(this.buttonRemoveStop, "buttonRemoveStop");
            this.buttonRemoveStop.Name = "buttonRemoveStop";
            this.buttonRemoveStop.Click += new EventHandler(this.buttonRemoveStop_Click);
            // 
            // checkBoxRotate
            // 
            resources.ApplyResources(this.checkBoxRotate, "checkBoxRotate");
            this.checkBoxRotate.Name = "checkBoxRotate";
            this.checkBoxRotate.WordWrap = false;
            this.checkBoxRotate.CheckStateChanged += new EventHandler(this.checkBoxRotate_CheckStateChanged);
            // 
            // labelGradientStops
            // 
            resources.ApplyResources(this.labelGradientStops, "labelGradientStops");
            this.labelGradientStops.LabelType = MetroLabelType.Header;
            this.labelGradientStops.Name = "labelGradientStops";
            // 
            // sliderStopPosition
            // 
            resources.ApplyResources(this.sliderStopPosition, "sliderStopPosition");
            this.sliderStopPosition.AllowHitTest = true;
            this.sliderStopPosition.BackColor = Color.Transparent;
            this.sliderStopPosition.DecimalPlaces = 0;
            this.sliderStopPosition.ForeColor = Color.Black;
            this.sliderStopPosition.LabelText = "&Value:";
            this.sliderStopPosition.LargeChange = 1;
            this.sliderStopPosition.Name = "sliderStopPosition";
            this.sliderStopPosition.SmallChange = 1;
            this.sliderStopPosition.Value = 50F;
            this.sliderStopPosition.ValueChanged += new EventHandler(this.sliderStopPosition_ValueChanged);
            // 
            // colorPickerGradient
            // 
            resources.ApplyResources(this.colorPickerGradient, "colorPickerGradient");
            this.colorPickerGradient.Name = "colorPickerGradient";
            this.colorPickerGradient.ShowDropArrow = true;
            this.colorPickerGradient.ThemeColorSelected += new ThemeColorEventHandler(this.colorPickerGradient_ThemeColorSelected);
            // 
            // sliderTransparency
            // 
            resources.ApplyResources(this.sliderTransparency, "sliderTransparency");
            this.sliderTransparency.AllowHitTest = true;
            this.sliderTransparency.BackColor = Color.Transparent;
            this.sliderTransparency.DecimalPlaces = 0;
            this.sliderTransparency.ForeColor = Color.Black;
            this.sliderTransparency.LabelText = "&Value:";
            this.sliderTransparency.LargeChange = 1;
            this.sliderTransparency.Name = "sliderTransparency";
            this.sliderTransparency.SmallChange = 1;
            this.sliderTransparency.ValueChanged += new EventHandler(this.sliderTransparency_ValueChanged);
            // 
            // GradientBase
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.labelGradientStops);
            this.Controls.Add(this.checkBoxRotate);
            this.Controls.Add(this.buttonAddStop);
            this.Controls.Add(this.comboBoxStops);
            this.Controls.Add(this.sliderStopPosition);
            this.Controls.Add(this.colorPickerGradient);
            this.Controls.Add(this.sliderTransparency);
            this.Controls.Add(this.labelGradientColor);
            this.Controls.Add(this.numericUpDownGradientAngle);
            this.Controls.Add(this.labelGradientAngle);
            this.Controls.Add(this.buttonGradientDirection);
            this.Controls.Add(this.labelGradientDirection);
            this.Controls.Add(this.comboBoxGradientType);
            this.Controls.Add(this.labelGradientType);
            this.Controls.Add(this.buttonGradientPreset);
            this.Controls.Add(this.labelGradientPreset);
            this.Controls.Add(this.buttonRemoveStop);
            this.Name = "GradientBase";
            ((ISupportInitialize)(this.numericUpDownGradientAngle)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Loads a new set of appearances. The history is reset first so edits to the new selection
        /// do not join groups from the previous one. The gradient types are loaded before deciding
        /// enablement, because the controls are enabled only for a non-null, non-empty list with at
        /// least one supported gradient type.
        /// </summary>
        public void SetAppearances(EffectType effectType, IReadOnlyList<IAppearance> appearances)
        {
            ResetHistory();
            this.appearances = appearances;
            this.effecttype = effectType;
            this.LoadGradientTypes(appearances);
            bool enableControls = appearances != null;
            if (enableControls)
            {
                enableControls = appearances.Count > 0 && comboBoxGradientType.Items.Count > 0;
            }
            updating = true;
            try
            {
                labelGradientPreset.Enabled = enableControls;
                buttonGradientPreset.Enabled = enableControls;
                labelGradientType.Enabled = enableControls;
                comboBoxGradientType.Enabled = enableControls;
                // Default means the appearances have no shared type, so the combo box shows no
                // selection instead of a misleading value.
                GradientType gradientType = this.GradientType;
                if (gradientType == GradientType.Default)
                {
                    comboBoxGradientType.SelectedItem = null;
                }
                else
                {
                    comboBoxGradientType.SelectedEnum = gradientType;
                }

                float angle = this.Angle;
                // -1 is the getter's value for no shared angle; the control then shows 90 and is
                // marked indeterminate.
                numericUpDownGradientAngle.Value = (angle == -1f) ? 90 : angle;
                numericUpDownGradientAngle.Indeterminate = angle == -1f;
                var rotateWithShape = this.RotateWithShape;
                checkBoxRotate.Enabled = enableControls;
                checkBoxRotate.CheckState = rotateWithShape switch
                {
                    BoolState.False => CheckState.Unchecked,
                    BoolState.True => CheckState.Checked,
                    _ => CheckState.Indeterminate
                };
                // The stop list is filled before UpdateStop so the sliders and color picker show
                // the first stop. UpdateStop also ends with CheckButtons.
                PopulateColorStopsDropDown();
                this.UpdateStop();
            }
            finally
            {
                updating = false;
            }
        }

        /// <summary>
        /// Rebuilds the stop combo box from GetStops. When the appearances do not share identical
        /// stops, the list is left empty and Enabled is not changed. Otherwise one item is added
        /// per stop, numbered from 0, and the first is selected. EndUpdate runs in finally, so it
        /// also runs on the early return.
        /// </summary>
        private void PopulateColorStopsDropDown()
        {
            ColorStop[] colorStopValues = this.GetStops();
            comboBoxStops.BeginUpdate();
            try
            {
                comboBoxStops.Items.Clear();
                if (colorStopValues == null || !colorStopValues.Any())
                {
                    return;
                }
                else
                {
                    comboBoxStops.Enabled = true;
                    int index = 0;
                    comboBoxStops.Items.AddRange((from colorStopValue in colorStopValues
                                                  select new ColorStopComboBoxItem(colorStopValue, index++)).ToArray());
                    comboBoxStops.SelectedIndex = 0;
                }
            }
            finally
            {
                comboBoxStops.EndUpdate();
            }
        }

        /// <summary>
        /// Fills the preset drop-down with one item per entry in GradientPresets.Presets;
        /// EndAddListItems runs even if adding fails.
        /// </summary>
        private void LoadGradientPresets()
        {
            try
            {
                this.buttonGradientPreset.ClearList();
                this.buttonGradientPreset.BeginAddListItems();
                foreach (GradientPreset gradientPreset in GradientPresets.Presets)
                {
                    this.buttonGradientPreset.AddListItem(new GradientPresetListItem(gradientPreset));
                }
            }
            finally
            {
                this.buttonGradientPreset.EndAddListItems();
            }
        }

        /// <summary>
        /// Lists every GradientType except Default for which FormatterContext reports
        /// BoolState.True for the whole appearance list. A type reported as False or Indeterminate
        /// is left out, so the list can be empty, which disables the gradient editors.
        /// </summary>
        private void LoadGradientTypes(IReadOnlyList<IAppearance> appearances)
        {
            comboBoxGradientType.BeginUpdate();
            try
            {
                comboBoxGradientType.Items.Clear();
                foreach (GradientType gradientType in Enum.GetValues(typeof(GradientType)).Cast<GradientType>())
                {
                    if (gradientType != GradientType.Default)
                    {
                        var visualEffect = GetVisualEffect(gradientType);
                        if (FormatterContext.SupportsEffect(appearances, visualEffect) != BoolState.True)
                        {
                            continue;
                        }
                        comboBoxGradientType.Items.Add(new EnumItem(gradientType, null, true));
                    }
                }
            }
            finally
            {
                comboBoxGradientType.EndUpdate();
            }
        }
        
        /// <summary>
        /// Maps a gradient type to the VisualEffect used in the support check. Default and any
        /// unlisted type fall back to GradientFill.
        /// </summary>
        private static VisualEffect GetVisualEffect(GradientType gradientType)
        {
            return gradientType switch
            {
                GradientType.Linear => VisualEffect.LinearGradient,
                GradientType.Radial => VisualEffect.RadialGradient,
                GradientType.Rectangular => VisualEffect.RectangularGradient,
                GradientType.Path => VisualEffect.PathGradient,
                _ => VisualEffect.GradientFill,
            };
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GradientType GradientType
        {
            get
            {
                if (appearances == null)
                {
                    return GradientType.Default;
                }
                // Shapes with no gradient type are skipped only while they lead the list; a shared
                // type among the rest is reported, otherwise Default.
                return appearances.Select(x => (effecttype == EffectType.Fill ? x.GradientFill : x.GradientLine))
                    .Select(x => x.Type)
                    .SkipWhile(type => type == GradientType.Default)
                    .GetConsistentValue(GradientType.Default);
            }
            // Writes the type into the chosen gradient of every appearance, registering each
            // appearance with the type history group before changing it. CheckButtons follows
            // because the angle and direction editors depend on the type.
            set
            {
                if (appearances != null)
                {
                    using (gradientTypeHistory = this.BeginOrAppendToUndoGrouping(gradientTypeHistory, Properties.Resources.GradientType))
                    {
                        foreach (IAppearance appearance in appearances)
                        {
                            gradientTypeHistory.Add(appearance);
                            var gradient = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                            gradient.Type = value;
                        }
                    }
                }
                this.CheckButtons();
            }
        }

        /// <summary>
        /// Ignores loads and cleared selections; only a user choice of a type is written back.
        /// </summary>
        private void comboBoxGradientType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                if (comboBoxGradientType.SelectedItem != null)
                {
                    this.GradientType = this.GetGradientType();
                }
            }
        }

        /// <summary>
        /// Default stands for no selection. The stop setters below assign this to every gradient
        /// they touch, so they also set the type.
        /// </summary>
        private GradientType GetGradientType()
        {
            if (comboBoxGradientType.SelectedItem != null)
            {
                return (GradientType)comboBoxGradientType.SelectedEnum;
            }
            return GradientType.Default;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Angle
        {
            // Uses -1 as the no-value marker: nothing loaded, or no shared angle. Leading -1
            // angles are skipped before the consistency check, the same way GradientType skips
            // Default.
            get
            {
                if (appearances == null)
                {
                    return -1f;
                }

                return appearances.Select(x => (effecttype == EffectType.Fill ? x.GradientFill : x.GradientLine))
                    .Select(x => x.Angle)
                    .SkipWhile(angle => angle == -1f)
                    .GetConsistentValue(-1f, (left, right) => left == right);
            }
            // Applies the angle to every appearance under the angle history group, so repeated
            // spinner steps can collapse into one undo entry.
            set
            {
                if (appearances != null)
                {
                    using (angleHistory = this.BeginOrAppendToUndoGrouping(angleHistory, Properties.Resources.GradientAngle))
                    {
                        foreach (IAppearance appearance in appearances)
                        {
                            angleHistory.Add(appearance);
                            var gradient = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                            gradient.Angle = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The numeric value is narrowed to float for the model. Preset and direction selections
        /// also reach this handler by setting the control's value.
        /// </summary>
        private void numericUpDownGradientAngle_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                this.Angle = (float)numericUpDownGradientAngle.Value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoolState RotateWithShape
        {
            // Maps each gradient's flag to True or False and asks for a shared value, with
            // Indeterminate as the fallback; with no appearances it returns Indeterminate.
            get
            {
                if (appearances == null)
                {
                    return BoolState.Indeterminate;
                }

                return appearances.Select(x => (effecttype == EffectType.Fill ? x.GradientFill : x.GradientLine))
                    .Select(x => x.RotateWithShape ? BoolState.True : BoolState.False)
                    .GetConsistentValue(BoolState.Indeterminate);
            }
            // Indeterminate is ignored, so only a definite True or False is written. Unlike the
            // other setters, each change opens its own undo group on UndoManager instead of
            // appending to a stored one.
            set
            {
                if (appearances != null && value != BoolState.Indeterminate)
                {
                    using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.RotateWithShape))
                    {
                        foreach (IAppearance appearance in appearances)
                        {
                            undoGroup.Add(appearance);
                            var gradient = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                            gradient.RotateWithShape = (value == BoolState.True);
                        }
                    }
                }
            }
        }

        private void checkBoxRotate_CheckStateChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                this.RotateWithShape = (checkBoxRotate.Checked ? BoolState.True : BoolState.False);
            }
        }

        /// <summary>
        /// Returns the stops shared by all appearances, or an empty array. The first appearance's
        /// stops are copied; each later one must have the same count and each stop must Equal the
        /// copy at the same index. For example, stops of counts 2 and 3, or one differing color,
        /// give an empty array.
        /// </summary>
        public ColorStop[] GetStops()
        {
            List<ColorStop> stops = new List<ColorStop>();
            if (appearances != null)
            {
                foreach (IAppearance appearance in appearances)
                {
                    var x = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                    // Called on each appearance visited, so every gradient it reaches has at least
                    // the minimum stop set before it is compared. Appearances after a mismatch are
                    // not visited.
                    x.Stops.EnsureMinimumStops();
                    IReadOnlyList<IGradientStop> stopValues = x.Stops.AsReadOnly();
                    if (stops.Count == 0)
                    {
                        foreach (IGradientStop stopValue in stopValues)
                        {
                            stops.Add(new ColorStop(stopValue));
                        }
                    }
                    else
                    {
                        if (stops.Count != stopValues.Count)
                        {
                            stops.Clear();
                            break;
                        }
                        else
                        {
                            for (int i = 0; i < stops.Count; i++)
                            {
                                if (!stops[i].Equals(stopValues[i]))
                                {
                                    stops.Clear();
                                    // This break only leaves the index loop; the emptied list is
                                    // detected just below, and that ends the loop over
                                    // appearances.
                                    break;
                                }
                            }

                            if (stops.Count == 0)
                            {
                                // Uh oh, the color stops do not match exactly.
                                break;
                            }
                        }
                    }
                }
            }
            return stops.ToArray();
        }

        /// <summary>
        /// The selected entry read through SelectedEnum and cast to ColorStop; null when nothing is
        /// selected or the value is not a ColorStop.
        /// </summary>
        public ColorStop Stop
        {
            get
            {
                return comboBoxStops.SelectedEnum as ColorStop;
            }
        }

        /// <summary>
        /// Position in the combo box, which is also used as the stop index inside every
        /// appearance's gradient; -1 with no selection.
        /// </summary>
        public int StopIndex
        {
            get
            {
                return comboBoxStops.SelectedIndex;
            }
        }

        private ThemeColor StopColor
        {
            get
            {
                var stop = this.Stop;
                if (stop != null)
                {
                    return stop.Color;
                }
                // Color.Empty is turned into a ThemeColor here, and that is what a caller gets
                // when no stop is selected.
                return Color.Empty;
            }
            // Updates the ColorStop held by the combo box item, then writes the color to the stop
            // at the same index in each appearance. Appearances with fewer stops are skipped by
            // the bounds check. Each appearance's gradient type is also set from the type combo
            // box.
            set
            {
                var stop = this.Stop;
                if (stop != null)
                {
                    stop.Color = value;
                    if (appearances != null)
                    {
                        using (stopColorHistory = this.BeginOrAppendToUndoGrouping(stopColorHistory, Properties.Resources.GradientStopColor))
                        {
                            foreach (IAppearance appearance in appearances)
                            {
                                stopColorHistory.Add(appearance);
                                var gradient = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                                gradient.Type = this.GetGradientType();
                                int stopIndex = this.StopIndex;
                                IReadOnlyList<IGradientStop> stops = gradient.Stops.AsReadOnly();
                                if (stopIndex >= 0 && stopIndex < stops.Count)
                                {
                                    stops[stopIndex].Color = value;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the transparency slider to an alpha element: 25 percent gives 100000 -
        /// round(100000 * 0.25) = 75000, 0 percent gives 100000, and 100 percent gives 0. The
        /// picked color carries that alpha into StopColor.
        /// </summary>
        private void colorPickerGradient_ThemeColorSelected(object sender, ThemeColorEventArgs e)
        {
            if (!updating)
            {
                float percentage = sliderTransparency.Value;
                int transparency = 100000 - (int)System.Math.Round(100000 * (percentage / 100.00f));
                var color = ThemeColor.FromColor(e.Color);
                color.AddElementWithValue("alpha", transparency);
                this.StopColor = color;
            }
        }

        /// <summary>
        /// Same alpha calculation as the picker handler, applied to the color currently shown in
        /// the picker so that only the transparency changes.
        /// </summary>
        private void sliderTransparency_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                var color = colorPickerGradient.Color;
                float percentage = sliderTransparency.Value;
                int transparency = 100000 - (int)System.Math.Round(100000 * (percentage / 100.00f));
                var themeColor = ThemeColor.FromColor(color);
                themeColor.AddElementWithValue("alpha", transparency);
                this.StopColor = themeColor;
            }
        }

        /// <summary>
        /// Position of the selected stop as an integer, 0 when none is selected. The setter mirrors
        /// StopColor: it updates the combo box's ColorStop, then the stop at the same index in each
        /// appearance, under the position history group.
        /// </summary>
        private int StopPosition
        {
            get
            {
                var stop = this.Stop;
                if (stop != null)
                {
                    return stop.Position;
                }
                return 0;
            }
            set
            {
                var stop = this.Stop;
                if (stop != null)
                {
                    stop.Position = value;
                    if (appearances != null)
                    {
                        using (stopPositionHistory = this.BeginOrAppendToUndoGrouping(stopPositionHistory, Properties.Resources.GradientStopPosition))
                        {
                            foreach (IAppearance appearance in appearances)
                            {
                                stopPositionHistory.Add(appearance);
                                var gradient = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                                gradient.Type = this.GetGradientType();
                                int stopIndex = this.StopIndex;
                                IReadOnlyList<IGradientStop> stops = gradient.Stops.AsReadOnly();
                                if (stopIndex >= 0 && stopIndex < stops.Count)
                                {
                                    stops[stopIndex].Position = value;
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// The slider's float value is truncated to int, and the slider uses no decimal places.
        /// </summary>
        private void sliderStopPosition_ValueChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                this.StopPosition = (int)sliderStopPosition.Value;
            }
        }

        /// <summary>
        /// Duplicates the selected stop and inserts the copy just after it, in the combo box and in
        /// each appearance. With stops 0 to 2 and stop 1 selected, the copy goes in at index 2 and
        /// the old stop 2 is renumbered to 3. In each gradient the new stop is inserted after the
        /// stop at insertAt - 1 with the same position and color. The new entry is then selected
        /// and the editors are refreshed.
        /// </summary>
        private void AddStop()
        {
            var selectedStop = new ColorStop(this.Stop);
            int insertAt = this.StopIndex + 1;
            var newStop = new ColorStopComboBoxItem(selectedStop, insertAt);
            comboBoxStops.Items.Insert(insertAt, newStop);
            this.RebuildColorStopComboBoxItems(insertAt + 1);
            if (appearances != null)
            {
                using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.AddGradientStop))
                {
                    foreach (IAppearance appearance in appearances)
                    {
                        undoGroup.Add(appearance);
                        var gradient = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                        gradient.Type = this.GetGradientType();
                        IGradientStop beforeStop = gradient.Stops.AsReadOnly()[insertAt - 1];
                        var stopValue = gradient.Stops.InsertAfter(beforeStop, selectedStop.Position, selectedStop.Color);
                        stopValue.Color = selectedStop.Color;
                    }
                }
            }
            comboBoxStops.SelectedIndex = insertAt;
            this.UpdateStop();
        }

        /// <summary>
        /// Removes the selected stop from the combo box, renumbers the entries after it, and
        /// detaches the stop at the same index from each appearance that has one. The selection is
        /// clamped to the new last item: removing index 2 of 3 selects index 1.
        /// </summary>
        private void RemoveStop()
        {
            var selectedStop = (ColorStopComboBoxItem)comboBoxStops.SelectedItem;
            int removeAt = this.StopIndex;
            comboBoxStops.Items.Remove(selectedStop);
            this.RebuildColorStopComboBoxItems(removeAt);

            if (appearances != null)
            {
                using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.RemoveGradientStop))
                {
                    foreach (IAppearance appearance in appearances)
                    {
                        undoGroup.Add(appearance);
                        var gradient = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                        gradient.Type = this.GetGradientType();
                        IReadOnlyList<IGradientStop> stopValues = gradient.Stops.AsReadOnly();
                        if (removeAt >= 0 && removeAt < stopValues.Count)
                        {
                            gradient.Stops.Detach(stopValues[removeAt]);
                        }
                    }
                }
            }
            if (removeAt > comboBoxStops.Items.Count-1)
            {
                removeAt = comboBoxStops.Items.Count - 1;
            }
            comboBoxStops.SelectedIndex = removeAt;
            this.UpdateStop();
        }

        /// <summary>
        /// Replaces each entry from startingIndex on with a new item carrying its current position,
        /// so its label follows the position. For example, after an insert at 2 into four items,
        /// the entry now at 3 is shown as stop 4.
        /// </summary>
        private void RebuildColorStopComboBoxItems(int startingIndex)
        {
            for (int i = startingIndex; i < comboBoxStops.Items.Count; i++)
            {
                var old = (ColorStopComboBoxItem)comboBoxStops.Items[i];
                comboBoxStops.Items.Remove(old);
                comboBoxStops.Items.Insert(i, new ColorStopComboBoxItem((ColorStop)old.Value, i));
            }
        }

        /// <summary>
        /// When the list is empty, AddStop runs first; then the selected stop is returned. Stop1
        /// below does the same.
        /// </summary>
        public ColorStop Stop0
        {
            get
            {
                if (comboBoxStops.Items.Count == 0)
                {
                    this.AddStop();
                }
                return this.Stop;
            }
        }

        public ColorStop Stop1
        {
            get
            {
                if (comboBoxStops.Items.Count == 0)
                {
                    this.AddStop();
                }
                return this.Stop;
            }
        }

        /// <summary>
        /// Enables the editors from the stop count and gradient type. With no stops, all stop
        /// editors are off. Angle is only for Linear. Direction is for every type except Path.
        /// Adding is allowed while there are fewer than 10 stops, and removing only while there are
        /// more than 2, so 2 stops keep Remove disabled. Design mode skips all of it.
        /// </summary>
        private void CheckButtons()
        {
            if (!IDE.DesignMode)
            {
                bool enableControls = comboBoxStops.Items.Count > 0;
                sliderStopPosition.Enabled = enableControls;
                labelGradientColor.Enabled = enableControls;
                colorPickerGradient.Enabled = enableControls;
                sliderTransparency.Enabled = enableControls;

                GradientType gradientType = this.GradientType;

                labelGradientAngle.Enabled = enableControls && gradientType == global::Zaldaren.Enums.GradientType.Linear;
                numericUpDownGradientAngle.Enabled = enableControls && gradientType == global::Zaldaren.Enums.GradientType.Linear;

                labelGradientDirection.Enabled = enableControls && gradientType != global::Zaldaren.Enums.GradientType.Path;
                buttonGradientDirection.Enabled = enableControls && gradientType != global::Zaldaren.Enums.GradientType.Path;

                buttonAddStop.Enabled = enableControls && comboBoxStops.Items.Count < 10;
                buttonRemoveStop.Enabled = enableControls && comboBoxStops.Items.Count > 2;
            }
        }

        /// <summary>
        /// The sender is the chosen preset item. Each appearance's gradient, rather than the
        /// appearance itself, is registered with the undo group, then set to Linear with the
        /// preset's positions and colors. The stop list is rebuilt from the new stops, and the
        /// angle control is set to 90, which goes through its change handler because updating is
        /// not raised.
        /// </summary>
        private void buttonGradientPreset_SelectionChange(object sender, EventArgs e)
        {
            GradientPresetListItem item = sender as GradientPresetListItem;
            if (item != null)
            {
                if (appearances != null)
                {
                    using (var undoGroup = ProjectFile.Current.UndoManager.BeginUndoGrouping(Resources.FillEffect))
                    {
                        foreach (IAppearance appearance in appearances)
                        {
                            IGradient gradient = (effecttype == EffectType.Fill ? appearance.GradientFill : appearance.GradientLine);
                            undoGroup.Add(gradient);
                            gradient.Type = GradientType.Linear;
                            gradient.SetStops(item.Stops.Select(stop => (stop.Position, stop.Color)).ToArray());
                        }
                        this.PopulateColorStopsDropDown();
                        numericUpDownGradientAngle.Value = 90;
                    }
                }
                this.UpdateStop();
            }
        }

        /// <summary>
        /// Rebuilds the direction items just before the popup opens, so previews use the current
        /// stops and type. Linear adds one item per LinearDirections value with that direction's
        /// angle. Radial and Rectangular add one item per RadialRectangleDirections value, using
        /// Stop1's position. Other types, such as Path, add no items.
        /// </summary>
        private void LoadDirections()
        {
            buttonGradientDirection.BeginAddListItems();
            try
            {
                ColorStop[] stops = this.GetStops();
                DirectionPresetListItem item = null;
                switch ((GradientType)comboBoxGradientType.SelectedEnum)
                {
                    case global::Zaldaren.Enums.GradientType.Linear:
                        {
                            buttonGradientDirection.PopUpHeight = 94;
                            foreach (LinearDirections direction in Enum.GetValues(typeof(LinearDirections)))
                            {
                                item = new DirectionPresetListItem(
                                    (GradientType)comboBoxGradientType.SelectedEnum,
                                    stops,
                                    LinearDirectionsInfo.GetAngle(direction),
                                    0,
                                    direction.GetLocalizedDescription());
                                buttonGradientDirection.AddListItem(item);
                            }
                            break;
                        }

                    case global::Zaldaren.Enums.GradientType.Radial:
                    case global::Zaldaren.Enums.GradientType.Rectangular:
                        {
                            buttonGradientDirection.PopUpHeight = 50;
                            buttonGradientDirection.PopUpWidth = 224;
                            foreach (RadialRectangleDirections value in Enum.GetValues(typeof(RadialRectangleDirections)))
                            {
                                item = new DirectionPresetListItem(
                                    (GradientType)comboBoxGradientType.SelectedEnum, stops,
                                    GetRadialRectangleAngle(value), this.Stop1.Position,
                                    value.GetLocalizedDescription());
                                buttonGradientDirection.AddListItem(item);
                            }
                            break;
                        }
                }
            }
            finally
            {
                buttonGradientDirection.EndAddListItems();
            }
        }

        /// <summary>
        /// Fixed angles for the radial and rectangular direction items; an unlisted value gives -1,
        /// the same value the Angle getter uses when there is no angle.
        /// </summary>
        private static int GetRadialRectangleAngle(RadialRectangleDirections value)
        {
            switch (value)
            {
                case RadialRectangleDirections.BottomRight:
                    return 225;
                case RadialRectangleDirections.BottomLeft:
                    return 315;
                case RadialRectangleDirections.Center:
                    return 0;
                case RadialRectangleDirections.TopRight:
                    return 135;
                case RadialRectangleDirections.TopLeft:
                    return 45;
                default:
                    return -1;
            }
        }

        private void buttonGradientDirection_BeforePopup(object sender, EventArgs e)
        {
            this.LoadDirections();
        }

        /// <summary>
        /// Pushes the chosen direction's angle into the numeric control; its change handler then
        /// writes Angle to the appearances.
        /// </summary>
        private void buttonGradientDirection_SelectionChange(object sender, EventArgs e)
        {
            DirectionPresetListItem item = sender as DirectionPresetListItem;
            if (item != null)
            {
                numericUpDownGradientAngle.Value = item.Angle;
            }
        }

        /// <summary>
        /// Switching stops only refreshes the editors; nothing is written to the model.
        /// </summary>
        private void comboBoxStops_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                if (comboBoxStops.SelectedItem != null)
                {
                    this.UpdateStop();
                }
            }
        }

        /// <summary>
        /// Loads the selected stop into the slider, picker and transparency editors with updating
        /// raised, so their change handlers do not write back. Transparency is derived from the
        /// alpha byte: A = 191 gives 100 - 191 / 255 * 100 ≈ 25.1, rounded to 25; A = 255 gives 0.
        /// CheckButtons runs even with no stop selected, which disables the stop editors.
        /// </summary>
        private void UpdateStop()
        {
            var stop = this.Stop;
            if (stop != null)
            {
                updating = true;
                try
                {
                    sliderStopPosition.Value = stop.Position;
                    colorPickerGradient.Color = stop.Color;
                    sliderTransparency.Value = (int)Math.Round(100 - ((float)stop.ColorValue.A / (float)byte.MaxValue) * 100);
                }
                finally
                {
                    updating = false;
                }

            }
            this.CheckButtons();
        }

        /// <summary>
        /// Guarded by updating like the other handlers. AddStop already ends with UpdateStop, which
        /// calls CheckButtons.
        /// </summary>
        private void buttonAddStop_Click(object sender, EventArgs e)
        {
            if (!updating)
            {
                this.AddStop();
                this.CheckButtons();
            }
        }

        private void buttonRemoveStop_Click(object sender, EventArgs e)
        {
            if (!updating)
            {
                this.RemoveStop();
                this.CheckButtons();
            }
        }


    }
}
