/*
 * Shows and edits the settings of the selected slide layers in a Windows Forms side panel: reset
 * and seek modes, how a layer is presented, which text shapes label or describe it, and five
 * behavior check boxes. The constructor builds the controls, lines the combo boxes up to the right
 * of the widest label and fills the three enum combo boxes. Callers push current values in through
 * UpdateData, which detaches the change handlers while it sets the controls and attaches them
 * again in its finally block. The panel raises no Request events before the first UpdateData call,
 * and afterwards only user edits raise them. Seven of the handlers also refresh the stage's slide
 * view after raising their event.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using EventArgs = System.EventArgs;

namespace ElbeLia.Controls
{
    [ToolboxItem(false)]
    internal sealed class SlideLayerSidePanel : UserControl
    {
        private MetroCheckBox checkBoxPause;
        private MetroCheckBox checkBoxStopOtherSubSlides;
        private MetroCheckBox checkBoxHideAtEnd;
        private MetroCheckBox checkBoxHideObjects;
        private MetroLabel labelVisibility;
        private MetroLabel labelBehavior;
        private SubSlideSidePanelMetroComboBox comboBoxReset;
        private MetroLabel labelReset;
        private MetroLabel labelRevisiting;
        private SubSlideSidePanelMetroComboBox comboBoxSeek;
        private MetroLabel labelSeek;
        private PictureBox picBoxBehavior;
        private SubSlideSidePanelMetroComboBox comboBoxPresentAs;
        private MetroLabel labelPresentAs;
        private MetroLabel labelLabeledBy;
        private MetroLabel labelDescribedBy;
        private MetroCheckBox checkBoxModal;
        private MetroComboBox comboboxLabeledBy;
        private MetroComboBox comboboxDescribedBy;

        /// <summary>
        /// One shared wrapper around a new TextBox shape that has an empty Guid; it is appended
        /// last to both shape lists and is selected whenever no shape matches.
        /// </summary>
        private static readonly ShapeSelectItemWrapper WrappedNoneDummyShape = new ShapeSelectItemWrapper(new Zaldaren.Design.Shapes.TextBox() { Guid = Guid.Empty});

        /// <summary>
        /// Each Request event carries the value the user just picked; the panel never stores it, so
        /// the subscriber must apply it and later pass it back through UpdateData.
        /// </summary>
        public event EventHandler<EventArgs<ResetMode>> RequestResetModeChange;
        public event EventHandler<EventArgs<SeekMode>> RequestSeekModeChange;
        public event EventHandler<EventArgs<SlideLayerPresentAs>> RequestPresentAsChange;
        public event EventHandler<EventArgs<IShape>> RequestLabeledByChange;
        public event EventHandler<EventArgs<IShape>> RequestDescribedByChange;
        public event EventHandler<EventArgs<bool>> RequestHideAtTimeEndChange;
        public event EventHandler<EventArgs<bool>> RequestModalChange;
        public event EventHandler<EventArgs<bool>> RequestPauseMainTimelineChange;
        public event EventHandler<EventArgs<bool>> RequestStopOtherSubSlidesChange;
        public event EventHandler<EventArgs<bool>> RequestHideAllDuringExtendedTimeChange;
        
        public SlideLayerSidePanel()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because it reads label edges and the panel width
            // that the resources have just applied.
            AlignControls();
            LoadSlideResetData();
            LoadSlideSeekData();
            LoadSlidePresentAsData();
        }

        private void AlignControls()
        {
            picBoxBehavior.Image = Zaldaren.Resources.Properties.Resources.Accessibility14x14;
            // Keeps the icon's Y and puts it directly after the behavior header, so its X follows
            // the header's localized text width.
            picBoxBehavior.Location = new System.Drawing.Point(labelBehavior.Right, picBoxBehavior.Location.Y);

            // Takes the largest right edge of the five labels, so every combo box clears the
            // longest label whatever its language; e.g. right edges 80, 95 and 120 give 120, and
            // the combo boxes start at 125.
            var width = new[]
            {
                labelSeek, labelPresentAs, labelLabeledBy,labelDescribedBy,labelReset
            }.Max(label => label.Right);

            comboBoxSeek.Location = new System.Drawing.Point(width + 5, comboBoxSeek.Location.Y);
            comboBoxPresentAs.Location = new System.Drawing.Point(width + 5, comboBoxPresentAs.Location.Y);
            comboboxLabeledBy.Location = new System.Drawing.Point(width + 5, comboboxLabeledBy.Location.Y);
            comboboxDescribedBy.Location = new System.Drawing.Point(width + 5, comboboxDescribedBy.Location.Y);
            comboBoxReset.Location = new System.Drawing.Point(width + 5, comboBoxReset.Location.Y);

            // these are the edges where the combo boxes need to start and end:
            int cw = Width - (width + 25 + 5);

            // The width is Width minus (width + 30); e.g. a panel 300 wide with width 120 gives
            // 150, so each box spans 125 to 275 and leaves a 25 pixel right margin.
            comboBoxSeek.Width = cw;
            comboBoxPresentAs.Width = cw;
            comboboxLabeledBy.Width = cw;
            comboboxDescribedBy.Width = cw;
            comboBoxReset.Width = cw;
        }
        
        /// <summary>
        /// A null nullable argument shows as an indeterminate check box or an empty combo value.
        /// Shape pickers are filled only when exactly one sub slide is selected.
        /// </summary>
        internal void UpdateData(ResetMode? resetMode, SeekMode? seekMode, bool? hideAtTimeEnd, bool? modal, bool? pauseMainTimeline, bool? stopOtherSubSlides, bool? hideAllDuringExtendedTime, SlideLayerPresentAs? slideLayerPresentAs, IShape labeledBy, IShape describedBy, System.Collections.Generic.IEnumerable<IShape> textBoxShapes, int numberOfSelectedSubSlides, SlideLayerType? slideLayerType)
        {
            // Null maps to Indeterminate, true to Checked and false to Unchecked.
            CheckState GetCheckState(bool? l)
            {
                if (l == null) return CheckState.Indeterminate;
                return (l.Value) ? CheckState.Checked : CheckState.Unchecked;
            }

            // Handlers come off first so that setting values here raises no Request events; the
            // finally block attaches them again even if a setter throws.
            SuspendEvents();

            try
            {
                comboBoxReset.Value = resetMode;
                comboBoxSeek.Value = seekMode;

                // Seek is editable only for Layer; a null or Dialog presentation disables it.
                comboBoxSeek.Enabled = slideLayerPresentAs == SlideLayerPresentAs.Layer;
                comboBoxPresentAs.Value = slideLayerPresentAs;
                comboBoxPresentAs.Enabled = true;
                // Both lists are rebuilt on every call, so entries from an earlier selection never
                // remain.
                comboboxLabeledBy.Items.Clear();
                comboboxDescribedBy.Items.Clear();
                
                // Each shape gets its own wrapper and the none wrapper always goes last, so
                // items.Last() is that entry; a null shape list leaves only the none entry.
                var items = textBoxShapes != null ? textBoxShapes.Select(shape => new ShapeSelectItemWrapper(shape)).Append(WrappedNoneDummyShape).ToArray() : [WrappedNoneDummyShape];
                
                if (numberOfSelectedSubSlides == 1)
                {
                    // The first wrapper wins if it holds the same shape or if its placeholder, or
                    // that placeholder's placeholder, has labeledBy's Guid; a null labeledBy skips
                    // the search.
                    var labeledByItem = labeledBy == null ? null : items.FirstOrDefault(wrapper => wrapper.Shape == labeledBy || (wrapper.Shape?.Placeholder?.Guid == labeledBy?.Guid || wrapper.Shape?.Placeholder?.Placeholder?.Guid == labeledBy?.Guid));
                    comboboxLabeledBy.Items.AddRange(items);
                    // With no match the none entry at the end is selected.
                    comboboxLabeledBy.SelectedItem = labeledByItem ?? items.Last();
                    // Labeling shapes can be picked only when the layer is presented as a dialog.
                    comboboxLabeledBy.Enabled = slideLayerPresentAs == SlideLayerPresentAs.Dialog;

                    var describedByItem = describedBy == null ? null : items.FirstOrDefault(wrapper => wrapper.Shape == describedBy || (wrapper.Shape?.Placeholder?.Guid == describedBy?.Guid || wrapper.Shape?.Placeholder?.Placeholder?.Guid == describedBy?.Guid));
                    comboboxDescribedBy.Items.AddRange(items);
                    comboboxDescribedBy.SelectedItem = describedByItem ?? items.Last();
                    comboboxDescribedBy.Enabled = slideLayerPresentAs == SlideLayerPresentAs.Dialog;
                }
                else
                {
                    // With zero or several sub slides both pickers are disabled, and their lists
                    // stay empty after the Clear calls above.
                    comboboxLabeledBy.Enabled = false;
                    comboboxLabeledBy.SelectedItem = null;

                    comboboxDescribedBy.Enabled = false;
                    comboboxLabeledBy.SelectedItem = null;
                }

                // Modal is editable for any presentation except Dialog, including a null one.
                checkBoxModal.Enabled = slideLayerPresentAs != SlideLayerPresentAs.Dialog;

                checkBoxHideAtEnd.CheckState = GetCheckState(hideAtTimeEnd);
                checkBoxModal.CheckState = GetCheckState(modal);
                checkBoxPause.CheckState = GetCheckState(pauseMainTimeline);
                checkBoxStopOtherSubSlides.CheckState = GetCheckState(stopOtherSubSlides);
                checkBoxHideObjects.CheckState = GetCheckState(hideAllDuringExtendedTime);
            }
            finally
            {
                ResumeEvents();
            }
        }

        /// <summary>
        /// Pairs with SuspendEvents; calling it twice without a removal in between would attach
        /// each handler twice and raise every request twice.
        /// </summary>
        private void ResumeEvents()
        {
            comboBoxReset.SelectedIndexChanged += OnRequestResetModeChange;
            comboBoxSeek.SelectedIndexChanged += OnRequestSeekModeChange;
            comboBoxPresentAs.SelectedIndexChanged += OnRequestPresentAsChange;
            comboboxLabeledBy.SelectedIndexChanged += OnRequestLabeledByChange;
            comboboxDescribedBy.SelectedIndexChanged += OnRequestDescribedByChange;

            checkBoxHideAtEnd.CheckedChanged += OnRequestHideAtTimeEndChange;
            checkBoxModal.CheckedChanged += OnRequestModalChange;
            checkBoxPause.CheckedChanged += OnRequestPauseMainTimelineChange;
            checkBoxStopOtherSubSlides.CheckedChanged += OnRequestStopOtherSubSlidesChange;
            checkBoxHideObjects.CheckedChanged += OnRequestHideAllDuringExtendedTimeChange;
        }

        /// <summary>
        /// Removing a handler that is not attached does nothing, so the first UpdateData call can
        /// run this before any handler was added.
        /// </summary>
        private void SuspendEvents()
        {
            comboBoxReset.SelectedIndexChanged -= OnRequestResetModeChange;
            comboBoxSeek.SelectedIndexChanged -= OnRequestSeekModeChange;
            comboBoxPresentAs.SelectedIndexChanged -= OnRequestPresentAsChange;
            comboboxLabeledBy.SelectedIndexChanged -= OnRequestLabeledByChange;
            comboboxDescribedBy.SelectedIndexChanged -= OnRequestDescribedByChange;

            checkBoxHideAtEnd.CheckedChanged -= OnRequestHideAtTimeEndChange;
            checkBoxModal.CheckedChanged -= OnRequestModalChange;
            checkBoxPause.CheckedChanged -= OnRequestPauseMainTimelineChange;
            checkBoxStopOtherSubSlides.CheckedChanged -= OnRequestStopOtherSubSlidesChange;
            checkBoxHideObjects.CheckedChanged -= OnRequestHideAllDuringExtendedTimeChange;
        }

        /// <summary>
        /// Creates the controls, applies their localized text, positions and sizes from the
        /// resource file, and wires the icon click; AlignControls then adjusts the combo boxes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SlideLayerSidePanel));
            picBoxBehavior = new PictureBox();
            comboboxDescribedBy = new MetroComboBox();
            comboboxLabeledBy = new MetroComboBox();
            labelDescribedBy = new MetroLabel();
            labelLabeledBy = new MetroLabel();
            labelPresentAs = new MetroLabel();
            labelSeek = new MetroLabel();
            labelRevisiting = new MetroLabel();
            labelReset = new MetroLabel();
            labelBehavior = new MetroLabel();
            labelVisibility = new MetroLabel();
            checkBoxHideObjects = new MetroCheckBox();
            checkBoxHideAtEnd = new MetroCheckBox();
            checkBoxStopOtherSubSlides = new MetroCheckBox();
            checkBoxPause = new MetroCheckBox();
            checkBoxModal = new MetroCheckBox();
            comboBoxPresentAs = new SubSlideSidePanelMetroComboBox();
            comboBoxSeek = new SubSlideSidePanelMetroComboBox();
            comboBoxReset = new SubSlideSidePanelMetroComboBox();
            ((ISupportInitialize)picBoxBehavior).BeginInit();
            SuspendLayout();
            // 
            // picBoxBehavior
            // 
            picBoxBehavior.Cursor = Cursors.Hand;
            resources.ApplyResources(picBoxBehavior, "picBoxBehavior");
            picBoxBehavior.Name = "picBoxBehavior";
            picBoxBehavior.TabStop = false;
            picBoxBehavior.Click += picBoxBehavior_Click;
            // 
            // comboboxDescribedBy
            // 
            resources.ApplyResources(comboboxDescribedBy, "comboboxDescribedBy");
            comboboxDescribedBy.DropDownStyle = ComboBoxStyle.DropDownList;
            comboboxDescribedBy.FormattingEnabled = true;
            comboboxDescribedBy.Name = "comboboxDescribedBy";
            comboboxDescribedBy.ShowMnemonic = false;
            // 
            // comboboxLabeledBy
            // 
            resources.ApplyResources(comboboxLabeledBy, "comboboxLabeledBy");
            comboboxLabeledBy.DropDownStyle = ComboBoxStyle.DropDownList;
            comboboxLabeledBy.FormattingEnabled = true;
            comboboxLabeledBy.Name = "comboboxLabeledBy";
            comboboxLabeledBy.ShowMnemonic = false;
            // 
            // labelDescribedBy
            // 
            resources.ApplyResources(labelDescribedBy, "labelDescribedBy");
            labelDescribedBy.Name = "labelDescribedBy";
            // 
            // labelLabeledBy
            // 
            resources.ApplyResources(labelLabeledBy, "labelLabeledBy");
            labelLabeledBy.Name = "labelLabeledBy";
            // 
            // labelPresentAs
            // 
            resources.ApplyResources(labelPresentAs, "labelPresentAs");
            labelPresentAs.Name = "labelPresentAs";
            // 
            // labelSeek
            // 
            resources.ApplyResources(labelSeek, "labelSeek");
            labelSeek.Name = "labelSeek";
            // 
            // labelRevisiting
            // 
            resources.ApplyResources(labelRevisiting, "labelRevisiting");
            labelRevisiting.LabelType = MetroLabelType.Header;
            labelRevisiting.Name = "labelRevisiting";
            // 
            // labelReset
            // 
            resources.ApplyResources(labelReset, "labelReset");
            labelReset.Name = "labelReset";
            // 
            // labelBehavior
            // 
            resources.ApplyResources(labelBehavior, "labelBehavior");
            labelBehavior.LabelType = MetroLabelType.Header;
            labelBehavior.Name = "labelBehavior";
            // 
            // labelVisibility
            // 
            resources.ApplyResources(labelVisibility, "labelVisibility");
            labelVisibility.LabelType = MetroLabelType.Header;
            labelVisibility.Name = "labelVisibility";
            // 
            // checkBoxHideObjects
            // 
            resources.ApplyResources(checkBoxHideObjects, "checkBoxHideObjects");
            checkBoxHideObjects.Name = "checkBoxHideObjects";
            checkBoxHideObjects.WordWrap = false;
            // 
            // checkBoxHideAtEnd
            // 
            resources.ApplyResources(checkBoxHideAtEnd, "checkBoxHideAtEnd");
            checkBoxHideAtEnd.Name = "checkBoxHideAtEnd";
            checkBoxHideAtEnd.WordWrap = false;
            // 
            // checkBoxStopOtherSubSlides
            // 
            resources.ApplyResources(checkBoxStopOtherSubSlides, "checkBoxStopOtherSubSlides");
            checkBoxStopOtherSubSlides.Name = "checkBoxStopOtherSubSlides";
            checkBoxStopOtherSubSlides.WordWrap = false;
            // 
            // checkBoxPause
            // 
            resources.ApplyResources(checkBoxPause, "checkBoxPause");
            checkBoxPause.Name = "checkBoxPause";
            checkBoxPause.WordWrap = false;
            // 
            // checkBoxModal
            // 
            resources.ApplyResources(checkBoxModal, "checkBoxModal");
            checkBoxModal.Name = "checkBoxModal";
            checkBoxModal.WordWrap = false;
            // 
            // comboBoxPresentAs
            // 
            resources.ApplyResources(comboBoxPresentAs, "comboBoxPresentAs");
            comboBoxPresentAs.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPresentAs.FormattingEnabled = true;
            comboBoxPresentAs.Name = "comboBoxPresentAs";
            comboBoxPresentAs.ShowMnemonic = false;
            comboBoxPresentAs.Value = null;
            // 
            // comboBoxSeek
            // 
            resources.ApplyResources(comboBoxSeek, "comboBoxSeek");
            comboBoxSeek.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSeek.FormattingEnabled = true;
            comboBoxSeek.Name = "comboBoxSeek";
            comboBoxSeek.ShowMnemonic = false;
            comboBoxSeek.Value = null;
            // 
            // comboBoxReset
            // 
            resources.ApplyResources(comboBoxReset, "comboBoxReset");
            comboBoxReset.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxReset.FormattingEnabled = true;
            comboBoxReset.Name = "comboBoxReset";
            comboBoxReset.ShowMnemonic = false;
            comboBoxReset.Value = null;
            // 
            // SlideLayerSidePanel
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(comboboxDescribedBy);
            Controls.Add(comboboxLabeledBy);
            Controls.Add(labelDescribedBy);
            Controls.Add(labelLabeledBy);
            Controls.Add(comboBoxPresentAs);
            Controls.Add(labelPresentAs);
            Controls.Add(picBoxBehavior);
            Controls.Add(comboBoxSeek);
            Controls.Add(labelSeek);
            Controls.Add(labelRevisiting);
            Controls.Add(comboBoxReset);
            Controls.Add(labelReset);
            Controls.Add(labelBehavior);
            Controls.Add(labelVisibility);
            Controls.Add(checkBoxHideObjects);
            Controls.Add(checkBoxHideAtEnd);
            Controls.Add(checkBoxStopOtherSubSlides);
            Controls.Add(checkBoxPause);
            Controls.Add(checkBoxModal);
            Name = "SlideLayerSidePanel";
            ((ISupportInitialize)picBoxBehavior).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Filled once at construction; UpdateData then only sets Value.
        /// </summary>
        private void LoadSlideResetData()
        {
            comboBoxReset.LoadEnum(typeof (ResetMode));
        }

        private void LoadSlideSeekData()
        {
            comboBoxSeek.LoadEnum(typeof(SeekMode));
        }

        private void LoadSlidePresentAsData()
        {
            comboBoxPresentAs.LoadEnum(typeof(SlideLayerPresentAs));
        }

        private void OnRequestResetModeChange(object sender, System.EventArgs eventArgs)
        {
            // The selected enum is cast to ResetMode and sent, and then the slide view is redrawn.
            RequestResetModeChange?.Invoke(this, EventArgs.Create((ResetMode) comboBoxReset.SelectedEnum));
            ProgramState.Stage.SlideView.Refresh();
        }

        private void OnRequestSeekModeChange(object sender, System.EventArgs eventArgs)
        {
            RequestSeekModeChange?.Invoke(this, EventArgs.Create((SeekMode) comboBoxSeek.SelectedEnum));
            ProgramState.Stage.SlideView.Refresh();
        }

        private void OnRequestPresentAsChange(object sender, System.EventArgs eventArgs)
        {
            var option = (SlideLayerPresentAs) comboBoxPresentAs.SelectedEnum;
            // Dialog needs the unified-player feature check; when it fails, the box goes back to
            // Layer and the early return raises no request for Dialog.
            if (option == SlideLayerPresentAs.Dialog && !UnifiedPlayerOnlyFeatures.CanUseUnifiedOnlyFeature(ParentForm, ProjectProvider.Current, UnifiedPlayerOnlyFeatures.LayerPresentAsDialog))
            {
                comboBoxPresentAs.SelectedEnum = SlideLayerPresentAs.Layer;
                return;
            }

            RequestPresentAsChange?.Invoke(this,
                EventArgs.Create(option));
            ProgramState.Stage.SlideView.Refresh();
        }

        private void OnRequestLabeledByChange(object sender, System.EventArgs eventArgs)
        {
            // Choosing the none entry sends the dummy TextBox shape, not null.
            RequestLabeledByChange?.Invoke(this,
                EventArgs.Create(((ShapeSelectItemWrapper)comboboxLabeledBy.SelectedItem).Shape));
            ProgramState.Stage.SlideView.Refresh();
        }

        private void OnRequestDescribedByChange(object sender, System.EventArgs eventArgs)
        {
            RequestDescribedByChange?.Invoke(this,
                EventArgs.Create(((ShapeSelectItemWrapper)comboboxDescribedBy.SelectedItem).Shape));
            ProgramState.Stage.SlideView.Refresh();
        }

        private void OnRequestHideAtTimeEndChange(object sender, System.EventArgs eventArgs)
        {
            RequestHideAtTimeEndChange?.Invoke(this, EventArgs.Create(checkBoxHideAtEnd.Checked));
            ProgramState.Stage.SlideView.Refresh();
        }

        private void OnRequestModalChange(object sender, System.EventArgs eventArgs)
        {
            RequestModalChange?.Invoke(this, EventArgs.Create(checkBoxModal.Checked));
            ProgramState.Stage.SlideView.Refresh();
        }

        private void OnRequestPauseMainTimelineChange(object sender, System.EventArgs eventArgs)
        {
            // This handler and the two below raise their event without refreshing the slide view.
            RequestPauseMainTimelineChange?.Invoke(this, EventArgs.Create(checkBoxPause.Checked));
        }

        private void OnRequestStopOtherSubSlidesChange(object sender, System.EventArgs eventArgs)
        {
            RequestStopOtherSubSlidesChange?.Invoke(this, EventArgs.Create(checkBoxStopOtherSubSlides.Checked));
        }

        private void OnRequestHideAllDuringExtendedTimeChange(object sender, System.EventArgs eventArgs)
        {
            RequestHideAllDuringExtendedTimeChange?.Invoke(this, EventArgs.Create(checkBoxHideObjects.Checked));
        }

        private void picBoxBehavior_Click(object sender, System.EventArgs e)
        {
            // Opens the help content for the behavior settings when the icon beside the behavior
            // header is clicked.
            InProductContent.OpenHelpLink(Zaldaren.InProductContentId.UnifiedBehaviorSettings, null);
        }
    }
}
