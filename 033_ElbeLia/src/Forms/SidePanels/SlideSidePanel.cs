/*
 * Edits per-slide player settings for the slide in exSlide or for the slides selected in a
 * storyboard: advance and reset mode, navigation buttons and gestures, the submit button, revisit
 * navigation, player tabs and the seek bar. Setting exSlide reloads every control from slide data
 * through LoadSlideLayoutData. UpdateData then picks which sections to show from the kind of
 * slide: question bank draw, results, quiz or plain, or a blank no-selection state for mixed
 * selections. Each control handler gets its targets from SelectedSlides, registers them with an
 * undo group and writes the change to every slide, adding or removing navigation and submit
 * triggers to match the new flags. The shared loading flag is raised while controls are filled
 * from slide data, so their change events do not write back, and showing or hiding a section
 * raises RequestedHeightChanged.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.UI.Quiz;
using ElbeLia.UI.Quiz.ResultSlide;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using ElbeLia.Storyboard;
using Zaldaren.Windows;

namespace ElbeLia.Forms.SidePanels
{
    /// <summary>
    /// Can be docked or hosted in a FloatingWindow. OnParentChanged sizes that window, and the
    /// docked and floating minimum heights differ: 100 px docked and 330 px floating.
    /// </summary>
    public sealed class SlideSidePanel : FloatableSidePanel
    {
        /// <summary>
        /// Name passed to every BatchOperation that wraps trigger edits for navigation buttons and
        /// gestures; the submit, tab, seek bar and combo handlers open only an undo group.
        /// </summary>
        private const string TriggerBatchOperationName = "PlayerLayoutName";
        
        #region variables
        
        /// <summary>
        /// Minimum height given to a hosting FloatingWindow in OnParentChanged; it is internal so
        /// other classes in the assembly can read it.
        /// </summary>
        internal const int MinimumFloatingWindowHeight = 330;
        /// <summary>
        /// Docked minimum height, reported through MinimumSize together with MinimumWidth.
        /// </summary>
        private const int MinimumDockedWindowHeight = 100;
        private const int MinimumWidth = 270;

        /// <summary>
        /// Wrapper bound to the panel's window handle; it is replaced whenever a new handle is
        /// created and released in Dispose.
        /// </summary>
        private MetroScrollBarWrapper scrollBars;
        /// <summary>
        /// Backing field of exSlide. It is the reference slide in ChangesMade, GetAdvanceMode and
        /// GetResetMode, and the single member SelectedSlides returns outside a storyboard
        /// selection.
        /// </summary>
        private IStorylineSlideBase exslide;

        /// <summary>
        /// Raised when the panel's wanted height may have changed (slide, sections shown); the
        /// slide properties dialog resizes to it.
        /// </summary>
        public event EventHandler RequestedHeightChanged;

        /// <summary>
        /// Sends this panel as sender with empty arguments; called after every section visibility
        /// change and after navigation control resizes.
        /// </summary>
        private void OnRequestedHeightChanged() => RequestedHeightChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// True while controls are being filled from slide data. Every change handler checks it and
        /// returns at once, so programmatic CheckState or SelectedIndex updates are neither written
        /// back to slides nor put on the undo stack.
        /// </summary>
        private bool loading;
        /// <summary>
        /// These three header texts are read from resources in the constructor and stay null in
        /// design mode, where the constructor returns early.
        /// </summary>
        private readonly string propsForMultiSlides;
        private readonly string multiSlideNavControls;
        private readonly string noSelection;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanelSlideProperties;
        private MetroLabel slidegrouplabel;
        private Panel panelQuestionBank;
        private TableLayoutPanel tableLayoutPanelQuestionBank;
        private MetroButton buttonEditQuestionDraw;
        private MetroButton buttonEditQuestionBank;
        private MetroLabel labelInfo;
        private PanelEx panelNavigation;
        private TableLayoutPanel tableCustomPlayer;
        private MetroCheckBox checkBoxMenu;
        private MetroCheckBox checkBoxNotes;
        private MetroCheckBox checkBoxSeekbar;
        private MetroCheckBox checkBoxResources;
        private MetroCheckBox checkBoxGlossary;
        private TableLayoutPanel panelPlayerFeatures;
        private MetroLinkLabel linkLabelReset;
        private MetroLabel labelPlayerFeatures;
        private MetroLabel labelSlideNavigation;
        private Panel panelResultsControl;
        private ResultSlidePickerControl resultsControl;
        private SlideNavigationControlsUserControl slideNavigationControls;
        private Panel panelSlideAdvance;
        private TableLayoutPanel tableLayoutPanelAdvances;
        private MetroLabel labelAdvance;
        private MetroLabel labelReset;
        private MetroComboBox comboBoxPlayerFeatures;
        private MetroComboBox comboBoxReset;
        private MetroComboBox comboBoxAdvance;

        #endregion

        #region properties
        
        /// <summary>
        /// Fixed 42 px header height for this panel, replacing the base value.
        /// </summary>
        public override int HeaderTitleHeight
        {
            get { return 42; }
        }

        /// <summary>
        /// When true, the advance and reset combo boxes write to the slides as soon as their
        /// selection changes. When false, nothing is written until a host calls SaveChanges, with
        /// ChangesMade telling it whether there is anything to save.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoSave { get; set; }

        /// <summary>
        /// Lets a host hide the sub header label that UpdateData fills with the slide name, the
        /// multi-slide text or the no-selection text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SubHeaderTextVisible
        {
            get { return slidegrouplabel.Visible; }
            // The setter shows or hides the label according to the value it is given.
            set { slidegrouplabel.Visible = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedCount { get; set; }

        /// <summary>
        /// Setting a different slide reloads the controls. UpdateData and the height event run on
        /// every set, even with the same slide, so reassigning the current slide still refreshes
        /// which sections are visible.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IStorylineSlideBase exSlide
        {
            get
            {
                return exslide;
            }
            set
            {
                // Reference comparison. A repeated assignment skips the reload here, but for
                // normal, result and quiz slides the SetUIFor methods called from UpdateData
                // reload the controls anyway.
                if (exslide != value)
                {
                    exslide = value;
                    LoadSlideLayoutData();
                }
                
                UpdateData();
                OnRequestedHeightChanged();
            }
        }

        public override Size MinimumSize
        {
            // Always reports 270 by 100, the width and docked height constants, whatever was
            // assigned.
            get { return new Size(MinimumWidth, MinimumDockedWindowHeight); }
            set
            {
                //minimum size is set internally based on container, this property exists so that the designer hosting this will honor/show the default value
            }
        }

        /// <summary>
        /// Setting name this panel gives its base class for storing its floating state.
        /// </summary>
        public override string FloatingStateSetting => @"SlidePropertiesPaneState";

        #endregion

        #region ctor

        /// <summary>
        /// Builds the child controls first, then wires the accessible name. In design mode it stops
        /// there, so no resources, project objects or handlers are touched. At run time it fills
        /// the three combo boxes, each under the loading flag, and attaches every handler.
        /// </summary>
        public SlideSidePanel()
        {
            InitializeComponent();
            AutoScroll = true;

            // Keeps AccessibleName equal to the header text as UpdateData changes it for each
            // selection; InitializeComponent copies the text only once.
            slidegrouplabel.TextChanged += (_, __) => AccessibleName = slidegrouplabel.Text;

            if (IDE.DesignMode)
                return;

            propsForMultiSlides = Resources.PropsForManySlides;
            multiSlideNavControls = Resources.MultiSlideNavigationAndGestures;
            noSelection = Resources.NoSelection;

            // With AutoSave on by default, the advance and reset combos write through immediately
            // unless a host turns it off.
            AutoSave = true;

            
            // Item positions matter: index 0 means player defaults and index 1 means custom,
            // matching GetFeaturesComboIndex and UpdateComboIndexData.
            LoadPlayerFeatures();

            // The advance and reset combos are owner drawn. MeasureItem fixes each item at 24 px,
            // the same height used to compute DropDownHeight, and DrawItem paints the enum
            // description.
            comboBoxAdvance.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAdvance.DrawItem += comboBoxAdvance_DrawItem;
            comboBoxAdvance.SelectedIndexChanged += comboBoxAdvance_SelectedIndexChanged;
            comboBoxAdvance.MeasureItem += comboBoxAdvance_MeasureItem;

            comboBoxReset.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxReset.DrawItem += comboBoxReset_DrawItem;
            comboBoxReset.SelectedIndexChanged += comboBoxReset_SelectedIndexChanged;
            comboBoxReset.MeasureItem += comboBoxReset_MeasureItem;

            LoadSlideAdvanceData();
            LoadSlideResetData();
            LoadSlideLayoutData();
            
            buttonEditQuestionBank.Click += buttonEditQuestionBank_Click;
            buttonEditQuestionDraw.Click += buttonEditQuestionDraw_Click;

            slideNavigationControls.PreviousButtonCheckChanged += checkBoxPrevious_CheckedChanged;
            // Gesture boxes route through GestureNavigationCheckBoxChecked with a per-slide
            // lambda. The lambda sets the gesture flag, then either adds previous navigation using
            // the combined button and gesture state or removes only the gesture trigger, leaving a
            // button trigger in place.
            slideNavigationControls.PreviousGestureCheckChanged += (sender, args) => GestureNavigationCheckBoxChecked(sender as MetroCheckBox, (slide, newValue) =>
            {
                var navigationTriggers = slide.CreateNavigationTriggersInstance();
                slide.HasPreviousGesture = newValue;
                
                if (newValue)
                {
                    // The combined state comes from both check boxes. With the previous button
                    // Unchecked and the gesture Checked, only NavigationState.Gesture is passed.
                    navigationTriggers.AddPreviousNavigation(GetCheckBoxNavigationState(slideNavigationControls.PreviousButtonCheckState,slideNavigationControls.PreviousGestureCheckState), true);
                }
                else
                {
                    navigationTriggers.RemovePreviousGesture();
                }
                return true;
            });
            slideNavigationControls.NextButtonCheckChanged += checkBoxNext_CheckedChanged;
            // Mirrors the previous-gesture lambda for next navigation, removing only the next
            // gesture trigger when unchecked.
            slideNavigationControls.NextGestureCheckChanged += (sender, args) => GestureNavigationCheckBoxChecked(sender as MetroCheckBox, (slide, newValue) =>
            {
                var navigationTriggers = slide.CreateNavigationTriggersInstance();
                slide.HasNextGesture = newValue;
                
                if (newValue)
                {
                    navigationTriggers.AddNextNavigation(GetCheckBoxNavigationState(slideNavigationControls.NextButtonCheckState,slideNavigationControls.NextGestureCheckState), true);
                }
                else
                {
                    navigationTriggers.RemoveNextGesture();
                }
                return true;
            });
            slideNavigationControls.SubmitButtonCheckChanged += checkBoxSubmit_CheckedChanged;
            slideNavigationControls.EnableRevisitNavigationCheckChanged += EnableRevisitNavigationCheckChanged;
            // The navigation block can change size, so the panel relays itself out and asks the
            // host for a new height.
            slideNavigationControls.SizeChanged += SlideNavigationControls_SizeChanged;

            checkBoxMenu.CheckedChanged += checkBoxMenu_CheckedChanged;
            checkBoxResources.CheckedChanged += checkBoxResources_CheckedChanged;
            checkBoxGlossary.CheckedChanged += checkBoxGlossary_CheckedChanged;
            checkBoxNotes.CheckedChanged += checkBoxNotes_CheckedChanged;
            checkBoxSeekbar.CheckedChanged += checkBoxSeekbar_CheckedChanged;

            comboBoxPlayerFeatures.SelectedIndexChanged += comboBoxPlayerFeatures_SelectedIndexChanged;

            // The reset link, shown only for custom or mixed feature settings, returns the
            // selected slides' player layout to defaults.
            linkLabelReset.Click += linkLabelReset_Click;
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Only a FloatingWindow parent gets a minimum size: the current table width by 330 px.
        /// Docked parents are left untouched.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            var floatingWindow = Parent as FloatingWindow;
            if (floatingWindow != null)
            {
                 floatingWindow.MinimumSize = new Size(tableLayoutPanelSlideProperties.Width, MinimumFloatingWindowHeight);
            }
        }

        #endregion

        #region Gestures

        /// <summary>
        /// Sets both gesture check boxes from the selected slides; a selection that disagrees shows
        /// Indeterminate.
        /// </summary>
        private void UpdateGestures()
        {
            var selectedSlides = SelectedSlides();
            
            slideNavigationControls.PreviousGestureCheckState = GetCheckBoxState(selectedSlides, (slide => slide.HasPreviousGesture));
            slideNavigationControls.NextGestureCheckState = GetCheckBoxState(selectedSlides, (slide => slide.HasNextGesture));
        }

        /// <summary>
        /// Maps each slide to Checked or Unchecked through the predicate and reduces the sequence
        /// with GetConsistentValue, given Unchecked and Indeterminate. For example, two slides
        /// whose predicate gives true and false produce Checked and Unchecked before reduction.
        /// </summary>
        private CheckState GetCheckBoxState(IEnumerable<ISlide> slides, Predicate<ISlide> slidePredicate)
        {
            return slides
                .Select((slide) => slidePredicate(slide) ? CheckState.Checked : CheckState.Unchecked)
                .GetConsistentValue(CheckState.Unchecked, CheckState.Indeterminate);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Compares the combo values only with exslide, not with the other selected slides. A null
        /// SelectedEnum, as set for a mixed selection, counts as unchanged. If the advance mode
        /// differs, true is returned without checking the reset mode.
        /// </summary>
        public bool ChangesMade()
        {
            bool changesMade = false;

            if (exslide == null) return changesMade;

            changesMade = comboBoxAdvance.SelectedEnum != null && (exslide.AdvanceMode != (AdvanceMode)comboBoxAdvance.SelectedEnum);
            if (changesMade) return true;

            changesMade = comboBoxReset.SelectedEnum != null && (exslide.ResetMode != (ResetMode)comboBoxReset.SelectedEnum);
            if (changesMade) return true;

            return changesMade;
        }

        /// <summary>
        /// Writes both combo values to every selected slide, each in its own undo group. A combo
        /// with no value is skipped.
        /// </summary>
        public void SaveChanges()
        {
            SaveAdvanceChanges();
            SaveResetChanges();
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// A control's handle can be recreated during its life, so the old wrapper is disposed
        /// before a new one is bound to the current Handle.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            scrollBars?.Dispose();
            scrollBars = new MetroScrollBarWrapper(Handle);
        }

        /// <summary>
        /// The wrapper field is cleared before the wrapper is disposed, so nothing reaches a
        /// disposed wrapper through the field.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (scrollBars != null)
                {
                    var temp = scrollBars;
                    scrollBars = null;
                    temp.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Player Features

        /// <summary>
        /// Refills the player features combo under the loading flag so that clearing and adding
        /// items writes nothing to slides.
        /// </summary>
        private void LoadPlayerFeatures()
        {
            loading = true;
            try
            {
                comboBoxPlayerFeatures.BeginUpdate();
                try
                {
                    comboBoxPlayerFeatures.Items.Clear();
                    comboBoxPlayerFeatures.Items.Add(new EnumItem(Resources.PlayerDefaults, true));
                    comboBoxPlayerFeatures.Items.Add(new EnumItem(Resources.PlayerCustom, true));
                }
                finally
                {
                    comboBoxPlayerFeatures.EndUpdate();
                    // The drop-down is sized as one extra row of 24 px per item, capped at 480.
                    // For two items that gives (2 + 1) * 24 = 72 px, and the cap is reached from
                    // 19 items.
                    comboBoxPlayerFeatures.DropDownHeight = Math.Min(((comboBoxPlayerFeatures.Items.Count + 1) * 24), 480);
                }
            }
            finally
            {
                loading = false;
            }
        }
        #endregion

        #region reset to player defaults

        /// <summary>
        /// Registers every selected slide in one undo group, then resets only their player layout.
        /// ResetSlideNavigationData with true also re-syncs navigation and submit triggers, and the
        /// reload afterwards shows the new values.
        /// </summary>
        private void linkLabelReset_Click(object sender, EventArgs e)
        {
            var selectedSlides = SelectedSlides();
            
            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.ResetSlideTransactionName))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);
                ResetSlideNavigationData(selectedSlides, true);
            }

            LoadSlideLayoutData();
        }

        #endregion

        #region Slide Navigation

        /// <summary>
        /// An Indeterminate state from a mixed selection is ignored, so only an explicit check or
        /// uncheck writes. For each slide the button flag is set, then previous navigation is added
        /// with the combined state or only the button trigger is removed.
        /// </summary>
        private void checkBoxPrevious_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || slideNavigationControls.PreviousButtonCheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            // The using statements dispose in reverse order, so the undo group closes before the
            // batch operation ends.
            using (new BatchOperation(TriggerBatchOperationName, ProjectProvider.Current, false))
            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlideNaviControls))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);

                foreach (var slide in selectedSlides)
                {
                    // Indeterminate was filtered out above, so the value here is true for Checked
                    // and false for Unchecked.
                    bool hasPreviousButton = slideNavigationControls.PreviousButtonCheckState != CheckState.Unchecked;
                    slide.HasPreviousButton = hasPreviousButton;

                    var navigationTriggers = slide.CreateNavigationTriggersInstance();
                    
                    if (hasPreviousButton)
                    {
                        navigationTriggers.AddPreviousNavigation(
                            GetCheckBoxNavigationState(slideNavigationControls.PreviousButtonCheckState,slideNavigationControls.PreviousGestureCheckState),
                            true);
                    }
                    else
                    {
                        navigationTriggers.RemovePreviousButton();
                    }
                }
            }
        }

        /// <summary>
        /// ORs the two flags. Button Checked with gesture Indeterminate gives Button | Gesture,
        /// because anything not Unchecked counts as on; both Unchecked give None.
        /// </summary>
        private static NavigationState GetCheckBoxNavigationState(CheckState buttonCheckboxState, CheckState gestureCheckboxState)
        {
            return (buttonCheckboxState != CheckState.Unchecked ? NavigationState.Button : NavigationState.None) |
                   (gestureCheckboxState != CheckState.Unchecked ? NavigationState.Gesture : NavigationState.None);
        }


        /// <summary>
        /// Works like the previous-button handler for next navigation, then selects the same slides
        /// again in the storyboard.
        /// </summary>
        private void checkBoxNext_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || slideNavigationControls.NextButtonCheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            using (new BatchOperation(TriggerBatchOperationName, ProjectProvider.Current, false))
            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlideNaviControls))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);

                foreach (var slide in selectedSlides)
                {
                    bool hasNextButton = slideNavigationControls.NextButtonCheckState != CheckState.Unchecked;
                    slide.HasNextButton = hasNextButton;

                    var navigationTriggers = slide.CreateNavigationTriggersInstance();
                    if (hasNextButton)
                    {
                        navigationTriggers.AddNextNavigation(
                            GetCheckBoxNavigationState(slideNavigationControls.NextButtonCheckState,slideNavigationControls.NextGestureCheckState),
                            true);
                    }
                    else
                    {
                        navigationTriggers.RemoveNextButton();
                    }
                }
            }

            // Runs after the batch and undo group have closed, and only when the current project
            // view is a storyboard.
            if (BaseCommand.ProjectView is IStoryBoard view)
            {
                view.SelectSlides(selectedSlides);
            }
        }

        /// <summary>
        /// Shared body for both gesture boxes. A sender that is not a CheckBox arrives as null and
        /// is ignored. The per-slide callback receives sender.Checked as the new value, inside one
        /// batch operation and undo group.
        /// </summary>
        private void GestureNavigationCheckBoxChecked(CheckBox sender, Func<ISlide, bool, bool> updateSlideNavigationData)
        {
            if (sender == null || loading || sender.CheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            using (new BatchOperation(TriggerBatchOperationName, ProjectProvider.Current, false))
            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlideNaviControls))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);

                foreach (var slide in selectedSlides)
                {
                    updateSlideNavigationData(slide, sender.Checked);
                }
            }
        }

        /// <summary>
        /// Slides whose submit flag already matches the box are skipped, so a trigger is never
        /// added again to a slide that has one. The others get the flag first and then a matching
        /// add or remove of the submit trigger.
        /// </summary>
        private void checkBoxSubmit_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || slideNavigationControls.SubmitButtonCheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlideNaviControls))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);

                foreach (var slide in selectedSlides)
                {
                    bool hasSubmitButton = slideNavigationControls.SubmitButtonCheckState != CheckState.Unchecked;
                    if (slide.HasSubmitButton == hasSubmitButton)
                    {
                        continue;
                    }

                    slide.HasSubmitButton = hasSubmitButton;
                    if (!hasSubmitButton)
                    {
                        slide.RemoveSubmitTrigger();
                    }
                    else
                    {
                        slide.AddSubmitTrigger();
                    }
                }

            }

            if (BaseCommand.ProjectView is IStoryBoard view)
            {
                view.SelectSlides(selectedSlides);
            }
        }

        /// <summary>
        /// Applies only to slides with an interaction. Checked sets EnableRevisitNavigation to true
        /// on each interaction, and Unchecked sets it to false.
        /// </summary>
        private void EnableRevisitNavigationCheckChanged(object sender, EventArgs e)
        {
            if (loading || slideNavigationControls.EnableRevisitNavigationCheckState == CheckState.Indeterminate)
            {
                return;
            }

            using (ProjectProvider.Current.UndoManager.BeginUndoGrouping(ElbeLia.Shared.Properties.Resources.EnablePlayerNavigation))
            {
                // The filtered slides are materialized with ToList before each interaction is
                // fetched in the loop.
                var selectedInteractionSlides = SelectedSlides()
                    .OfType<IStorylineSlideBase>()
                    .Where(slide => slide.HasInteraction)
                    .ToList()
                    .Select(slide => slide.GetInteraction());

                foreach (var interaction in selectedInteractionSlides)
                {
                    interaction.EnableRevisitNavigation = slideNavigationControls.EnableRevisitNavigationCheckState == CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Keeps the panel layout and the host's height in step with the navigation block's own
        /// size.
        /// </summary>
        private void SlideNavigationControls_SizeChanged(object sender, EventArgs e)
        {
            PerformLayout();
            OnRequestedHeightChanged();
        }

        #endregion

        #region Slide Tabs
        /// <summary>
        /// Each tab box drives one flag in SlideNavigationData. LoadSlideLayoutData reads this one
        /// back under the key "outline", not "menu".
        /// </summary>
        private void checkBoxMenu_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || checkBoxMenu.CheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlidePlayerTabsTransactionName))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);
                foreach (var slide in selectedSlides)
                {
                    slide.SlideNavigationData.MenuTab = checkBoxMenu.Checked;
                }
            }
        }

        /// <summary>
        /// Writes the resources tab flag on every selected slide; it is read back under the key
        /// "resources".
        /// </summary>
        private void checkBoxResources_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || checkBoxResources.CheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlidePlayerTabsTransactionName))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);
                foreach (var slide in selectedSlides)
                {
                    slide.SlideNavigationData.ResourcesTab = checkBoxResources.Checked;
                }
            }
        }

        /// <summary>
        /// Writes the glossary tab flag on every selected slide; it is read back under the key
        /// "glossary".
        /// </summary>
        private void checkBoxGlossary_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || checkBoxGlossary.CheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlidePlayerTabsTransactionName))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);
                foreach (var slide in selectedSlides)
                {
                    slide.SlideNavigationData.GlossaryTab = checkBoxGlossary.Checked;
                }
            }
        }

        /// <summary>
        /// Writes the notes tab flag; LoadSlideLayoutData reads it back under the key "transcript".
        /// </summary>
        private void checkBoxNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || checkBoxNotes.CheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlidePlayerTabsTransactionName))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);
                foreach (var slide in selectedSlides)
                {
                    slide.SlideNavigationData.NotesTab = checkBoxNotes.Checked;
                }
            }

        }

        #endregion

        #region Slide Seekbar

        /// <summary>
        /// One box drives three flags on every selected slide: seek bar, replay button and
        /// play/pause button. Only the "seekbar" key is read back when the controls are loaded.
        /// </summary>
        private void checkBoxSeekbar_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || checkBoxSeekbar.CheckState == CheckState.Indeterminate) return;

            var selectedSlides = SelectedSlides();

            using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlidePlayerControlsTransactionName))
            {
                AddSlidesToUndoGroup(undoGroup, selectedSlides);
                foreach (var slide in selectedSlides)
                {
                    slide.SlideNavigationData.SeekBar = checkBoxSeekbar.Checked;
                    slide.SlideNavigationData.ReplayButton = checkBoxSeekbar.Checked;
                    slide.SlideNavigationData.PlayPauseButton = checkBoxSeekbar.Checked;
                }
            }
        }

        #endregion

        #region Question Bank

        /// <summary>
        /// Opens the draw dialog only for a question bank slide. After the dialog reports success,
        /// a bank scene in the result takes precedence over a question slide, and a result with
        /// neither does nothing.
        /// </summary>
        private void buttonEditQuestionDraw_Click(object sender, EventArgs e)
        {
            if (exslide is IQuestionBankSlide && QuestionBankSlideDialog.ShowForEdit(exslide as IQuestionBankSlide,
                    out var result))
            {
                if (result.EditBankScene != null)
                {
                    ProgramState.MainForm.ShowQuestionBanksPage(result.EditBankScene);
                }
                else
                {
                    if (result.EditQuestionSlide != null)
                        ProgramState.MainForm.ShowSlidePage(result.EditQuestionSlide as ISlidePage);
                }
            }
        }

        /// <summary>
        /// The property pattern skips a question bank slide that returns no scene.
        /// </summary>
        private void buttonEditQuestionBank_Click(object sender, EventArgs e)
        {
            if (exslide is IQuestionBankSlide)
            {
                if ((exslide as IQuestionBankSlide).GetQuestionBankScene() is { } bank)
                {
                    ProgramState.MainForm.ShowQuestionBanksPage(bank);
                }
            }
        }

        #endregion

        #region Common

        /// <summary>
        /// UpdateData shows the no-selection state when this returns true. It returns true if there
        /// is more than one slide and any of them is a question bank slide, or if any non-null
        /// slide is not an IStorylineZoomPanSlideBase. Null entries are skipped, and a null or
        /// empty list gives false; for example, two zoom-pan slides give false.
        /// </summary>
        private bool MixOfSlides(IReadOnlyList<ISlide> selectedslides)
        {
            if (selectedslides == null || (selectedslides != null && selectedslides.Count == 0))
                return false;

            foreach(var s in selectedslides)
            {
                if (s is not null)
                {
                    if ((selectedslides.Count > 1) && (s is IQuestionBankSlide)) return true;
                    if ((s is not IStorylineZoomPanSlideBase)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Chooses the visible sections and the header text from the current selection, trying the
        /// single-slide path first and then the multi-slide path.
        /// </summary>
        private void UpdateData()
        {
            try
            {
                // Layout stays suspended while sections change. The finally block resumes it on
                // every early return as well.
                SuspendLayout();
                var enabled = exslide != null;

                if (enabled)
                {
                    // Re-enables the host chain up to three levels above the panel. This expects
                    // the panel to be parented whenever exslide is set.
                    if (Parent.Parent != null && Parent.Parent.Parent != null)
                    {
                        Parent.Parent.Parent.Enabled = true;
                    }

                    Parent.Enabled = true;
                }
                Enabled = enabled;

                var selectedslides = SelectedSlides();
                var selectedcount = selectedslides?.Count ?? 0;

                // Single-slide path: taken when exactly one slide is selected, or when nothing is
                // selected but exslide is set. For the question bank check, exslide is tried first
                // and then the first selected slide.
                if (selectedcount == 1 || (exslide != null && selectedcount == 0))
                {
                    IQuestionBankSlide qb = exslide as IQuestionBankSlide;
                    if (qb == null  && selectedcount > 0)
                        qb = selectedslides[0] as IQuestionBankSlide;
                    if (qb != null)
                    {
                        SetUIForQuestionBank(qb);
                        return;
                    }
                    else
                    {
                        // The first selected slide wins over exslide. If it is not a storyline
                        // slide, control falls through to the multi-slide path below.
                        var xslide = (selectedslides != null && selectedslides.Count > 0) ? selectedslides[0] as IStorylineSlideBase : exslide;

                        if (xslide != null)
                        {
                            var inter = xslide.GetInteraction();
                            if (inter == null)
                            {
                                SetUIForNormalSlide(xslide);
                                return;
                            }

                            // A results interaction is checked before the general case, so any
                            // other interaction means a quiz slide.
                            if (inter is IResultsInteraction)
                            {
                                SetUIForResultSlide(xslide);
                                return;
                            }

                            SetUIForQuizSlide(xslide);
                            return;
                        }
                    }
                }

                // Also reached from the single-slide path when no storyline slide was found there.
                if (MixOfSlides(selectedslides))
                {
                    SetUIForNoSelection();
                    // Clears the header after SetUIForNoSelection has set it, so a mixed selection
                    // shows an empty header.
                    slidegrouplabel.Text = "";
                    return;
                }
                else
                {
                    var xslide = (selectedslides != null && selectedslides.Count > 0) ? selectedslides[0] as IStorylineSlideBase : exslide;

                    if (xslide != null)
                    {
                        var inter = xslide.GetInteraction();

                        if (inter == null)
                        {
                            // The SetUIFor call sets per-slide header texts first, so the
                            // multi-slide texts must be assigned after it to take effect.
                            SetUIForNormalSlide(xslide);
                            slidegrouplabel.Text = propsForMultiSlides;
                            labelSlideNavigation.Text = multiSlideNavControls;
                            return;
                        }

                        if (inter is IResultsInteraction)
                        {
                            SetUIForResultSlide(xslide);
                            slidegrouplabel.Text = propsForMultiSlides;
                            labelSlideNavigation.Text = multiSlideNavControls;
                            return;
                        }
                        SetUIForQuizSlide(xslide);
                        slidegrouplabel.Text = propsForMultiSlides;
                        labelSlideNavigation.Text = multiSlideNavControls;
                        return;
                    }

                    // Reached when the first selected slide is not a storyline slide and exslide
                    // is null.
                    SetUIForNoSelection();
                    return;

                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Hides all four sections, leaving only the header.
        /// </summary>
        private void SetUIForNoSelection()
        {
            slidegrouplabel.Text = noSelection;

            panelSlideAdvance.Visible = false;
            panelQuestionBank.Visible = false;
            panelResultsControl.Visible = false;
            panelNavigation.Visible = false;

            OnRequestedHeightChanged();
        }

        /// <summary>
        /// Shows the results picker unless the slide's scene is a question bank scene. The reload
        /// runs after visibility is set, so the resultsControl.Visible check at the end of
        /// LoadSlideLayoutData sees the new state.
        /// </summary>
        private void SetUIForQuizSlide(IStorylineSlideBase xslide)
        {
            slidegrouplabel.Text = string.Format(Resources.PropertiesForX, xslide.DisplayName);
            labelSlideNavigation.Text = Resources.SlideNavigationAndGestures;

            panelSlideAdvance.Visible = true;
            panelQuestionBank.Visible = false;
            panelResultsControl.Visible = xslide.Scene is not IQuestionBankScene;
            panelNavigation.Visible = true;

            LoadSlideLayoutData();

            OnRequestedHeightChanged();
        }

       

        /// <summary>
        /// Result slides use the normal layout, so the results picker stays hidden.
        /// </summary>
        private void SetUIForResultSlide(IStorylineSlideBase xslide)
        {
            SetUIForNormalSlide(xslide);
        }

        private void SetUIForNormalSlide(IStorylineSlideBase xslide)
        {
            slidegrouplabel.Text = string.Format(Resources.PropertiesForX, xslide.DisplayName);
            labelSlideNavigation.Text = Resources.SlideNavigationAndGestures;

            panelSlideAdvance.Visible = true;
            panelQuestionBank.Visible = false;
            panelResultsControl.Visible = false;
            panelNavigation.Visible = true;

            LoadSlideLayoutData();

            OnRequestedHeightChanged();
        }

        /// <summary>
        /// Shows only the header, info text and question bank buttons. Navigation and advance are
        /// hidden, and the controls are not reloaded.
        /// </summary>
        private void SetUIForQuestionBank(IQuestionBankSlide qbSlide)
        {
            slidegrouplabel.Text = string.Format(Resources.SlideDrawForX, qbSlide.GetQuestionBankName());

            panelSlideAdvance.Visible = false;
            panelQuestionBank.Visible = true;
            labelInfo.Text = qbSlide.GetQuestionBankInfo();
            panelResultsControl.Visible = false;
            panelNavigation.Visible = false;

            OnRequestedHeightChanged();
        }

        /// <summary>
        /// Uses the first slide's state as reference and returns Indeterminate if any slide
        /// differs. For example, true, true, false gives Indeterminate; a null or empty list gives
        /// Unchecked.
        /// </summary>
        private CheckState GetCheckboxState(IReadOnlyList<ISlide> selectedslides,string controlname)
        {
            if (selectedslides != null && selectedslides.Count > 0)
            {
                var statechecked = selectedslides[0].GetPlayerControlCheckedState(controlname);
                bool consistent = selectedslides.All(slide => statechecked == slide.GetPlayerControlCheckedState(controlname));
                if (!consistent) return CheckState.Indeterminate;
                return statechecked ? CheckState.Checked : CheckState.Unchecked;
            }

            return CheckState.Unchecked;
        }

        /// <summary>
        /// Returns 0 for defaults and 1 for custom. A mixed selection gives -1, which clears the
        /// combo selection; for example, one slide on defaults and one custom gives -1. A null or
        /// empty list gives 0.
        /// </summary>
        private int GetFeaturesComboIndex(IReadOnlyList<ISlide> selectedslides)
        {
            if (selectedslides != null && selectedslides.Count > 0)
            {
                var defaultfeatures = selectedslides[0].GetPlayerControlCheckedState("features");
                bool consistent = selectedslides.All(slide => defaultfeatures == slide.GetPlayerControlCheckedState("features"));
                if (!consistent) return -1;
                return defaultfeatures ? 0 : 1;
            }

            return 0;
        }

        /// <summary>
        /// In the scene deck preview or the storyboard slide view, or when the project view is not
        /// a storyboard, the result is a one-item list holding exslide, which may be null.
        /// Otherwise it is the storyboard's own selection.
        /// </summary>
        private IReadOnlyList<ISlide> SelectedSlides()
        {
            var selectedslides = new List<ISlide>();

            if (BaseCommand.MainForm.View == MainFormView.Preview_SceneDecks)
            {
                selectedslides.Add(exslide);
                return selectedslides;
            }

            if (BaseCommand.MainForm.View == MainFormView.Storyboard_Slides)
            {
                selectedslides = new List<ISlide>() {exslide};
                return selectedslides;
            }

            if (BaseCommand.ProjectView is IStoryBoard view)
            {
                return view.SelectedSlides();
            }

            selectedslides = new List<ISlide>() {exslide};
            return selectedslides;
        }

        #endregion

        #region Slides Layout
        /// <summary>
        /// Returns at once without exslide. Otherwise it fills every control from the selection
        /// under the loading flag, which the finally block clears even if a step throws.
        /// </summary>
        private void LoadSlideLayoutData()
        {
            if (exslide == null) return;
            loading = true;
            try
            {
                var selectedslides = SelectedSlides();

                //navigation
                slideNavigationControls.PreviousButtonCheckState = GetCheckboxState(selectedslides, "previous");
                slideNavigationControls.NextButtonCheckState = GetCheckboxState(selectedslides, "next");
                slideNavigationControls.SubmitButtonCheckState = GetCheckboxState(selectedslides, "submit");
                UpdateGestures();

                // The revisit option is offered only when every storyline slide in the selection
                // has an interaction. Other slide types are ignored, and a selection with no
                // storyline slides counts as supported.
                slideNavigationControls.SupportsRevisitQuestionNavigationOption =
                    selectedslides.OfType<IStorylineSlideBase>().All(slide => slide.HasInteraction);
                slideNavigationControls.EnableRevisitNavigationCheckState = GetCheckBoxState(selectedslides, slide => (slide as IStorylineSlideBase)?.GetInteraction()?.EnableRevisitNavigation ?? false);

                //features
                var oldfeatureindex = comboBoxPlayerFeatures.SelectedIndex;
                // A changed index raises SelectedIndexChanged, which reaches UpdateComboIndexData;
                // with loading set, it only updates visibility there.
                comboBoxPlayerFeatures.SelectedIndex = GetFeaturesComboIndex(selectedslides);

                // because UpdateComboIndexData Executes SaveData only if the App is not loading we need to execute it manually here if the index has not changed but player layout settings where loaded.
                if (oldfeatureindex == comboBoxPlayerFeatures.SelectedIndex) UpdateComboIndexData();
                // The reset link follows the index just set, whether or not the combo raised its
                // event.
                UpdateResetState();

                //tabs
                checkBoxMenu.CheckState = GetCheckboxState(selectedslides, "outline");
                checkBoxResources.CheckState = GetCheckboxState(selectedslides, "resources");
                checkBoxGlossary.CheckState = GetCheckboxState(selectedslides, "glossary");
                checkBoxNotes.CheckState = GetCheckboxState(selectedslides, "transcript");

                //controls
                checkBoxSeekbar.CheckState = GetCheckboxState(selectedslides, "seekbar");

                //advance and reset
                comboBoxAdvance.SelectedEnum = GetAdvanceMode(selectedslides);
                comboBoxReset.SelectedEnum = GetResetMode(selectedslides);

                // The picker refreshes only while visible, which needs the results panel to be
                // shown as well.
                if (resultsControl.Visible)
                {
                    resultsControl.UpdateUI();
                }
            }
            finally
            {
                loading = false;
            }

        }

        /// <summary>
        /// The reference is exslide's reset mode, and every selected slide, cast to
        /// IStorylineSlideBase, must match it. For example, exslide Yes with the selection Yes and
        /// No gives null. A question bank exslide also gives null.
        /// </summary>
        private ResetMode? GetResetMode(IReadOnlyList<ISlide> selectedSlides)
        {
            if (selectedSlides == null && exslide == null) { return null; }
            if (selectedSlides.Count == 0 && exslide == null) { return null; }

            if (exslide is IQuestionBankSlide) { return null; }

            var selectedResetMode = exslide.ResetMode;

            bool consistent = selectedSlides.All(slide => selectedResetMode == (slide as IStorylineSlideBase).ResetMode);

            if (!consistent)
            {
                return null;
            }

            return selectedResetMode;
        }

        /// <summary>
        /// Same rule for advance mode: exslide's mode is returned only if every selected slide has
        /// the same mode, otherwise null.
        /// </summary>
        private AdvanceMode? GetAdvanceMode(IReadOnlyList<ISlide> selectedSlides)
        {
            if (selectedSlides == null && exslide == null) { return null; }
            if (selectedSlides.Count == 0 && exslide == null) { return null; }

            if (exslide is IQuestionBankSlide) { return null; }

            var selectedAdvanceMode = exslide.AdvanceMode;

            bool consistent = selectedSlides.All(slide => selectedAdvanceMode == (slide as IStorylineSlideBase).AdvanceMode);

            if (!consistent)
            {
                return null;
            }

            return selectedAdvanceMode;
        }

        /// <summary>
        /// Visible for custom (1) and for a mixed selection (-1); hidden only for player defaults
        /// (0).
        /// </summary>
        private void UpdateResetState()
        {
            linkLabelReset.Visible = (comboBoxPlayerFeatures.SelectedIndex != 0);
        }
        #endregion

        #region Loading Data

        /// <summary>
        /// LoadEnum fills the items from AdvanceMode under the loading flag, and the drop-down
        /// height follows the same 24 px per row plus one rule, capped at 480.
        /// </summary>
        private void LoadSlideAdvanceData()
        {
            loading = true;
            try
            {
                comboBoxAdvance.BeginUpdate();
                try
                {
                    comboBoxAdvance.Items.Clear();
                    comboBoxAdvance.LoadEnum(typeof(AdvanceMode));
                }
                finally
                {
                    comboBoxAdvance.EndUpdate();
                    comboBoxAdvance.DropDownHeight = Math.Min(((comboBoxAdvance.Items.Count + 1) * 24), 480);
                }
            }
            finally
            {
                loading = false;
            }

        }

        #endregion

        #region Slide Advance

        /// <summary>
        /// An index of -1 occurs when no item is selected. Each item is painted with its enum
        /// description.
        /// </summary>
        private void comboBoxAdvance_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1 || e.Index >= comboBoxAdvance.Items.Count) return;
            var advance = (AdvanceMode)comboBoxAdvance.Items[e.Index];
            Painter.DrawComboBoxItem(e.Graphics, advance.GetDescription(), comboBoxAdvance.Font, e.Bounds, null, e.State, Rectangle.Empty, new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height));
        }

        /// <summary>
        /// Writes only when the change comes from the user (not loading) and AutoSave is on;
        /// otherwise SaveChanges does the writing later.
        /// </summary>
        private void comboBoxAdvance_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading || !AutoSave) return;
            SaveAdvanceChanges();
        }

        

        /// <summary>
        /// Applies the chosen mode to every selected slide, each cast to IStorylineSlideBase,
        /// inside one undo group. A null SelectedEnum means a mixed or empty choice and writes
        /// nothing.
        /// </summary>
        private void SaveAdvanceChanges()
        {
            if (comboBoxAdvance.SelectedEnum == null)
                return;
            AdvanceMode advance = (AdvanceMode)comboBoxAdvance.SelectedEnum;
            var selectedslides = SelectedSlides();
            if (selectedslides != null)
            {
                using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlideAdvanceMode))
                {
                    AddSlidesToUndoGroup(undoGroup, selectedslides);
                    foreach (var slide in selectedslides)
                    {
                        var s = slide as IStorylineSlideBase;

                        s.AdvanceMode = advance;
                    }
                }
            }
        }

        private void comboBoxAdvance_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Matches the 24 px per row used for DropDownHeight.
            e.ItemHeight = 24;
        }

        #endregion

        #region Slide Reset

        /// <summary>
        /// Adds the three reset modes in a fixed order rather than loading the whole enum; with
        /// three items the drop-down is (3 + 1) * 24 = 96 px.
        /// </summary>
        private void LoadSlideResetData()
        {
            loading = true;
            try
            {
                comboBoxReset.BeginUpdate();
                try
                {
                    comboBoxReset.Items.Clear();

                    comboBoxReset.Items.Add(new EnumItem(ResetMode.Automatically, null, true));
                    comboBoxReset.Items.Add(new EnumItem(ResetMode.Yes, null, true));
                    comboBoxReset.Items.Add(new EnumItem(ResetMode.No, null, true));
                }
                finally
                {
                    comboBoxReset.EndUpdate();
                    comboBoxReset.DropDownHeight = Math.Min(((comboBoxReset.Items.Count + 1) * 24), 480);
                }
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Same drawing as the advance combo: skips index -1 and paints the description of the
        /// item's ResetMode.
        /// </summary>
        private void comboBoxReset_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index == -1 || e.Index >= comboBoxReset.Items.Count) return;
            var reset = (ResetMode)comboBoxReset.Items[e.Index];
            Painter.DrawComboBoxItem(e.Graphics, reset.GetDescription(), comboBoxReset.Font, e.Bounds, null, e.State, Rectangle.Empty, new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height));
        }

        private void comboBoxReset_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading || !AutoSave) return;
            SaveResetChanges();
        }

        /// <summary>
        /// Returns during loading as well as for a null SelectedEnum. When SelectedSlides yields
        /// null, the mode is written to exslide alone and no undo group is opened.
        /// </summary>
        private void SaveResetChanges()
        {
            if (loading)
                return;

            if (comboBoxReset.SelectedEnum == null)
                return;

            var reset = (ResetMode)comboBoxReset.SelectedEnum;
            var selectedslides = SelectedSlides();
            if (selectedslides != null)
            {
                using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.ResetSlide))
                {
                    AddSlidesToUndoGroup(undoGroup, selectedslides);
                    foreach (var slide in selectedslides)
                    {
                        var s = slide as IStorylineSlideBase;

                        s.ResetMode = reset;
                    }
                }
            }
            else
            {
                if (exslide != null)
                {
                    exslide.ResetMode = reset;
                }
            }
        }

        private void comboBoxReset_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = 24;
        }

        #endregion

        #region player features events

        /// <summary>
        /// Also fires for programmatic changes during loading; UpdateComboIndexData then only
        /// updates visibility.
        /// </summary>
        private void comboBoxPlayerFeatures_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateComboIndexData();
        }

        /// <summary>
        /// Captures the five navigation flags, resets the slide, then adds or removes a trigger
        /// only for each flag whose value changed. For example, if HasNextButton goes from false to
        /// true, next navigation is added with Button; unchanged flags leave their triggers alone.
        /// </summary>
        private static void ResetSlideNavigationData(IReadOnlyList<ISlide> selectedSlides, bool resetPlayerLayoutOnly)
        {
            foreach (var slide in selectedSlides)
            {
                //save the state of the navigation
                bool hasPreviousButton = slide.HasPreviousButton;
                bool hasPreviousGesture = slide.HasPreviousGesture;
                bool hasNextButton = slide.HasNextButton;
                bool hasNextGesture = slide.HasNextGesture;
                bool hasSubmitButton = slide.HasSubmitButton;
                
                //reset slide data based on flag
                if (resetPlayerLayoutOnly)
                    slide.ResetPlayerLayout(true);
                else
                    slide.ResetSlideNavigationData();

                //use saved state of navigation to update triggers
                var navigationTriggers = slide.CreateNavigationTriggersInstance();

                if (slide.HasPreviousButton != hasPreviousButton)
                {
                    if (slide.HasPreviousButton)
                        navigationTriggers.AddPreviousNavigation(NavigationState.Button, true);
                    else
                        navigationTriggers.RemovePreviousButton();
                }
                if (slide.HasPreviousGesture != hasPreviousGesture)
                {
                    if (slide.HasPreviousGesture)
                        navigationTriggers.AddPreviousNavigation(NavigationState.Gesture, true);
                    else
                        navigationTriggers.RemovePreviousGesture();
                }
                if (slide.HasNextButton != hasNextButton)
                {
                    if (slide.HasNextButton)
                        navigationTriggers.AddNextNavigation(NavigationState.Button, true);
                    else
                        navigationTriggers.RemoveNextButton();
                }
                if (slide.HasNextGesture != hasNextGesture)
                {
                    if (slide.HasNextGesture)
                        navigationTriggers.AddNextNavigation(NavigationState.Gesture, true);
                    else
                        navigationTriggers.RemoveNextGesture();
                }
                if (slide.HasSubmitButton != hasSubmitButton)
                {
                    if (slide.HasSubmitButton)
                        slide.AddSubmitTrigger();
                    else
                        slide.RemoveSubmitTrigger();
                }
            }
        }

        /// <summary>
        /// AutoScroll is switched off while sections change and restored in the finally block. The
        /// custom table and reset link are updated before the loading check, so a reload also
        /// refreshes them.
        /// </summary>
        private void UpdateComboIndexData()
        {
            AutoScroll = false;
            try
            {
                tableCustomPlayer.Visible = (comboBoxPlayerFeatures.SelectedIndex != 0);
                UpdateResetState();
                if (loading) return;


                // The project is marked dirty before any write, including when the index is -1 and
                // no slide is changed.
                ProjectProvider.Current.MakeDirty(false);

                // Index 0 applies a full navigation reset, not only the layout reset used by the
                // reset link; index 1 resets the layout and clears DefaultFeatures; -1 writes
                // nothing.
                if (comboBoxPlayerFeatures.SelectedIndex == 0)
                {
                    //defaults
                    var selectedslides = SelectedSlides();
                    using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlidePlayerFeatures))
                    {
                        AddSlidesToUndoGroup(undoGroup, selectedslides);
                        ResetSlideNavigationData(selectedslides, false);
                    }
                }
                else if (comboBoxPlayerFeatures.SelectedIndex == 1)
                {
                    //custom
                    var selectedslides = SelectedSlides();
                    using (var undoGroup = ProjectProvider.Current.UndoManager.BeginUndoGrouping(Resources.SlidePlayerFeatures))
                    {
                        AddSlidesToUndoGroup(undoGroup, selectedslides);
                        foreach (var slide in selectedslides)
                        {
                            slide.ResetPlayerLayout(false);
                            slide.SlideNavigationData.DefaultFeatures = false;
                        }
                    }
                }

                // Reloads the controls so the check boxes show the values just written, then lets
                // the host resize for the custom table.
                LoadSlideLayoutData();
                OnRequestedHeightChanged();
            }
            finally
            {
                AutoScroll = true;
            }

        }

        #endregion

        #region Undo Manager Helpers
        /// <summary>
        /// Each handler calls this before changing any slide, so every slide it will modify is in
        /// the group before the first write.
        /// </summary>
        private static void AddSlidesToUndoGroup(IUndoGroup undoGroup, IEnumerable<ISlide> slides)
        {
            foreach (var slide in slides)
            {
                undoGroup.Add(slide);
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// The main table stacks its sections in rows: header in row 0, advance and reset in 1,
        /// question bank in 2, results picker in 3 and navigation in 4; the SetUIFor methods only
        /// toggle their visibility.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Forms.SidePanels.SlideSidePanel));
            this.tableLayoutPanelSlideProperties = new System.Windows.Forms.TableLayoutPanel();
            this.panelNavigation = new Zaldaren.Windows.Forms.PanelEx();
            this.tableCustomPlayer = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxMenu = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxNotes = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxSeekbar = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxResources = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.checkBoxGlossary = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.panelPlayerFeatures = new System.Windows.Forms.TableLayoutPanel();
            this.linkLabelReset = new Zaldaren.Windows.Forms.Metro.MetroLinkLabel();
            this.comboBoxPlayerFeatures = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.labelPlayerFeatures = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.slideNavigationControls = new ElbeLia.Forms.SidePanels.SlideNavigationControlsUserControl();
            this.labelSlideNavigation = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.slidegrouplabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelSlideAdvance = new System.Windows.Forms.Panel();
            this.tableLayoutPanelAdvances = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxReset = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.labelAdvance = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelReset = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxAdvance = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.panelQuestionBank = new System.Windows.Forms.Panel();
            this.tableLayoutPanelQuestionBank = new System.Windows.Forms.TableLayoutPanel();
            this.buttonEditQuestionDraw = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.buttonEditQuestionBank = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.labelInfo = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelResultsControl = new System.Windows.Forms.Panel();
            this.resultsControl = new ElbeLia.UI.Quiz.ResultSlide.ResultSlidePickerControl();
            this.tableLayoutPanelSlideProperties.SuspendLayout();
            this.panelNavigation.SuspendLayout();
            this.tableCustomPlayer.SuspendLayout();
            this.panelPlayerFeatures.SuspendLayout();
            this.panelSlideAdvance.SuspendLayout();
            this.tableLayoutPanelAdvances.SuspendLayout();
            this.panelQuestionBank.SuspendLayout();
            this.tableLayoutPanelQuestionBank.SuspendLayout();
            this.panelResultsControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSlideProperties
            // 
            resources.ApplyResources(this.tableLayoutPanelSlideProperties, "tableLayoutPanelSlideProperties");
            this.tableLayoutPanelSlideProperties.Controls.Add(this.panelNavigation, 0, 4);
            this.tableLayoutPanelSlideProperties.Controls.Add(this.slidegrouplabel, 0, 0);
            this.tableLayoutPanelSlideProperties.Controls.Add(this.panelSlideAdvance, 0, 1);
            this.tableLayoutPanelSlideProperties.Controls.Add(this.panelQuestionBank, 0, 2);
            this.tableLayoutPanelSlideProperties.Controls.Add(this.panelResultsControl, 0, 3);
            this.tableLayoutPanelSlideProperties.Name = "tableLayoutPanelSlideProperties";
            // 
            // panelNavigation
            // 
            resources.ApplyResources(this.panelNavigation, "panelNavigation");
            this.panelNavigation.Controls.Add(this.tableCustomPlayer);
            this.panelNavigation.Controls.Add(this.panelPlayerFeatures);
            this.panelNavigation.Controls.Add(this.labelPlayerFeatures);
            this.panelNavigation.Controls.Add(this.slideNavigationControls);
            this.panelNavigation.Controls.Add(this.labelSlideNavigation);
            this.panelNavigation.Name = "panelNavigation";
            // 
            // tableCustomPlayer
            // 
            resources.ApplyResources(this.tableCustomPlayer, "tableCustomPlayer");
            this.tableCustomPlayer.Controls.Add(this.checkBoxMenu, 0, 0);
            this.tableCustomPlayer.Controls.Add(this.checkBoxNotes, 1, 1);
            this.tableCustomPlayer.Controls.Add(this.checkBoxSeekbar, 2, 0);
            this.tableCustomPlayer.Controls.Add(this.checkBoxResources, 0, 1);
            this.tableCustomPlayer.Controls.Add(this.checkBoxGlossary, 1, 0);
            this.tableCustomPlayer.Name = "tableCustomPlayer";
            // 
            // checkBoxMenu
            // 
            resources.ApplyResources(this.checkBoxMenu, "checkBoxMenu");
            this.checkBoxMenu.AutoEllipsis = true;
            this.checkBoxMenu.Name = "checkBoxMenu";
            this.checkBoxMenu.WordWrap = false;
            // 
            // checkBoxNotes
            // 
            resources.ApplyResources(this.checkBoxNotes, "checkBoxNotes");
            this.checkBoxNotes.AutoEllipsis = true;
            this.checkBoxNotes.Name = "checkBoxNotes";
            this.checkBoxNotes.WordWrap = false;
            // 
            // checkBoxSeekbar
            // 
            resources.ApplyResources(this.checkBoxSeekbar, "checkBoxSeekbar");
            this.checkBoxSeekbar.AutoEllipsis = true;
            this.checkBoxSeekbar.Name = "checkBoxSeekbar";
            this.checkBoxSeekbar.WordWrap = true;
            // 
            // checkBoxResources
            // 
            resources.ApplyResources(this.checkBoxResources, "checkBoxResources");
            this.checkBoxResources.AutoEllipsis = true;
            this.checkBoxResources.Name = "checkBoxResources";
            this.checkBoxResources.WordWrap = false;
            // 
            // checkBoxGlossary
            // 
            resources.ApplyResources(this.checkBoxGlossary, "checkBoxGlossary");
            this.checkBoxGlossary.AutoEllipsis = true;
            this.checkBoxGlossary.Name = "checkBoxGlossary";
            this.checkBoxGlossary.WordWrap = false;
            // 
            // panelPlayerFeatures
            // 
            resources.ApplyResources(this.panelPlayerFeatures, "panelPlayerFeatures");
            this.panelPlayerFeatures.Controls.Add(this.linkLabelReset, 0, 0);
            this.panelPlayerFeatures.Controls.Add(this.comboBoxPlayerFeatures, 0, 0);
            this.panelPlayerFeatures.Name = "panelPlayerFeatures";
            // 
            // linkLabelReset
            // 
            resources.ApplyResources(this.linkLabelReset, "linkLabelReset");
            this.linkLabelReset.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Title;
            this.linkLabelReset.Name = "linkLabelReset";
            this.linkLabelReset.TabStop = true;
            // 
            // comboBoxPlayerFeatures
            // 
            this.comboBoxPlayerFeatures.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.comboBoxPlayerFeatures, "comboBoxPlayerFeatures");
            this.comboBoxPlayerFeatures.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPlayerFeatures.FormattingEnabled = true;
            this.comboBoxPlayerFeatures.Name = "comboBoxPlayerFeatures";
            // 
            // labelPlayerFeatures
            // 
            this.labelPlayerFeatures.AutoEllipsis = true;
            resources.ApplyResources(this.labelPlayerFeatures, "labelPlayerFeatures");
            this.labelPlayerFeatures.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.labelPlayerFeatures.Name = "labelPlayerFeatures";
            // 
            // slideNavigationControls
            // 
            this.slideNavigationControls.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.slideNavigationControls, "slideNavigationControls");
            this.slideNavigationControls.Name = "slideNavigationControls";
            // 
            // labelSlideNavigation
            // 
            this.labelSlideNavigation.AutoEllipsis = true;
            resources.ApplyResources(this.labelSlideNavigation, "labelSlideNavigation");
            this.labelSlideNavigation.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.labelSlideNavigation.Name = "labelSlideNavigation";
            // 
            // slidegrouplabel
            // 
            resources.ApplyResources(this.slidegrouplabel, "slidegrouplabel");
            this.slidegrouplabel.AutoEllipsis = true;
            this.slidegrouplabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.slidegrouplabel.Name = "slidegrouplabel";
            // 
            // panelSlideAdvance
            // 
            resources.ApplyResources(this.panelSlideAdvance, "panelSlideAdvance");
            this.panelSlideAdvance.BackColor = System.Drawing.Color.Transparent;
            this.panelSlideAdvance.Controls.Add(this.tableLayoutPanelAdvances);
            this.panelSlideAdvance.Name = "panelSlideAdvance";
            // 
            // tableLayoutPanelAdvances
            // 
            resources.ApplyResources(this.tableLayoutPanelAdvances, "tableLayoutPanelAdvances");
            this.tableLayoutPanelAdvances.Controls.Add(this.comboBoxReset, 1, 1);
            this.tableLayoutPanelAdvances.Controls.Add(this.labelAdvance, 0, 0);
            this.tableLayoutPanelAdvances.Controls.Add(this.labelReset, 0, 1);
            this.tableLayoutPanelAdvances.Controls.Add(this.comboBoxAdvance, 1, 0);
            this.tableLayoutPanelAdvances.Name = "tableLayoutPanelAdvances";
            // 
            // comboBoxReset
            // 
            resources.ApplyResources(this.comboBoxReset, "comboBoxReset");
            this.comboBoxReset.BackColor = System.Drawing.Color.White;
            this.comboBoxReset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReset.FormattingEnabled = true;
            this.comboBoxReset.Name = "comboBoxReset";
            // 
            // labelAdvance
            // 
            resources.ApplyResources(this.labelAdvance, "labelAdvance");
            this.labelAdvance.Name = "labelAdvance";
            // 
            // labelReset
            // 
            resources.ApplyResources(this.labelReset, "labelReset");
            this.labelReset.Name = "labelReset";
            // 
            // comboBoxAdvance
            // 
            resources.ApplyResources(this.comboBoxAdvance, "comboBoxAdvance");
            this.comboBoxAdvance.BackColor = System.Drawing.Color.White;
            this.comboBoxAdvance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAdvance.FormattingEnabled = true;
            this.comboBoxAdvance.Name = "comboBoxAdvance";
            // 
            // panelQuestionBank
            // 
            resources.ApplyResources(this.panelQuestionBank, "panelQuestionBank");
            this.panelQuestionBank.BackColor = System.Drawing.Color.Transparent;
            this.panelQuestionBank.Controls.Add(this.tableLayoutPanelQuestionBank);
            this.panelQuestionBank.Name = "panelQuestionBank";
            // 
            // tableLayoutPanelQuestionBank
            // 
            resources.ApplyResources(this.tableLayoutPanelQuestionBank, "tableLayoutPanelQuestionBank");
            this.tableLayoutPanelQuestionBank.Controls.Add(this.buttonEditQuestionDraw, 0, 2);
            this.tableLayoutPanelQuestionBank.Controls.Add(this.buttonEditQuestionBank, 0, 1);
            this.tableLayoutPanelQuestionBank.Controls.Add(this.labelInfo, 0, 0);
            this.tableLayoutPanelQuestionBank.Name = "tableLayoutPanelQuestionBank";
            // 
            // buttonEditQuestionDraw
            // 
            resources.ApplyResources(this.buttonEditQuestionDraw, "buttonEditQuestionDraw");
            this.buttonEditQuestionDraw.Name = "buttonEditQuestionDraw";
            // 
            // buttonEditQuestionBank
            // 
            resources.ApplyResources(this.buttonEditQuestionBank, "buttonEditQuestionBank");
            this.buttonEditQuestionBank.Name = "buttonEditQuestionBank";
            // 
            // labelInfo
            // 
            this.labelInfo.AutoEllipsis = true;
            this.labelInfo.AutoSize = true;
            this.labelInfo.Padding = new System.Windows.Forms.Padding(0, 5, 0, 10);
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.Name = "labelInfo";
            // 
            // panelResultsControl
            // 
            this.panelResultsControl.BackColor = System.Drawing.Color.Transparent;
            this.panelResultsControl.Controls.Add(this.resultsControl);
            resources.ApplyResources(this.panelResultsControl, "panelResultsControl");
            this.panelResultsControl.Name = "panelResultsControl";
            // 
            // resultsControl
            // 
            resources.ApplyResources(this.resultsControl, "resultsControl");
            this.resultsControl.AllowHitTest = true;
            this.resultsControl.BackColor = System.Drawing.Color.Transparent;
            this.resultsControl.ForeColor = System.Drawing.Color.Black;
            this.resultsControl.Name = "resultsControl";
            // 
            // SlideSidePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AccessibleName = this.slidegrouplabel.Text;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelSlideProperties);
            this.Name = "SlideSidePanel";
            this.tableLayoutPanelSlideProperties.ResumeLayout(false);
            this.tableLayoutPanelSlideProperties.PerformLayout();
            this.panelNavigation.ResumeLayout(false);
            this.tableCustomPlayer.ResumeLayout(false);
            this.panelPlayerFeatures.ResumeLayout(false);
            this.panelPlayerFeatures.PerformLayout();
            this.panelSlideAdvance.ResumeLayout(false);
            this.panelSlideAdvance.PerformLayout();
            this.tableLayoutPanelAdvances.ResumeLayout(false);
            this.tableLayoutPanelAdvances.PerformLayout();
            this.panelQuestionBank.ResumeLayout(false);
            this.panelQuestionBank.PerformLayout();
            this.tableLayoutPanelQuestionBank.ResumeLayout(false);
            this.tableLayoutPanelQuestionBank.PerformLayout();
            this.panelResultsControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
