/*
 * Edits brightness, contrast, transparency, blend colour and blend mode for the picture formats
 * behind the current selection, inside a tab hosted by a dialog. SetAppearances resets undo
 * history and collects the targets into the pictures list; SetPictureFormats then fills every
 * control from them while the updating flag mutes the change handlers. User edits flow back
 * through the public properties, which write each picture inside an undo group that is kept in a
 * field so later edits can be appended to it. A slider that has focus goes through a 250 ms timer
 * first, so dragging applies only the last value.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Controls;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design.Toolbox.Tools
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed partial class PictureTab : ToolTab
    {
        /// <summary>
        /// Current edit targets; null until the first SetPictureFormats call, and every property
        /// getter returns its indeterminate sentinel while it is null.
        /// </summary>
        private IList<IPictureFormat> pictures;
        /// <summary>
        /// True while code sets control values itself; every change handler checks it so those
        /// assignments are not written back to the pictures.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Created on the first StartTimer call and reused afterwards, which is why Dispose has to
        /// allow it to be null.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// The handler the timer runs on its next tick; each StartTimer call replaces it, so only
        /// the most recently requested change stays pending.
        /// </summary>
        private EventHandler callback;
        /// <summary>
        /// Undo group from the last brightness edit, passed back to the dialog so later edits can
        /// append to it; ResetHistory clears this and the four groups below it.
        /// </summary>
        private IUndoGroup brightnessHistory;
        private IUndoGroup contrastHistory;
        private IUndoGroup transparencyHistory;
        private IUndoGroup blendColorHistory;
        private IUndoGroup blendModeHistory;

        public PictureTab()
        {
            // Runs before the rest of the constructor because the fields it creates are used
            // below.
            this.InitializeComponent();

            // Tooltips and blend modes are set only at run time, so the designer shows the combo
            // empty.
            if (!IDE.DesignMode)
            {
                this.buttonRecolor.Tooltip = Resources.Recolor;
                this.buttonBlendColor.Tooltip = Resources.BlendColor;

                this.LoadBlendModes();
            }

            // Replaces the "&Value:" text given to all three sliders in InitializeComponent.
            this.sliderBrightness.LabelText = Resources.AndBrightnessColon;
            this.sliderBrightness.Suffix = Resources.Percentage;

            this.sliderContrast.LabelText = Resources.AndContrastColon;
            this.sliderContrast.Suffix = Resources.Percentage;

            this.sliderTransparency.LabelText = Resources.AndTransparencyColon;
            this.sliderTransparency.Suffix = Resources.Percentage;

            this.InitializeImages();
        }

        private void InitializeImages()
        {
            this.buttonRecolor.Image = StockResources.GetSharedImage(StockImages.ToolbarMediaPictureIcon);
            this.buttonBlendColor.Image = StockResources.GetSharedImage(StockImages.FormatObjectBackgroundFormatIcon);
        }

        /// <summary>
        /// Picks where SetAppearances finds its targets: true reads the formatter context's shapes,
        /// false reads the picture fills of the appearances it is given.
        /// </summary>
        public bool ShapeFormatting { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer exists only after a focused slider has changed, so it may still be
                // null here.
                this.timer?.Dispose();
                this.components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private void SetShapes(IReadOnlyList<IShape> selectedShapes)
        {
            // Capacity matches the selection size, the largest the list can get, because each
            // shape adds at most one entry.
            List<IPictureFormat> picturesFormats = new List<IPictureFormat>(selectedShapes.Count);

            // pictures
            foreach (IShape selectedShape in selectedShapes)
            {
                // A shape can be a picture itself; otherwise its appearance is checked for a
                // picture fill, and a shape that is neither adds nothing.
                IPictureFormat picture = selectedShape as IPictureFormat;

                // picture fill
                if (picture == null && selectedShape.Appearance.FillType == FillType.Picture)
                {
                    picture = selectedShape.Appearance.PictureFill;
                }

                if (picture != null)
                {
                    picturesFormats.Add(picture);
                }
            }

            this.SetPictureFormats(picturesFormats.AsReadOnly());
        }

        private void SetPictureFills(IEnumerable<IAppearance> appearances)
        {
            // A null appearances argument makes the chain yield null, which the next line turns
            // into an empty list; OfType also drops fills whose PictureFill is null.
            List<IPictureFormat> pictureFormats = appearances?.Where(appearance => appearance.FillType == FillType.Picture)
                                                              .Select(appearance => appearance.PictureFill)
                                                              .OfType<IPictureFormat>()
                                                              .ToList();

            pictureFormats ??= new List<IPictureFormat>();

            IList<IPictureFormat> ro = pictureFormats.AsReadOnly();
            this.SetPictureFormats(ro);
        }

        private void SetPictureFormats(IList<IPictureFormat> pictureFormats)
        {
            // Stored before the controls are updated because the Brightness, Contrast and other
            // getters called below read this field.
            this.pictures = pictureFormats;

            // An empty list disables the controls; the sliders are then set to 0 and the combo and
            // colour button keep their settings.
            bool enabled = (pictures.Count > 0);

            this.updating = true;

            try
            {
                this.labelDescription.Enabled = enabled;
                this.labelPreset.Enabled = enabled;

                this.buttonRecolor.Enabled = enabled;
                this.buttonRecolor.Pictures = this.pictures;
                this.buttonReset.Enabled = enabled;

                this.sliderBrightness.Enabled = enabled;
                // float.MaxValue from the getter means mixed or unknown, which marks the slider
                // indeterminate and shows 0 behind that state.
                float brightness = this.Brightness;
                this.sliderBrightness.Indeterminate = (brightness == float.MaxValue);

                if (brightness != float.MaxValue)
                {
                    this.sliderBrightness.Value = enabled ? brightness : 0F;
                }
                else
                {
                    this.sliderBrightness.Value = 0F;
                }

                this.sliderContrast.Enabled = enabled;
                float contrast = this.Contrast;
                this.sliderContrast.Indeterminate = (contrast == float.MaxValue);

                if (contrast != float.MaxValue)
                {
                    this.sliderContrast.Value = enabled ? contrast : 0F;
                }
                else
                {
                    this.sliderContrast.Value = 0F;
                }

                this.sliderTransparency.Enabled = enabled;
                float transparency = this.Transparency;
                // Transparency is shown as 100 minus Opacity; for example, an opacity of 75 reads
                // as 25 here.
                this.sliderTransparency.Indeterminate = (transparency == float.MaxValue);

                if (transparency != float.MaxValue)
                {
                    this.sliderTransparency.Value = enabled ? transparency : 0F;
                }
                else
                {
                    this.sliderTransparency.Value = 0F;
                }

                // The transparency slider shows only when every target is an IPictureShape, so a
                // picture fill hides it, though its value and enabled state are still set above.
                bool allImages = this.pictures.Count > 0 && this.pictures.All(picture => picture is IPictureShape);
                this.sliderTransparency.Visible = allImages;

                // blending
                bool visible = true;
                this.labelBlend.Enabled = enabled;
                this.labelBlendMode.Enabled = enabled;
                this.comboBoxBlendMode.Enabled = enabled;

                // Default is this getter's sentinel for no targets or no single shared mode.
                BlendMode blendMode = this.BlendMode;

                // blend mode
                if (blendMode == BlendMode.Default)
                {
                    // A null selection leaves the combo blank when modes are mixed. The change
                    // handler ignores null, so this never writes Default to the pictures.
                    this.comboBoxBlendMode.SelectedItem = null;
                }
                else
                {
                    this.comboBoxBlendMode.SelectedItem = BlendModeInfo.GetDescription(blendMode);
                }

                // blend color
                this.labelBlend.Visible = visible;
                this.labelBlendColor.Visible = visible;
                this.buttonBlendColor.Visible = visible;

                // blend mode
                this.labelBlendMode.Visible = visible;
                this.comboBoxBlendMode.Visible = visible;

                // blend color
                this.labelBlendColor.Enabled = enabled;
                this.buttonBlendColor.Enabled = enabled;

                // When the tab is disabled the colour button keeps whatever colour it last showed.
                if (enabled)
                {
                    ThemeColor blendColor = this.BlendColor;

                    // Empty means no shared blend colour; the button still gets a colour to draw
                    // but is flagged indeterminate.
                    if (blendColor == ThemeColor.Empty)
                    {
                        blendColor = blendColor.Color;
                        this.buttonBlendColor.Color = blendColor;
                        this.buttonBlendColor.Indeterminate = true;
                    }
                    else
                    {
                        this.buttonBlendColor.Color = blendColor;
                        this.buttonBlendColor.Indeterminate = false;
                    }
                }
            }
            finally
            {
                // Cleared in finally so an exception while filling the controls does not leave
                // every handler muted.
                this.updating = false;
            }
        }

        /// <summary>
        /// The previous group is passed back so the dialog can choose to extend it; when the tab is
        /// not hosted in a TabDialog, no group is made and null is returned.
        /// </summary>
        private IUndoGroup BeginOrAppendToUndoGrouping(IUndoGroup appendToUndoGroup, string actionName)
        {
            if (this.ParentForm is TabDialog dialog)
            {
                return dialog.BeginOrAppendToUndoGrouping(UndoManager, appendToUndoGroup, actionName);
            }

            return null;
        }

        private void ResetHistory()
        {
            // While the UndoManager is grouping, the groups are kept so that edits made during
            // that grouping keep appending to the same entries.
            if (UndoManager != null && UndoManager.IsGrouping)
            {
                return;
            }

            // undo
            this.brightnessHistory = null;
            this.contrastHistory = null;
            this.transparencyHistory = null;
            this.blendColorHistory = null;
            this.blendModeHistory = null;
        }

        public override void SetAppearances(IReadOnlyList<IAppearance> appearances)
        {
            base.SetAppearances(appearances);

            // A new selection starts new undo groups, so the next edit is not appended to one
            // recorded for the previous targets.
            this.ResetHistory();

            if (this.ShapeFormatting)
            {
                this.SetShapes(FormatterContext.Shapes);
            }
            else
            {
                this.SetPictureFills(appearances);
            }
        }

        private void StartTimer(EventHandler callBack)
        {
            // Stopping first restarts the 250 ms interval, so a run of changes less than 250 ms
            // apart fires once, after the last one.
            this.StopTimer();

            if (this.timer == null)
            {
                this.timer = new Timer
                {
                    Interval = 250
                };
                this.timer.Tick += this.OnTimer;
            }

            this.callback = callBack;
            this.timer.Start();
        }

        private void StopTimer()
        {
            this.timer?.Stop();
        }

        /// <summary>
        /// The timer is stopped before the callback runs, so each StartTimer call gives at most one
        /// tick.
        /// </summary>
        private void OnTimer(object source, EventArgs e)
        {
            this.StopTimer();
            this.callback?.Invoke(this, EventArgs.Empty);
        }

        #region Brightness

        /// <summary>
        /// Hidden from designer serialization because the value is read from the live pictures, not
        /// stored on the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Brightness
        {
            get
            {
                IList<IPictureFormat> items = this.pictures;
                if (items == null)
                {
                    return float.MaxValue;
                }

                // skip indeterminate state and returns consistent value
                float value = items.Select(picture => picture.BrightnessLevel)
                                 .SkipWhile(value => value == float.MaxValue)
                                 .GetConsistentValue(float.MaxValue, (left, right) => left == right);
                return value;
            }
            set
            {
                if (this.pictures != null)
                {
                    using IUndoGroup undo = this.brightnessHistory = this.BeginOrAppendToUndoGrouping(this.brightnessHistory, Resources.Brightness);

                    foreach (IPictureFormat picture in this.pictures)
                    {
                        // Each picture is added to the group before its level is written.
                        this.brightnessHistory.Add(picture);
                        picture.BrightnessLevel = value;
                    }
                }
            }
        }

        /// <summary>
        /// A focused slider is being dragged or typed into, so its change waits for the timer; a
        /// change made without focus is applied at once.
        /// </summary>
        private void sliderBrightness_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                if (this.sliderBrightness.ContainsFocus)
                {
                    this.NotifyBrightnessChange();
                }
                else
                {
                    this.OnBrightnessChange(sender, e);
                }
            }
        }

        private void SetBrightness(float value)
        {
            // Called from another thread, the change is reposted to the UI thread and this call
            // returns; without a window handle it is applied on the calling thread.
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                // UI changes must be on UI thread
                this.BeginInvoke(new SetSingleDelegate(this.SetBrightness), value);
                return;
            }
            this.Brightness = value;
        }

        private void OnBrightnessChange(object sender, EventArgs e)
        {
            // Checked again because the timer can tick after a later SetPictureFormats call has
            // started filling the controls.
            if (!this.updating)
            {
                this.SetBrightness(this.sliderBrightness.Value);
            }
        }

        private void NotifyBrightnessChange()
        {
            // The contrast and transparency sliders share this timer, so a change to one of them
            // within 250 ms replaces this pending callback.
            this.StartTimer(this.OnBrightnessChange);
        }

        #endregion Brightness

        #region Contrast

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Contrast
        {
            get
            {
                IList<IPictureFormat> items = this.pictures;
                if (items == null)
                {
                    return float.MaxValue;
                }

                // skip indeterminate state and returns consistent value
                float value = items.Select(picture => picture.ContrastLevel)
                                 .SkipWhile(value => value == float.MaxValue)
                                 .GetConsistentValue(float.MaxValue, (left, right) => left == right);
                return value;
            }
            set
            {
                if (this.pictures != null)
                {
                    using IUndoGroup undo = this.contrastHistory = BeginOrAppendToUndoGrouping(this.contrastHistory, Resources.Contrast);

                    foreach (IPictureFormat picture in this.pictures)
                    {
                        this.contrastHistory.Add(picture);
                        picture.ContrastLevel = value;
                    }
                }
            }
        }

        private void sliderContrast_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                if (this.sliderContrast.ContainsFocus)
                {
                    this.NotifyContrastChange();
                }
                else
                {
                    this.OnContrastChange(sender, e);
                }
            }
        }

        private void SetContrast(float value)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                // UI changes must be on UI thread
                this.BeginInvoke(new SetSingleDelegate(this.SetContrast), value);
                return;
            }
            this.Contrast = value;
        }

        private void OnContrastChange(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                this.SetContrast(this.sliderContrast.Value);
            }
        }

        private void NotifyContrastChange()
        {
            this.StartTimer(this.OnContrastChange);
        }

        #endregion Contrast

        #region Transparency

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Transparency
        {
            get
            {
                IList<IPictureFormat> items = this.pictures;
                if (items == null)
                {
                    return float.MaxValue;
                }

                // skip indeterminate state and returns consistent value
                float value = items.Select(picture => (100F - picture.Opacity))
                                 .SkipWhile(value => value == float.MaxValue)
                                 .GetConsistentValue(float.MaxValue, (left, right) => left == right);
                return value;
            }
            set
            {
                if (this.pictures != null)
                {
                    using IUndoGroup undo = this.transparencyHistory = BeginOrAppendToUndoGrouping(this.transparencyHistory, Resources.PictureTransparency);

                    foreach (IPictureFormat picture in this.pictures)
                    {
                        this.transparencyHistory.Add(picture);
                        // Converted back to opacity: a slider value of 25 writes 75.
                        picture.Opacity = (100F - value);
                    }
                }
            }
        }

        private void sliderTransparency_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                if (this.sliderTransparency.ContainsFocus)
                {
                    this.NotifyTransparencyChange();
                }
                else
                {
                    this.OnTransparencyChange(sender, e);
                }
            }
        }

        private void SetTransparency(float value)
        {
            if (this.InvokeRequired && this.IsHandleCreated)
            {
                // UI changes must be on UI thread
                this.BeginInvoke(new SetSingleDelegate(this.SetTransparency), value);
                return;
            }
            this.Transparency = value;
        }

        private void OnTransparencyChange(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                this.SetTransparency(this.sliderTransparency.Value);
            }
        }

        private void NotifyTransparencyChange()
        {
            this.StartTimer(this.OnTransparencyChange);
        }

        #endregion Transparency

        #region Blend Mode

        /// <summary>
        /// Picking a colour applies it to every target at once; the mode check below uses what the
        /// combo shows, not the pictures' own values.
        /// </summary>
        private void buttonBlendColor_ThemeColorSelected(object sender, ThemeColorEventArgs e)
        {
            if (!this.updating)
            {
                this.BlendColor = e.Color;

                // 'Normal' is the default blend so auto switch to 'Multiply'
                if (this.GetBlendMode() == BlendMode.Normal)
                {
                    // on "Multiply"
                    this.comboBoxBlendMode.SelectedItem = BlendModeInfo.GetDescription(BlendMode.Multiply);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeColor BlendColor
        {
            get
            {
                IList<IPictureFormat> items = this.pictures;
                if (items == null)
                {
                    return ThemeColor.Empty;
                }

                // skip indeterminate state and returns consistent value
                ThemeColor value = items.Select(picture => picture.BlendColor)
                                    .SkipWhile(value => value == ThemeColor.Empty)
                                    .GetConsistentValue(ThemeColor.Empty);
                return value;
            }
            set
            {
                if (this.pictures != null)
                {
                    using IUndoGroup undo = this.blendColorHistory = BeginOrAppendToUndoGrouping(this.blendColorHistory, Resources.BlendColor);

                    foreach (IPictureFormat picture in this.pictures)
                    {
                        this.blendColorHistory.Add(picture);
                        picture.BlendColor = value;
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BlendMode BlendMode
        {
            get
            {
                IList<IPictureFormat> items = this.pictures;
                if (items == null)
                {
                    // No targets gives Default, which SetPictureFormats shows as an empty combo.
                    return BlendMode.Default;
                }

                // skip indeterminate state and returns consistent value
                BlendMode value = items.Select(picture => picture.BlendMode)
                                 .SkipWhile(value => value == BlendMode.Default)
                                 .GetConsistentValue(BlendMode.Default);
                return value;
            }
            set
            {
                if (this.pictures != null)
                {
                    using IUndoGroup undo = this.blendModeHistory = BeginOrAppendToUndoGrouping(this.blendModeHistory, Resources.BlendMode);

                    foreach (IPictureFormat picture in this.pictures)
                    {
                        this.blendModeHistory.Add(picture);
                        picture.BlendMode = value;
                    }
                }
            }
        }

        private void comboBoxBlendMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection occurs only when SetPictureFormats cleared the combo for mixed
            // modes; skipping it keeps Default from being written.
            if (!this.updating && this.comboBoxBlendMode.SelectedItem != null)
            {
                this.BlendMode = this.GetBlendMode();
            }
        }

        /// <summary>
        /// Maps the displayed description back to the enum. It returns Default when nothing is
        /// selected.
        /// </summary>
        private BlendMode GetBlendMode()
        {
            if (this.comboBoxBlendMode.SelectedItem != null)
            {
                // get description
                object value = Windows.Forms.Common.Description2Enum(this.comboBoxBlendMode.SelectedItem.ToString(), typeof(BlendMode));
                return (BlendMode)value;
            }

            return BlendMode.Default;
        }

        #endregion Blend Mode

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Every reset lands in one undo group taken from UndoManager directly, not through the
            // dialog's grouping used by the property setters.
            using (new WaitCursor())
            using (UndoManager.BeginUndoGrouping(Resources.ResetPicture, null))
            {
                // Muted so the slider and combo resets below update only the controls; each
                // picture is reset through its own Reset call.
                this.updating = true;

                try
                {
                    foreach (IPictureFormat picture in this.pictures)
                    {
                        picture.Reset();
                    }

                    this.sliderBrightness.Value = 0F;
                    this.sliderContrast.Value = 0F;
                    this.sliderTransparency.Value = 0F;

                    // 'Normal'
                    this.comboBoxBlendMode.SelectedIndex = 0;
                }
                finally
                {
                    this.updating = false;
                }
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Alt+E opens the recolour popup and Alt+O the blend colour popup; returning true
            // keeps the key from going on to other dialog handling.
            if (keyData == (Keys.Alt | Keys.E)) // Alt + E
            {
                this.buttonRecolor.ShowPopup();
                return true;
            }
            else if (keyData == (Keys.Alt | Keys.O)) // Alt + O
            {
                this.buttonBlendColor.ShowPopup();
                return true;
            }
            else
            {
                return base.ProcessDialogKey(keyData);
            }
        }

        #region LoadUI

        /// <summary>
        /// Item order sets the combo indexes; the reset handler relies on Normal being at index 0,
        /// and each item is a description that GetBlendMode maps back to the enum.
        /// </summary>
        private void LoadBlendModes()
        {
            // populate
            this.comboBoxBlendMode.BeginUpdate();

            try
            {
                // Cleared first so a repeat call does not add the modes twice.
                this.comboBoxBlendMode.Items.Clear();

                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Normal));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Darken));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.ColorBurn));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Subtract));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.LinearBurn));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Exclusion));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.DarkerColor));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Lighten));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Screen));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Multiply));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Add));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.ColorDodge));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.LinearDodge));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Difference));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.LighterColor));
                this.comboBoxBlendMode.Items.Add(BlendModeInfo.GetDescription(BlendMode.Overlay));
            }
            finally
            {
                this.comboBoxBlendMode.EndUpdate();
            }
        }

        #endregion LoadUI

        /// <summary>
        /// Signature used by BeginInvoke to rerun SetBrightness, SetContrast or SetTransparency on
        /// the UI thread.
        /// </summary>
        private delegate void SetSingleDelegate(float value);

    }
}
