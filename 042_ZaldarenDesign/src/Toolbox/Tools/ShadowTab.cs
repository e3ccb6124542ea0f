/*
 * Shows and edits the drop shadow of the appearances handed to the tab, through a color picker,
 * five sliders and a preset button. SetAppearances reads each shadow property across all
 * appearances and loads either the shared value or an indeterminate state into the matching
 * control. While it does so, the updating flag keeps the change handlers quiet. A user edit goes
 * from a control's handler into the matching property setter, which records every appearance in an
 * undo group before writing the new value to it. Slider setters keep their group in a per-property
 * field so successive changes can append to it, and ResetHistory drops those fields when new
 * appearances arrive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Undo;
using static Zaldaren.Resources.StockImages;
using Color = System.Drawing.Color;
using MetroButton = Zaldaren.Windows.Forms.Metro.MetroButton;
using MetroLabel = Zaldaren.Windows.Forms.Metro.MetroLabel;

namespace Zaldaren.Design.Toolbox.Tools
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed class ShadowTab : ToolTab
    {
        /// <summary>
        /// Each of these editor controls is created in InitializeComponent, and each edit control
        /// raises an event that the handlers below turn into a property write.
        /// </summary>
        private Controls.MetroColorPickerButton colorPickerShadow;
        private Slider sliderShadowDistance;
        private Slider sliderShadowAngle;
        private Slider sliderShadowBlur;
        private Slider sliderShadowSize;
        private Slider sliderShadowTransparency;
        private Controls.ShadowPickerButton buttonPreset;
        private MetroLabel labelPresets;
        private MetroLabel labelColor;
        private readonly System.ComponentModel.IContainer components;

        public ShadowTab()
        {
            // InitializeComponent must run first because Init sets labels, suffixes and images on
            // the controls it creates.
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            buttonPreset.Tooltip = Resources.Shadow;

            colorPickerShadow.Tooltip = Resources.Color;
            // These resource strings replace the "&Value:" and "Transparency:" label text that
            // InitializeComponent assigns, so the visible labels come from here.
            sliderShadowDistance.LabelText = Resources.AndDistanceColon;
            sliderShadowDistance.Suffix = Resources.PixelsPostFix;
            sliderShadowAngle.LabelText = Resources.AndAngleColon;
            sliderShadowAngle.Suffix = Resources.DegreesPostFix;
            sliderShadowBlur.LabelText = Resources.AndBlurColon;
            sliderShadowBlur.Suffix = Resources.PixelsPostFix;
            sliderShadowSize.LabelText = Resources.AndSizeColon;
            sliderShadowSize.Suffix = Resources.Percentage;
            sliderShadowTransparency.LabelText = Resources.AndTransparencyColon;
            sliderShadowTransparency.Suffix = Resources.Percentage;

            buttonPreset.Image = StockResources.GetSharedImage(StarWFT);
            colorPickerShadow.Image = StockResources.GetSharedImage(ColorPicker);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShadowTab));
            this.colorPickerShadow = new Controls.MetroColorPickerButton();
            this.sliderShadowDistance = new Slider();
            this.sliderShadowAngle = new Slider();
            this.sliderShadowBlur = new Slider();
            this.sliderShadowSize = new Slider();
            this.sliderShadowTransparency = new Slider();
            this.buttonPreset = new Design.Controls.ShadowPickerButton();
            this.labelColor = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelPresets = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            // 
            // colorPickerShadow
            // 
            resources.ApplyResources(this.colorPickerShadow, "colorPickerShadow");
            this.colorPickerShadow.Name = "colorPickerShadow";
            this.colorPickerShadow.ShowDropArrow = true;
            this.colorPickerShadow.ThemeColorSelected += new ThemeColorEventHandler(this.colorPickerShadow_ThemeColorSelected);
            // 
            // sliderShadowDistance
            // 
            resources.ApplyResources(this.sliderShadowDistance, "sliderShadowDistance");
            this.sliderShadowDistance.AllowHitTest = true;
            this.sliderShadowDistance.BackColor = Color.Transparent;
            this.sliderShadowDistance.DecimalPlaces = 0;
            this.sliderShadowDistance.FixedTrackBarWidth = 175;
            this.sliderShadowDistance.ForeColor = Color.Black;
            this.sliderShadowDistance.LabelText = "&Value:";
            this.sliderShadowDistance.LargeChange = 1;
            this.sliderShadowDistance.Maximum = 200F;
            this.sliderShadowDistance.Name = "sliderShadowDistance";
            this.sliderShadowDistance.SmallChange = 1;
            this.sliderShadowDistance.ValueChanged += new System.EventHandler(this.sliderShadowDistance_ValueChanged);
            // 
            // sliderShadowAngle
            // 
            resources.ApplyResources(this.sliderShadowAngle, "sliderShadowAngle");
            this.sliderShadowAngle.AllowHitTest = true;
            this.sliderShadowAngle.BackColor = Color.Transparent;
            this.sliderShadowAngle.DecimalPlaces = 1;
            this.sliderShadowAngle.FixedTrackBarWidth = 175;
            this.sliderShadowAngle.ForeColor = Color.Black;
            this.sliderShadowAngle.Increment = 10F;
            this.sliderShadowAngle.LabelText = "&Value:";
            this.sliderShadowAngle.LargeChange = 10;
            this.sliderShadowAngle.Maximum = 359.9F;
            this.sliderShadowAngle.Name = "sliderShadowAngle";
            this.sliderShadowAngle.SmallChange = 1;
            this.sliderShadowAngle.ValueChanged += new System.EventHandler(this.sliderShadowAngle_ValueChanged);
            // 
            // sliderShadowBlur
            // 
            resources.ApplyResources(this.sliderShadowBlur, "sliderShadowBlur");
            this.sliderShadowBlur.AllowHitTest = true;
            this.sliderShadowBlur.BackColor = Color.Transparent;
            this.sliderShadowBlur.DecimalPlaces = 0;
            this.sliderShadowBlur.FixedTrackBarWidth = 175;
            this.sliderShadowBlur.ForeColor = Color.Black;
            this.sliderShadowBlur.LabelText = "&Value:";
            this.sliderShadowBlur.LargeChange = 1;
            this.sliderShadowBlur.Name = "sliderShadowBlur";
            this.sliderShadowBlur.SmallChange = 1;
            this.sliderShadowBlur.ValueChanged += new System.EventHandler(this.sliderShadowBlur_ValueChanged);
            // 
            // sliderShadowSize
            // 
            resources.ApplyResources(this.sliderShadowSize, "sliderShadowSize");
            this.sliderShadowSize.AllowHitTest = true;
            this.sliderShadowSize.BackColor = Color.Transparent;
            this.sliderShadowSize.DecimalPlaces = 0;
            this.sliderShadowSize.FixedTrackBarWidth = 175;
            this.sliderShadowSize.ForeColor = Color.Black;
            this.sliderShadowSize.LabelText = "&Value:";
            this.sliderShadowSize.LargeChange = 1;
            this.sliderShadowSize.Maximum = 200F;
            this.sliderShadowSize.Minimum = 1F;
            this.sliderShadowSize.Name = "sliderShadowSize";
            this.sliderShadowSize.SmallChange = 1;
            this.sliderShadowSize.Value = 1F;
            this.sliderShadowSize.ValueChanged += new System.EventHandler(this.sliderShadowSize_ValueChanged);
            // 
            // sliderShadowTransparency
            // 
            resources.ApplyResources(this.sliderShadowTransparency, "sliderShadowTransparency");
            this.sliderShadowTransparency.AllowHitTest = true;
            this.sliderShadowTransparency.BackColor = Color.Transparent;
            this.sliderShadowTransparency.DecimalPlaces = 0;
            this.sliderShadowTransparency.FixedTrackBarWidth = 175;
            this.sliderShadowTransparency.ForeColor = Color.Black;
            this.sliderShadowTransparency.LabelText = "Transparency:";
            this.sliderShadowTransparency.LargeChange = 1;
            this.sliderShadowTransparency.Name = "sliderShadowTransparency";
            this.sliderShadowTransparency.SmallChange = 1;
            this.sliderShadowTransparency.ValueChanged += new System.EventHandler(this.sliderShadowTransparency_ValueChanged);
            // 
            // buttonPreset
            // 
            resources.ApplyResources(this.buttonPreset, "buttonPreset");
            this.buttonPreset.Name = "buttonPreset";
            this.buttonPreset.ShowDropArrow = true;
            this.buttonPreset.ShadowSelected += new Design.UI.Ribbon.Popups.ShadowEventHandler(this.buttonPreset_ShadowSelected);
            // 
            // labelColor
            // 
            resources.ApplyResources(this.labelColor, "labelColor");
            this.labelColor.Name = "labelColor";
            // 
            // labelPresets
            // 
            resources.ApplyResources(this.labelPresets, "labelPresets");
            this.labelPresets.Name = "labelPresets";
            // 
            // ShadowTab
            // 
            this.Controls.Add(this.sliderShadowAngle);
            this.Controls.Add(this.sliderShadowSize);
            this.Controls.Add(this.sliderShadowDistance);
            this.Controls.Add(this.sliderShadowTransparency);
            this.Controls.Add(this.buttonPreset);
            this.Controls.Add(this.labelColor);
            this.Controls.Add(this.labelPresets);
            this.Controls.Add(this.colorPickerShadow);
            this.Controls.Add(this.sliderShadowBlur);
            this.Name = "ShadowTab";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.sliderShadowBlur, 0);
            this.Controls.SetChildIndex(this.colorPickerShadow, 0);
            this.Controls.SetChildIndex(this.labelPresets, 0);
            this.Controls.SetChildIndex(this.labelColor, 0);
            this.Controls.SetChildIndex(this.buttonPreset, 0);
            this.Controls.SetChildIndex(this.sliderShadowTransparency, 0);
            this.Controls.SetChildIndex(this.sliderShadowDistance, 0);
            this.Controls.SetChildIndex(this.sliderShadowSize, 0);
            this.Controls.SetChildIndex(this.sliderShadowAngle, 0);
            this.Controls.SetChildIndex(this.labelDescription, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The contained components are released only on an explicit Dispose, not when
            // disposing is false.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Returns the undo group that the next edit should record into, given the group from the
        /// previous edit or null. If the parent form is a TabDialog, that dialog decides whether to
        /// reuse the group. If the parent is not a TabDialog, or the dialog returns null, a fresh
        /// grouping named actionName is begun.
        /// </summary>
        IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName)
        {
            // When the tab is not hosted in a TabDialog, a new grouping is started on the
            // UndoManager directly.
            return (ParentForm as Windows.Forms.TabDialog)?.BeginOrAppendToUndoGrouping(UndoManager, appendToUndoGroup, actionName)
                ?? UndoManager.BeginUndoGrouping(actionName);
        }

        private void ResetHistory()
        {
            // While an undo grouping is open, the stored groups are kept so an ongoing change
            // keeps appending to them. A null UndoManager does not match the pattern, so the
            // fields are cleared.
            if (UndoManager is { IsGrouping: true }) { return; }

            transparencyHistory = null;
            sizeHistory = null;
            blurHistory = null;
            angleHistory = null;
            distanceHistory = null;
        }

        /// <summary>
        /// Reloads every control from the given appearances; RefreshControls also calls this after
        /// edits. Each property getter returns a sentinel when values differ or none is available,
        /// and that sentinel maps to the slider Minimum with Indeterminate set.
        /// </summary>
        public override void SetAppearances(IReadOnlyList<IAppearance> appearances)
        {
            base.SetAppearances(appearances);
            ResetHistory();

            // A null or empty list disables everything. Any SupportsEffect answer other than
            // False, including a mixed one, enables the controls.
            var supportsShadow = appearances is { Count: > 0 } && FormatterContext.SupportsEffect(appearances, VisualEffect.Shadow) != BoolState.False;

            // Writing control values below would raise ValueChanged and ThemeColorSelected; the
            // flag makes those handlers return at once. The finally clears it even if a getter
            // throws.
            updating = true;

            try
            {
                // The preset button gets the new context even when shadows are unsupported,
                // although it is then disabled.
                buttonPreset.SetFormatterContext(new AppearancesFormatterContext(appearances));
                    labelPresets.Enabled = supportsShadow;
                    buttonPreset.Enabled = supportsShadow;

                    labelColor.Enabled = supportsShadow;
                    colorPickerShadow.Enabled = supportsShadow;

                    if (supportsShadow)
                    {
                        ThemeColor color = ShadowColor;
                        // ThemeColor.Empty is the getter's "no common color" result. In that case
                        // the picker shows Empty's own Color and is marked indeterminate.
                        colorPickerShadow.Color = (color == ThemeColor.Empty ? (ThemeColor)color.Color : color);
                        colorPickerShadow.Indeterminate = (color == ThemeColor.Empty);
                    }

                    sliderShadowTransparency.Enabled = supportsShadow;
                    if (supportsShadow)
                    {
                        int transparency = ShadowTransparency;
                        // int.MaxValue is the transparency getter's "no common value" sentinel.
                        sliderShadowTransparency.Value = transparency == int.MaxValue ? sliderShadowTransparency.Minimum : transparency;
                        sliderShadowTransparency.Indeterminate = transparency == int.MaxValue;
                    }

                    sliderShadowSize.Enabled = supportsShadow;
                    if (supportsShadow)
                    {
                        float size = ShadowSize;
                        // A size of 0 is treated like the sentinel. For example, 0 shows the
                        // slider Minimum of 1, is marked indeterminate, and the next line disables
                        // the slider because 0 is not above 0. A mixed size (float.MaxValue) stays
                        // enabled.
                        sliderShadowSize.Value = (size == float.MaxValue || size == 0 ? sliderShadowSize.Minimum : size);
                        sliderShadowSize.Indeterminate = size == float.MaxValue || size == 0;
                        sliderShadowSize.Enabled = size > 0;
                    }

                    sliderShadowBlur.Enabled = supportsShadow;
                    if (supportsShadow)
                    {
                        float blur = ShadowBlur;
                        sliderShadowBlur.Value = (blur == float.MaxValue ? sliderShadowBlur.Minimum : blur);
                        sliderShadowBlur.Indeterminate = blur == float.MaxValue;
                    }

                    sliderShadowAngle.Enabled = supportsShadow;
                    if (supportsShadow)
                    {
                        float angle = ShadowAngle;
                        sliderShadowAngle.Value = (angle == float.MaxValue ? sliderShadowAngle.Minimum : angle);
                        sliderShadowAngle.Indeterminate = angle == float.MaxValue;
                    }

                    sliderShadowDistance.Enabled = supportsShadow;
                    if (supportsShadow)
                    {
                        float distance = ShadowDistance;
                        sliderShadowDistance.Value = distance == float.MaxValue ? sliderShadowDistance.Minimum : distance;
                        sliderShadowDistance.Indeterminate = distance == float.MaxValue;
                    }
                }
            finally
            {
                updating = false;
            }
        }

        /// <summary>
        /// True only while SetAppearances pushes values into the controls, so those writes are not
        /// echoed back into the appearances.
        /// </summary>
        private bool updating = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeColor ShadowColor
        {
            // Appearances whose shadow is hidden map to null, and leading Empty colors are
            // skipped. The result falls back to ThemeColor.Empty when there are no appearances or
            // GetConsistentValue yields null.
            get => appearances?
                .Select(appearance => !appearance.Shadow.Visible ? (ThemeColor?)null : (ThemeColor?)ThemeColor.FromColor(appearance.Shadow.Color, 100000))
                .SkipWhile((color) => color == ThemeColor.Empty)
                .GetConsistentValue() ?? ThemeColor.Empty;
            set
            {
                if (appearances is not null)
                {
                    var changedPreset = false;
                    // Unlike the sliders, a color pick always opens a new undo grouping rather
                    // than appending to a stored one.
                    using (var history = UndoManager.BeginUndoGrouping(Resources.Shadow))
                    {
                        foreach (var appearance in appearances)
                        {
                            history.Add(appearance);
                            if (appearance.Shadow.Preset == ShadowPreset.Custom) { changedPreset = true; }
                            // Each appearance keeps its own alpha, so picking a color never
                            // changes transparency.
                            appearance.Shadow.Color = ThemeColor.FromColor(value, appearance.Shadow.Color.A);
                        }
                    }

                    // If any edited shadow had the Custom preset, the controls are reloaded from
                    // the appearances. This happens after the undo group is disposed.
                    if (changedPreset) { RefreshControls(); }
                }
            }
        }

        private void colorPickerShadow_ThemeColorSelected(object sender, ThemeColorEventArgs e)
        {
            if (updating) { return; }
            ShadowColor = e.Color;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ShadowTransparency
        {
            // Alpha runs from 0 to 100000 and transparency is reported as a percentage. For
            // example, A = 75000 gives round(100 - 75) = 25. The result is int.MaxValue when there
            // are no appearances or no consistent value.
            get => appearances?
                .Select(appearance => !appearance.Shadow.Visible ? (int?)null : (int?)(int)Math.Round(100f - appearance.Shadow.Color.A / 100000f * 100f))
                .SkipWhile((transparency) => transparency == int.MaxValue)
                .GetConsistentValue() ?? int.MaxValue;
            set
            {
                if (appearances is not null)
                {
                    // The group is stored in the field for the next call and also held by the
                    // local. Because of the using declaration it is disposed at the end of this if
                    // block, after the RefreshControls call below.
                    using var history = transparencyHistory = BeginOrAppendToUndoGrouping(transparencyHistory, Resources.Shadow);
                    var changedPreset = false;
                    foreach (var appearance in appearances)
                    {
                        transparencyHistory.Add(appearance);
                        if (appearance.Shadow.Preset == ShadowPreset.Custom) { changedPreset = true; }
                        var shadowColor = appearance.Shadow.Color;
                        // Converts the percentage back to alpha. For example, 25 gives 100000 -
                        // round(25000) = 75000, which is the inverse of the getter.
                        int transparency = 100000 - (int)Math.Round(100000f * (value / 100f));
                        appearance.Shadow.Color = ThemeColor.FromColor(shadowColor, transparency);
                    }

                    if (changedPreset) { RefreshControls(); }
                }
            }
        }

        private void sliderShadowTransparency_ValueChanged(object sender, EventArgs e)
        {
            if (updating) { return; }
            ShadowTransparency = (int)sliderShadowTransparency.Value;
        }

        /// <summary>
        /// The undo group from the last transparency change, reused by BeginOrAppendToUndoGrouping
        /// and cleared by ResetHistory.
        /// </summary>
        private IUndoGroup transparencyHistory;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float ShadowSize
        {
            // Same read pattern as the other sliders: hidden shadows become null, and
            // float.MaxValue stands for "none or differing". Values are compared with exact float
            // equality.
            get => appearances?
                .Select(appearance => !appearance.Shadow.Visible ? (float?)null : (float?)appearance.Shadow.Size)
                .SkipWhile((size) => size == float.MaxValue)
                .GetConsistentValue(default, (left, right) => left == right) ?? float.MaxValue;
            set
            {
                if (appearances is not null)
                {
                    var changedPreset = false;
                    using (var history = sizeHistory = BeginOrAppendToUndoGrouping(sizeHistory, Resources.Shadow))
                    {
                        foreach (var appearance in appearances)
                        {
                            sizeHistory.Add(appearance);
                            if (appearance.Shadow.Preset == ShadowPreset.Custom) { changedPreset = true; }
                            // Every appearance receives the same size, replacing any mixed values.
                            appearance.Shadow.Size = value;
                        }
                    }

                    if (changedPreset) { RefreshControls(); }
                }
            }
        }

        private void sliderShadowSize_ValueChanged(object sender, EventArgs e)
        {
            if (updating) { return; }
            ShadowSize = sliderShadowSize.Value;
        }


        /// <summary>
        /// The undo group from the last size change, kept so further size edits can join it.
        /// </summary>
        private IUndoGroup sizeHistory;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float ShadowBlur
        {
            get => appearances?
                .Select(appearance => !appearance.Shadow.Visible ? (float?)null : (float?)appearance.Shadow.Blur)
                .SkipWhile((blur) => blur == float.MaxValue)
                .GetConsistentValue(default, (left, right) => left == right) ?? float.MaxValue;
            set
            {
                if (appearances is not null)
                {
                    var changedPreset = false;
                    // The group is both stored for the next blur change and disposed when this
                    // block ends.
                    using (var history = blurHistory = BeginOrAppendToUndoGrouping(blurHistory, Resources.Shadow))
                    {
                        foreach (var appearance in appearances)
                        {
                            blurHistory.Add(appearance);
                            if (appearance.Shadow.Preset == ShadowPreset.Custom) { changedPreset = true; }
                            appearance.Shadow.Blur = value;
                        }
                    }

                    if (changedPreset) { RefreshControls(); }
                }
            }
        }

        private void sliderShadowBlur_ValueChanged(object sender, EventArgs e)
        {
            if (updating) { return; }
            ShadowBlur = sliderShadowBlur.Value;
        }

        /// <summary>
        /// The undo group from the last blur change; ResetHistory clears it when new appearances
        /// are set outside a grouping.
        /// </summary>
        private IUndoGroup blurHistory;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float ShadowAngle
        {
            // The slider allows 0 to 359.9 degrees in steps of 10 with one decimal, so the stored
            // angle is whatever the slider produced.
            get => appearances?
                .Select(appearance => !appearance.Shadow.Visible ? (float?)null : (float?)appearance.Shadow.Angle)
                .SkipWhile((angle) => angle == float.MaxValue)
                .GetConsistentValue(default, (left, right) => left == right) ?? float.MaxValue;
            set
            {
                if (appearances is not null)
                {
                    var changedPreset = false;
                    // The group reference is kept in angleHistory after disposal so the next angle
                    // edit can be appended to it.
                    using (var history = angleHistory = BeginOrAppendToUndoGrouping(angleHistory, Resources.Shadow))
                    {
                        foreach (var appearance in appearances)
                        {
                            angleHistory.Add(appearance);
                            if (appearance.Shadow.Preset == ShadowPreset.Custom) { changedPreset = true; }    
                            appearance.Shadow.Angle = value;
                        }
                    }

                    if (changedPreset) { RefreshControls(); }
                }
            }
        }

        private void sliderShadowAngle_ValueChanged(object sender, EventArgs e)
        {
            if (updating) { return; }
            ShadowAngle = sliderShadowAngle.Value;
        }

        /// <summary>
        /// The undo group from the last angle change.
        /// </summary>
        private IUndoGroup angleHistory;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float ShadowDistance
        {
            get => appearances?
                .Select(appearance => !appearance.Shadow.Visible ? (float?)null : (float?)appearance.Shadow.Distance)
                .SkipWhile((distance) => distance == float.MaxValue)
                .GetConsistentValue(default, (left, right) => left == right) ?? float.MaxValue;
            set
            {
                if (appearances is not null)
                {
                    var changedPreset = false;
                    // Distance is capped by the slider at 200 pixels, and the same value is
                    // written to all appearances.
                    using (var history = distanceHistory = BeginOrAppendToUndoGrouping(distanceHistory, Resources.Shadow))
                    {
                        foreach (var appearance in appearances)
                        {
                            distanceHistory.Add(appearance);
                            if (appearance.Shadow.Preset == ShadowPreset.Custom) { changedPreset = true; }
                            appearance.Shadow.Distance = value;
                        }
                    }

                    if (changedPreset) { RefreshControls(); }
                }
            }
        }

        private void sliderShadowDistance_ValueChanged(object sender, EventArgs e)
        {
            if (updating) { return; }
            ShadowDistance = sliderShadowDistance.Value;
        }

        /// <summary>
        /// The undo group from the last distance change.
        /// </summary>
        private IUndoGroup distanceHistory;

        /// <summary>
        /// Alt+P opens the preset popup and Alt+C opens the color popup. Returning true consumes
        /// the key, and any other key goes to the base handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == (Keys.Alt | Keys.P))
            {
                buttonPreset.ShowPopup();
                return true;
            }
            else if (keyData == (Keys.Alt | Keys.C))
            {
                colorPickerShadow.ShowPopup();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Reruns SetAppearances on the current list, which also clears stored undo groups unless a
        /// grouping is open.
        /// </summary>
        private void RefreshControls()
        {
            SetAppearances(appearances);
        }

        /// <summary>
        /// The preset button applies the chosen shadow itself, so the tab only reloads its controls
        /// to show the new values.
        /// </summary>
        private void buttonPreset_ShadowSelected(object sender, Design.UI.Ribbon.Popups.ShadowEventArgs e)
        {
            RefreshControls();
        }
    }
}
