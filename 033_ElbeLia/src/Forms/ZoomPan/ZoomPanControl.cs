/*
 * Hosts a side panel for editing the zoom region of the current slide's selected zoom-pan entry:
 * its size as a percentage, its name, speed, view mode and next-slide transition flag. An incoming
 * SidePanelZoomPanCommand supplies the stage, slide view and slide, and setting Slide runs
 * LoadSlide, which enables controls and pushes the model's values into the spinner, track bar and
 * thumbnail. User edits go the other way, through ZoomValue into SlideZoomLocation, which writes
 * the bounds inside an undo group. Several boolean flags stop the spinner, track bar and thumbnail
 * from feeding each other's change events back in a loop.
 */
using ElbeLia.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ElbeLia.Forms.ZoomPan
{
    /// <summary>
    /// Derives zoom percent from output width over region width. The track bar uses a two-part
    /// scale: a linear low range up to position 9000 and a steeper top range above it.
    /// </summary>
    public sealed class ZoomPanControl : Zaldaren.Windows.Forms.BaseSidePanel
    {
        /// <summary>
        /// Every handler reads from this slide; LoadSlide disables the whole panel when it is null.
        /// </summary>
        private Slides.IStorylineZoomPanSlideBase slide;
        private exStage stage;
        /// <summary>
        /// True while UpdateZoomUI sets the spinner, so the spinner's handler skips LoadSlide.
        /// </summary>
        private bool settingspinvalue;
        /// <summary>
        /// True while the TrackBarValue setter moves the bar, so trackBar_ValueChanged ignores the
        /// change.
        /// </summary>
        private bool settingtrackbar;
        /// <summary>
        /// Zoom percent cached by the TrackBarValue setter; the getter only recomputes it from the
        /// bar while trackbarmoving is set.
        /// </summary>
        private float trackbarvalue;
        private float minpct = 1; // %
        private float maxpct = 1000; // %
        private float trackbarmax = 10_000;
        /// <summary>
        /// Together with trackbartopregulartickval this gives 900 × 4 / 100 = 36 bar positions per
        /// percent in the low range.
        /// </summary>
        private float trackbartopregulartick = 900;
        private float trackbartopregulartickval = 4;
        private bool updatingfromcommand;
        /// <summary>
        /// -1 until MakeTimelineVisible records the workspace setting, and OnVisibleChanged only
        /// restores the timeline once it is 0 or 1.
        /// </summary>
        private int timelinewasvisible = -1;
        private bool timelinewasminimized;
        /// <summary>
        /// Set during a user drag of the bar, so TrackBarValue reads the bar and UpdateZoomUI
        /// leaves the bar alone.
        /// </summary>
        private bool trackbarmoving;
        /// <summary>
        /// Set between OnZoomRectMouseDown and OnZoomRectMouseUp; the Slide setter skips LoadSlide
        /// while it is true.
        /// </summary>
        private bool zoomrectmoving;

        private IContainer components;
        private ZoomThumb zoomThumb;
        private Zaldaren.Windows.Forms.GroupBoxEx groupBoxScale;
        private Zaldaren.Windows.Forms.LabelEx labelZoomIn;
        private Zaldaren.Windows.Forms.LabelEx labelZoomOut;
        private Zaldaren.Windows.Forms.SpinButtonEx spinButtonZoomPct;
        private TrackBar trackBar;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonInsert;
        private Zaldaren.Windows.Forms.ComboBoxEx comboBoxView;
        private Zaldaren.Windows.Forms.LabelEx labelView;
        private Zaldaren.Windows.Forms.CheckBoxEx checkBoxNextSlideTransition;
        private Zaldaren.Windows.Forms.LabelEx labelExDuration;
        private Zaldaren.Windows.Forms.ZaldarenButton buttonDelete;
        private Zaldaren.Windows.Forms.ComboBoxEx comboBoxSpeed;
        private Zaldaren.Windows.Forms.PanelEx panelBottom;
        private Zaldaren.Windows.Forms.PanelEx panelTop;
        private Zaldaren.Windows.Forms.PanelEx panelMiddle;
        private Zaldaren.Windows.Forms.Spelling.TextBoxEx textBoxName;
        private Zaldaren.Windows.Forms.LabelEx labelName;

        public ZoomPanControl()
        {
            InitializeComponent();

            // In the designer only the generated layout is built; no handlers or ranges are set.
            if (Zaldaren.Configuration.IDE.DesignMode)
                return;

            this.BackColor = SystemColors.Control;

            zoomThumb.ParentZoomPan = this;
            zoomThumb.BackColor = Color.Black;

            trackBar.ValueChanged += trackBar_ValueChanged;
            spinButtonZoomPct.ValueChanged += spinButtonZoomPct_ValueChanged;

            // The bar spans 1 to 10,000 positions, not percentages; TrackBarValue converts between
            // the two.
            int min = 1;
            int max = (int)trackbarmax;

            trackBar.Minimum = min;
            trackBar.Maximum = max;
            trackBar.TickFrequency = 1_000;

            // Initial spinner limits of 1 to 1000 percent; UpdateZoomUI replaces them from
            // MinZoomValue and MaxZoomValue once a slide is loaded.
            spinButtonZoomPct.Minimum = minpct;
            spinButtonZoomPct.Maximum = maxpct;

            buttonDelete.Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Delete);

            // events
            buttonInsert.Click += buttonInsert_Click;
            // SelectionChangeCommitted fires only on user choice, so setting SelectedItem from
            // code in Stage and UpdateZoomUI does not write back to the model.
            comboBoxView.SelectionChangeCommitted += comboBoxView_SelectionChangeCommitted;
            checkBoxNextSlideTransition.CheckedChanged += checkBoxNextSlideTransition_CheckedChanged;
            buttonDelete.Click += buttonDelete_Click;
            comboBoxSpeed.SelectionChangeCommitted += comboBoxSpeed_SelectionChangeCommitted;
            textBoxName.TextChanged += textBoxName_TextChanged;

            PopulateCombos();
            FixSize();


        }

        

        /// <summary>
        /// Fires on programmatic text changes too; UpdateZoomUI only assigns the text when it
        /// differs, which limits redundant writes.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            Slide.CurrentZoomPan.Name = textBoxName.Text;
        }

        private void comboBoxSpeed_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Slide.CurrentZoomPan.ZoomSpeed = (Zaldaren.Enums.ZoomPanZoomSpeed)comboBoxSpeed.SelectedItem;
        }




        /// <summary>
        /// Forces the rectangle to the output aspect ratio, keeping its width, then shifts it left
        /// or up if it runs past the slide's right or bottom edge. Size is not reduced and the left
        /// and top edges are not checked.
        /// </summary>
        private RectangleF GetValidRect(RectangleF rect)
        {
            var slidesz = Slide.Size;

            // this will adjust the rectangle to the proper aspect ratio
            rect.Size = GetProperAspectSize(rect.Size, priorityWidth: true);

            // double check range
            if (rect.Right > slidesz.Width)
                rect.X = slidesz.Width - rect.Width;

            if (rect.Bottom > slidesz.Height)
                rect.Y = slidesz.Height - rect.Height;

            return rect;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float ZoomValue
        {
            get
            {
                // With an output width of 1280 and a region width of 640 this gives 200.
                return 100.0F * ((float)OutputSize.Width / (float)SlideZoomLocation.Width);
            }
            set
            {
                // The equality check makes a repeated set of the same value a no-op, which is what
                // stops the spinner's programmatic updates from writing bounds again.
                if (ZoomValue != value)
                {
                    float aspect = OutputSize.Width / (float)OutputSize.Height;

                    // Inverse of the getter: at 200 percent and output 1280 × 720, the width is
                    // 640 and the height is 640 / (1280 / 720) = 360, kept at the current X and Y.
                    float newW = ((float)OutputSize.Width / (value / 100.0f));
                    float newH = newW / aspect;

                    RectangleF newrect = new RectangleF(SlideZoomLocation.X, SlideZoomLocation.Y, newW, newH);
                    newrect = GetValidRect(newrect);
                    SlideZoomLocation = newrect;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF GetProperAspectSize(SizeF trySize, bool priorityWidth)
        {
            float aspect = OutputSize.Width / (float)OutputSize.Height;

            SizeF result = SizeF.Empty;
            if (priorityWidth)
            {
                result.Width = trySize.Width;
                result.Height = result.Width / aspect;
            }
            else
            {
                result.Height = trySize.Height;
                result.Width = result.Height * aspect;
            }

            return result;
        }

        /// <summary>
        /// Smaller of the output-to-source width and height ratios, as a factor rather than a
        /// percentage; a 1280 × 720 output of a 1920 × 1080 source gives about 0.667. Both sizes
        /// are empty without a project.
        /// </summary>
        private float MinZoomValue
        {
            get
            {
                float wR = OutputSize.Width / SourceSize.Width;
                float hR = OutputSize.Height / SourceSize.Height;

                return Math.Min(wR, hR);
            }
        }

        /// <summary>
        /// Larger source dimension divided by 40, again as a factor; UpdateZoomUI multiplies it by
        /// 100 for the spinner.
        /// </summary>
        private float MaxZoomValue
        {
            get
            {
                float div = 40;
                float w = SourceSize.Width / div;
                float h = SourceSize.Height / div;

                return Math.Max(w, h);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Slides.IStorylineZoomPanSlideBase Slide
        {
            get { return slide; }
            set
            {
                slide = value;
                if (!zoomrectmoving)
                    LoadSlide();
            }
        }

        /// <summary>
        /// Enabling and then refreshing is the single entry point that resynchronises the panel
        /// with the model after any edit.
        /// </summary>
        private void LoadSlide()
        {
            if (this.Slide == null)
            {
                this.Enabled = false;
                zoomThumb.SlideImage = null;
            }
            else
            {
                this.Enabled = true;
                UpdateEnabledControls();
                UpdateZoomUI();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public exStage Stage
        {
            get { return stage; }
            set
            {
                stage = value;

                if (stage != null)
                {
                    comboBoxView.SelectedItem = stage.ZoomPanViewMode;
                }

            }
        }

        public exSlideView SlideView { get; set; }

        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF SourceSize
        {
            get
            {
                if (Slide != null && Slide.Project != null)
                {
                    return Slide.Project.Size;
                }
                return SizeF.Empty;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SizeF OutputSize
        {
            get
            {
                if (Slide != null && Slide.Project != null)
                {
                    return Slide.Project.OutputSize;
                }
                return SizeF.Empty;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RectangleF SlideZoomLocation
        {
            get
            {
                RectangleF result = RectangleF.Empty;
                if (Slide != null && Slide.CurrentZoomPan != null)
                {
                    result = Slide.CurrentZoomPan.Bounds;
                }
                return result;
            }
            set
            {
                if (Slide.CurrentZoomPan != null)
                {
                    using (var undoGroup = Slide.UndoManager.BeginUndoGrouping(Properties.Resources.ZoomLocation))
                    {
                        undoGroup.Add(Slide.CurrentZoomPan);

                        Slide.CurrentZoomPan.Bounds = value;
                    }
                }
            }
        }

        /// <summary>
        /// Lists every value of both enums, so combo items are enum values and the handlers can
        /// cast SelectedItem straight back.
        /// </summary>
        private void PopulateCombos()
        {
            foreach (ZoomPanViewModes item in Enum.GetValues(typeof(ZoomPanViewModes)))
            {
                comboBoxView.Items.Add(item);
            }

            foreach (var item in Enum.GetValues(typeof(Zaldaren.Enums.ZoomPanZoomSpeed)))
            {
                comboBoxSpeed.Items.Add(item);
            }
        }

        /// <summary>
        /// A slide with no current zoom pan counts as showing the static zoom.
        /// </summary>
        private bool CurrentZoomIsStaticZoom
        {
            get
            {
                if (Slide.CurrentZoomPan == null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// In static mode every direct child is disabled, then only the top and middle panels come
        /// back, with Insert on and Delete off. The bottom panel with the scale, name and combos
        /// stays disabled.
        /// </summary>
        private void UpdateEnabledControls()
        {
            if (CurrentZoomIsStaticZoom)
            {
                foreach (Control item in this.Controls)
                {
                    item.Enabled = false;
                }

                panelMiddle.Enabled = true;
                zoomThumb.IsEnabled = false;
                panelTop.Enabled = true;
                buttonInsert.Enabled = true;
                buttonDelete.Enabled = false;
                return;
            }
            foreach (Control item in this.Controls)
            {
                item.Enabled = true;
            }
            zoomThumb.IsEnabled = true;
            buttonInsert.Enabled = true;
            buttonDelete.Enabled = true;

        }

        /// <summary>
        /// Updates the spinner limits and value under settingspinvalue, moves the bar unless the
        /// user is dragging it, copies speed, name and transition flag, and repaints the thumbnail.
        /// The stage is recalculated only outside command-driven updates, because Update sets Stage
        /// before Slide.
        /// </summary>
        private void UpdateZoomUI()
        {
            if (spinButtonZoomPct.Value != ZoomValue)
            {
                settingspinvalue = true;
                try
                {
                    spinButtonZoomPct.Minimum = MinZoomValue * 100;
                    spinButtonZoomPct.Maximum = MaxZoomValue * 100;

                    spinButtonZoomPct.Value = ZoomValue;
                }
                finally
                {
                    settingspinvalue = false;
                }
            }

            if (TrackBarValue != ZoomValue)
            {
                if (!trackbarmoving)
                    TrackBarValue = ZoomValue;
            }

            if (Slide.CurrentZoomPan != null)
            {
                comboBoxSpeed.SelectedItem = Slide.CurrentZoomPan.ZoomSpeed;
                if(textBoxName.Text!=Slide.CurrentZoomPan.Name)
                    textBoxName.Text= Slide.CurrentZoomPan.Name;
            }

            checkBoxNextSlideTransition.Checked = Slide.UseNextSlideZoomPanTransition;

            zoomThumb.Invalidate();

            if (!updatingfromcommand)
            {
                Stage.CalcAutoScroll(false);
                Stage.UpdateBackground();
                Stage.Invalidate();
            }
        }

        /// <summary>
        /// Right-aligns the Delete button and the spinner with 12 and 8 pixel margins and stretches
        /// the Insert button, track bar and combos to fill the rest. All layouts are suspended
        /// while the widths change.
        /// </summary>
        private void FixSize()
        {
            if (this.Width < 1)
                return;

            panelTop.SuspendLayout();
            panelMiddle.SuspendLayout();
            panelBottom.SuspendLayout();
            groupBoxScale.SuspendLayout();
            this.SuspendLayout();

            try
            {

                buttonDelete.Left = panelTop.Width - buttonDelete.Width - 12;
                buttonInsert.Width = buttonDelete.Left - 8 - buttonInsert.Left;

                groupBoxScale.Width = panelBottom.Width - 2 * groupBoxScale.Left;

                spinButtonZoomPct.Left = groupBoxScale.Width - 8 - spinButtonZoomPct.Width;
                trackBar.Width = spinButtonZoomPct.Left - 8 - trackBar.Left;

                labelZoomIn.Left = spinButtonZoomPct.Left - labelZoomIn.Width;

                comboBoxSpeed.Width = panelBottom.Width - comboBoxSpeed.Left - 12;
                comboBoxView.Width = comboBoxSpeed.Width;
                textBoxName.Width = comboBoxSpeed.Width;
            }
            finally
            {
                panelTop.ResumeLayout();
                panelMiddle.ResumeLayout();
                panelBottom.ResumeLayout();
                groupBoxScale.ResumeLayout();
                this.ResumeLayout();
            }
        }
        /// <summary>
        /// Maps bar positions to zoom percent. Up to 9000 it is linear at 36 positions per percent
        /// above 100 × MinZoomValue, so with MinZoomValue 1 position 3600 gives 200. Above 9000 it
        /// is 250 + 75000 / (10000 − position), so position 9500 gives 400 and position 10000 gives
        /// 10,000.
        /// </summary>
        private float TrackBarValue
        {
            get
            {
                if (trackbarmoving)
                {
                    float trackvalue = trackBar.Value;

                    if (trackvalue > 9_000)
                    {
                        float valoverregularrange = trackvalue - 9_000;
                        float onehundotickvals = 1_000 / trackbartopregulartickval;
                        float remackbaraftertick800 = 1_000 - onehundotickvals;
                        float rangerelval = 1_000 - valoverregularrange;

                        if (rangerelval > 0)
                        {
                            float convratio = 100 / rangerelval;
                            trackbarvalue = onehundotickvals + remackbaraftertick800 * convratio;
                        }
                        else
                        {
                            trackbarvalue = 10_000;
                        }

                    }
                    else
                    {
                        float tickrangeratio = (trackvalue) / (trackbartopregulartick * trackbartopregulartickval / 100);
                        trackbarvalue = tickrangeratio + 100 * MinZoomValue;
                    }
                }

                return trackbarvalue;
            }
            set
            {
                settingtrackbar = true;
                trackbarvalue = value;
                try
                {
                    float convertedtrackbarvalue = 0;

                    // Maps a zoom percent to a bar position. The regular range spans 250 points
                    // above 100 × MinZoomValue. With MinZoomValue 1, a zoom of 200 maps to (100 /
                    // 250) × 9000 = 3600.
                    float optickzoomval = 1_000 / trackbartopregulartickval; // 250;

                    float xtrarange = 1_000 - optickzoomval; // 750;
                    float regularmax = optickzoomval + ((100 * MinZoomValue));

                    if (trackbarvalue > regularmax)
                    {
                        _ = MinZoomValue;
                        var rangerelval = trackbarvalue - regularmax;


                        // Above the regular range the position follows the inverse of the
                        // getter's top mapping. A zoom of 400 maps to 9500.
                        convertedtrackbarvalue = trackbarmax - xtrarange * 100 / (trackbarvalue - optickzoomval);
                    }
                    else
                    {

                        convertedtrackbarvalue = ((trackbarvalue - (100 * MinZoomValue)) / optickzoomval) * 9_000;
                    }

                    // Truncated and clamped to the bar's 1 to 10,000 range, so a zoom below 100 ×
                    // MinZoomValue sets the bar to 1.
                    int backvalue = (int)convertedtrackbarvalue;
                    if (backvalue < trackBar.Minimum)
                        backvalue = trackBar.Minimum;
                    else if (backvalue > trackBar.Maximum)
                        backvalue = trackBar.Maximum;

                    trackBar.Value = backvalue;
                }
                finally
                {
                    settingtrackbar = false;
                }
            }

        }

        /// <summary>
        /// Reloads afterwards so the enabled state and values reflect whichever zoom pan is current
        /// after the deletion.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            Slide.ZoomPan.DeleteZoomPan(Slide.CurrentZoomPan);

            LoadSlide();
        }

        private void checkBoxNextSlideTransition_CheckedChanged(object sender, EventArgs e)
        {
            Slide.UseNextSlideZoomPanTransition = checkBoxNextSlideTransition.Checked;
        }

        private void comboBoxView_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Stage.ZoomPanViewMode = (ZoomPanViewModes)comboBoxView.SelectedItem;
        }

        /// <summary>
        /// Stage, slide view and slide are taken from the command in that order under
        /// updatingfromcommand. The slide itself comes from the current project slide and becomes
        /// null if that slide is not a zoom-pan slide.
        /// </summary>
        protected override void Update(Zaldaren.Windows.Forms.ICommand command)
        {
            base.Update(command);

            var com = command as Commands.SidePanelZoomPanCommand;
            if (com != null)
            {
                updatingfromcommand = true;
                try
                {
                Stage = com.GetStage();
                SlideView = com.GetSlideView();
                Slide =( Zaldaren.Design.ProjectProvider.CurrentSlide) as Slides.IStorylineZoomPanSlideBase;
                }
                finally
                {
                    updatingfromcommand = false;
                }
            }
        }

        /// <summary>
        /// Records the workspace timeline visibility and minimized settings before un-minimizing
        /// the slide view's timeline, so OnVisibleChanged can restore the minimized state when the
        /// panel hides.
        /// </summary>
        private void MakeTimelineVisible()
        {
            if (Zaldaren.Design.ProjectProvider.CurrentSlide == null)
                return;

            timelinewasvisible = Zaldaren.Design.Workspace.GetSetting("timelinevisible", true) == true?1:0
;
            timelinewasminimized = Zaldaren.Design.Workspace.GetSetting("timelineminimized", true);

            if (SlideView.TimelineMinimized)
            {
                SlideView.TimelineMinimized = false;
            }
        }

        /// <summary>
        /// Showing the panel opens the timeline. Hiding it restores the recorded minimized state,
        /// but only after a recording exists.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (SlideView != null)
            {
                if (this.Visible)
                {
                    MakeTimelineVisible();
                }
                else if (timelinewasvisible > -1)
                {
                    if (SlideView.TimelineMinimized != timelinewasminimized)
                        SlideView.TimelineMinimized = timelinewasminimized;
                }

                // when not visible, we need to uncheck the toggle menu
                Zaldaren.Design.Commands.Command.GetCommand("RibbonShowTimeline").Update();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            LoadSlide();

            FixSize();
        }

        /// <summary>
        /// ZoomValue is always set, and the equality check makes programmatic updates harmless.
        /// Only user edits trigger a full reload.
        /// </summary>
        private void spinButtonZoomPct_ValueChanged(object sender, EventArgs e)
        {

            ZoomValue = spinButtonZoomPct.ValueAsFloat;

            if (!settingspinvalue)
            {
                LoadSlide();
            }

        }

        /// <summary>
        /// Opening the timeline and inserting share one undo group labelled InsertZoom, and the new
        /// zoom pan starts from the slide's static zoom bounds.
        /// </summary>
        private void buttonInsert_Click(object sender, EventArgs e)
        {
            using (Slide.UndoManager.BeginUndoGrouping(Properties.Resources.InsertZoom))
            {
                MakeTimelineVisible();
                Slide.InsertZoomPan(Slide.StaticZoomPanBounds);
            }
        }

        /// <summary>
        /// Only user moves get here. The drag flag makes TrackBarValue recompute from the bar and
        /// keeps UpdateZoomUI from moving the bar back under the pointer.
        /// </summary>
        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            if (!settingtrackbar)
            {
                trackbarmoving = true;
                try
                {
                    ZoomValue = TrackBarValue;

                    LoadSlide();
                }
                finally
                {
                    trackbarmoving = false;
                }
                
            }
        }

        /// <summary>
        /// Called by the thumbnail as the region moves, refreshing the spinner, bar and stage
        /// without a full LoadSlide.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void OnZoomRectMoved()
        {
            UpdateZoomUI();
        }

        /// <summary>
        /// Called by the thumbnail when a drag begins and ends; in between, assigning Slide does
        /// not reload the panel.
        /// </summary>
        public void OnZoomRectMouseDown()
        {
            zoomrectmoving = true;
        }

        public void OnZoomRectMouseUp()
        {
            zoomrectmoving = false;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys go to the thumbnail for nudging the region, unless the user is typing in the
            // spinner or the name box.
            if(!spinButtonZoomPct.ContainsFocus && !textBoxName.ContainsFocus)
                zoomThumb.NotifyCommandKey(keyData);
            return base.ProcessCmdKey(ref msg, keyData);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int TabStripType
        {
            get
            {

                return 3;
            }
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
        /// Builds the three panels: Insert and Delete on top, the thumbnail in the middle, and the
        /// name, scale, speed and view controls at the bottom. Its trackbar and spinner ranges are
        /// overwritten by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ZoomPanControl));
            zoomThumb = new ZoomThumb();
            groupBoxScale = new Zaldaren.Windows.Forms.GroupBoxEx();
            labelZoomIn = new Zaldaren.Windows.Forms.LabelEx();
            labelZoomOut = new Zaldaren.Windows.Forms.LabelEx();
            trackBar = new TrackBar();
            spinButtonZoomPct = new Zaldaren.Windows.Forms.SpinButtonEx();
            buttonInsert = new Zaldaren.Windows.Forms.ZaldarenButton();
            comboBoxView = new Zaldaren.Windows.Forms.ComboBoxEx();
            labelView = new Zaldaren.Windows.Forms.LabelEx();
            checkBoxNextSlideTransition = new Zaldaren.Windows.Forms.CheckBoxEx();
            labelExDuration = new Zaldaren.Windows.Forms.LabelEx();
            buttonDelete = new Zaldaren.Windows.Forms.ZaldarenButton();
            comboBoxSpeed = new Zaldaren.Windows.Forms.ComboBoxEx();
            panelBottom = new Zaldaren.Windows.Forms.PanelEx();
            textBoxName = new Zaldaren.Windows.Forms.Spelling.TextBoxEx();
            labelName = new Zaldaren.Windows.Forms.LabelEx();
            panelTop = new Zaldaren.Windows.Forms.PanelEx();
            panelMiddle = new Zaldaren.Windows.Forms.PanelEx();
            groupBoxScale.SuspendLayout();
            ((ISupportInitialize)trackBar).BeginInit();
            ((ISupportInitialize)spinButtonZoomPct).BeginInit();
            panelBottom.SuspendLayout();
            panelTop.SuspendLayout();
            panelMiddle.SuspendLayout();
            this.SuspendLayout();
            // 
            // zoomThumb
            // 
            resources.ApplyResources(zoomThumb, "zoomThumb");
            zoomThumb.IsEnabled = false;
            zoomThumb.Name = "zoomThumb";
            zoomThumb.ParentZoomPan = null;
            zoomThumb.SlideImage = null;
            // 
            // groupBoxScale
            // 
            resources.ApplyResources(groupBoxScale, "groupBoxScale");
            groupBoxScale.BorderColorOne = Color.FromArgb(251, 251, 251);
            groupBoxScale.BorderColorTwo = Color.FromArgb(165, 172, 178);
            groupBoxScale.Controls.Add(labelZoomIn);
            groupBoxScale.Controls.Add(labelZoomOut);
            groupBoxScale.Controls.Add(trackBar);
            groupBoxScale.Controls.Add(spinButtonZoomPct);
            groupBoxScale.Name = "groupBoxScale";
            groupBoxScale.TabStop = false;
            // 
            // labelZoomIn
            // 
            resources.ApplyResources(labelZoomIn, "labelZoomIn");
            labelZoomIn.AllowWrapping = true;
            labelZoomIn.BackColor = Color.Transparent;
            labelZoomIn.Name = "labelZoomIn";
            // 
            // labelZoomOut
            // 
            resources.ApplyResources(labelZoomOut, "labelZoomOut");
            labelZoomOut.AllowWrapping = true;
            labelZoomOut.BackColor = Color.Transparent;
            labelZoomOut.Name = "labelZoomOut";
            // 
            // trackBar
            // 
            resources.ApplyResources(trackBar, "trackBar");
            trackBar.Maximum = 100;
            trackBar.Name = "trackBar";
            trackBar.TickFrequency = 10;
            // 
            // spinButtonZoomPct
            // 
            resources.ApplyResources(spinButtonZoomPct, "spinButtonZoomPct");
            spinButtonZoomPct.BackColor = Color.FromArgb(232, 234, 236);
            spinButtonZoomPct.DecimalPlaces = 0;
            spinButtonZoomPct.Increment = 1d;
            spinButtonZoomPct.Indeterminate = false;
            spinButtonZoomPct.Maximum = 100d;
            spinButtonZoomPct.Minimum = 0d;
            spinButtonZoomPct.Name = "spinButtonZoomPct";
            spinButtonZoomPct.PostFix = "%";
            spinButtonZoomPct.UseVisualStyleBackColor = true;
            spinButtonZoomPct.Value = 0d;
            spinButtonZoomPct.ValueAsFloat = 0f;
            // 
            // buttonInsert
            // 
            resources.ApplyResources(buttonInsert, "buttonInsert");
            buttonInsert.BackColor = Color.White;
            buttonInsert.Name = "buttonInsert";
            buttonInsert.UseVisualStyleBackColor = true;
            // 
            // comboBoxView
            // 
            resources.ApplyResources(comboBoxView, "comboBoxView");
            comboBoxView.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxView.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxView.FormattingEnabled = true;
            comboBoxView.Name = "comboBoxView";
            // 
            // labelView
            // 
            resources.ApplyResources(labelView, "labelView");
            labelView.AllowWrapping = true;
            labelView.BackColor = Color.Transparent;
            labelView.Name = "labelView";
            // 
            // checkBoxNextSlideTransition
            // 
            resources.ApplyResources(checkBoxNextSlideTransition, "checkBoxNextSlideTransition");
            checkBoxNextSlideTransition.BackColor = Color.Transparent;
            checkBoxNextSlideTransition.Name = "checkBoxNextSlideTransition";
            checkBoxNextSlideTransition.UseVisualStyleBackColor = true;
            // 
            // labelExDuration
            // 
            resources.ApplyResources(labelExDuration, "labelExDuration");
            labelExDuration.AllowWrapping = true;
            labelExDuration.BackColor = Color.Transparent;
            labelExDuration.Name = "labelExDuration";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(buttonDelete, "buttonDelete");
            buttonDelete.BackColor = Color.White;
            buttonDelete.Name = "buttonDelete";
            buttonDelete.UseVisualStyleBackColor = true;
            // 
            // comboBoxSpeed
            // 
            resources.ApplyResources(comboBoxSpeed, "comboBoxSpeed");
            comboBoxSpeed.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSpeed.FormattingEnabled = true;
            comboBoxSpeed.Name = "comboBoxSpeed";
            // 
            // panelBottom
            // 
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Controls.Add(textBoxName);
            panelBottom.Controls.Add(labelName);
            panelBottom.Controls.Add(groupBoxScale);
            panelBottom.Controls.Add(comboBoxSpeed);
            panelBottom.Controls.Add(comboBoxView);
            panelBottom.Controls.Add(labelView);
            panelBottom.Controls.Add(labelExDuration);
            panelBottom.Controls.Add(checkBoxNextSlideTransition);
            panelBottom.Name = "panelBottom";
            // 
            // textBoxName
            // 
            resources.ApplyResources(textBoxName, "textBoxName");
            textBoxName.Autofit = Zaldaren.Model.Text.TextAutofit.None;
            textBoxName.AutoWordSelection = true;
            textBoxName.SpellCheckEnabled = true;
            textBoxName.Name = "textBoxName";
            textBoxName.VerticalAlignment = Zaldaren.Enums.VerticalAlign.Top;
            // 
            // labelName
            // 
            resources.ApplyResources(labelName, "labelName");
            labelName.AllowWrapping = true;
            labelName.BackColor = Color.Transparent;
            labelName.Name = "labelName";
            // 
            // panelTop
            // 
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Controls.Add(buttonInsert);
            panelTop.Controls.Add(buttonDelete);
            panelTop.Name = "panelTop";
            // 
            // panelMiddle
            // 
            resources.ApplyResources(panelMiddle, "panelMiddle");
            panelMiddle.Controls.Add(zoomThumb);
            panelMiddle.Name = "panelMiddle";
            // 
            // ZoomPanControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(panelMiddle);
            this.Controls.Add(panelTop);
            this.Controls.Add(panelBottom);
            this.Name = "ZoomPanControl";
            groupBoxScale.ResumeLayout(false);
            groupBoxScale.PerformLayout();
            ((ISupportInitialize)trackBar).EndInit();
            ((ISupportInitialize)spinButtonZoomPct).EndInit();
            panelBottom.ResumeLayout(false);
            panelBottom.PerformLayout();
            panelTop.ResumeLayout(false);
            panelMiddle.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
