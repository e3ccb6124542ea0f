/*
 * Lets the user pick, for each action container, which frames of its recording are used: a start
 * and an end frame when animation is shown, or a single background frame otherwise. The
 * constructor fills a slide combo with the given container's GetActionContainers list and selects
 * the given one. Switching containers by combo, buttons or arrow keys goes through the
 * ActionContainer setter, which fetches that container's edit object from a per-form cache and
 * hands it to the player control. Edits touch only the cached objects until OK, when
 * CommitCacheData passes the whole cache to a progress worker that applies it recording by
 * recording. Window bounds are saved to workspace settings on close and reused on the next open if
 * they still overlap a screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Capture;
using Zaldaren.Capture.Controls.FlashbackPreviewControl;
using Zaldaren.Capture.Forms;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.Design;
using ElbeLia;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren;

namespace ElbeLia.Forms.CaptureSettings;

public sealed class TrimmingForm : BaseDialogForm
{
    /// <summary>
    /// Player that previews frames and tracks which marker is selected; it is created in
    /// AddTrimmingHost only outside design mode, so in the designer it stays null.
    /// </summary>
    private TrimmingHost fbrPlayer;
    /// <summary>
    /// Backs the slide list; the constructor replaces this initial empty list with the container's
    /// own list.
    /// </summary>
    private readonly List<IActionContainer> containers = new List<IActionContainer>();
    /// <summary>
    /// One edit object per container visited, filled lazily by GetCacheEntry. Entries outlive
    /// switches between containers, so edits on one slide survive moving to another, and this whole
    /// dictionary is what OK commits.
    /// </summary>
    private readonly Dictionary<IActionContainer, IActionData> updateCache = new Dictionary<IActionContainer, IActionData>();
    private IActionContainer actionContainer;
    private IActionData actionData;

    protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.Screen73_Movie_Trimmer;

    public TrimmingForm(IActionContainer container)
    {
        // Controls must exist before AddTrimmingHost swaps the placeholder in panelVideo and
        // before the combo is filled.
        InitializeComponent();

        if (!IDE.DesignMode)
        {
            AddTrimmingHost();
        }

        Icon = ZaldarenApplication.Icon;

        containers = container.GetActionContainers();
        // Selecting the item here raises SelectedIndexChanged, whose handler already sets
        // ActionContainer, so the assignment below may find the same value and do nothing.
        PopulateSlidesCombo(containers, container);
        ActionContainer = container;
        okButton.Visible = true;
        cancelButton.Visible = true;

        // Example: with the given container at index 0 the previous button is disabled, and at
        // Count - 1 the next button is.
        UpdatePrevNextSlideButtons(containers.IndexOf(container), containers.Count);

        if (OpenInCenter )
        {
            // Open in the center
            StartPosition = FormStartPosition.CenterParent;
        }
        else
        {
            // Remember where it was opened
            StartPosition = FormStartPosition.Manual;
            Location = LastLocation.Location;
        }
    }

    /// <summary>
    /// Replaces the designer's placeholder label in panelVideo with a docked player, suspending
    /// layout while the control collection changes. StartFrame is preselected to match the radio
    /// button that InitializeComponent checks.
    /// </summary>
    private void AddTrimmingHost()
    {
        fbrPlayer = new TrimmingHost();

        fbrPlayer.ActionData = null;
        fbrPlayer.Dock = DockStyle.Fill;
        fbrPlayer.Name = "fbrPlayer";
        fbrPlayer.Padding = new Padding(1);
        fbrPlayer.Selected = TrimmingHostSelected.StartFrame;
        labelPlaceholder.Visible = false;

        panelVideo.SuspendLayout();
        panelVideo.Controls.Clear();
        panelVideo.Controls.Add(fbrPlayer);
        panelVideo.ResumeLayout(false);
        panelVideo.PerformLayout();

        // initialize new TrimmingHost with current project size
        if (ProjectProvider.Current != null)
        {
            // Runs only when a project is current; otherwise the player is added but never
            // initialized. The recording editor comes from StoryFile.CurrentProject, not from the
            // provider.
            var projectSize = ProjectProvider.Current.Size;
            var recordingEditor = StoryFile.CurrentProject.RecordingEditor;
            fbrPlayer.Initialize(projectSize, recordingEditor);

        }

    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (!OpenInCenter)
        {
            // Saved size is restored only when the saved bounds are reused; a centered open keeps
            // the designer size.
            Size = LastLocation.Size;
        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);
        // Saved on every close, OK or cancel, so the next dialog opens in the same place.
        LastLocation = this.Bounds;
    }

    /// <summary>
    /// True when nothing has been saved, since four settings defaulting to 0 give Rectangle.Empty,
    /// or when the saved rectangle overlaps no current screen.
    /// </summary>
    private static bool OpenInCenter
    {
        get
        {
            if (LastLocation == Rectangle.Empty)
            {
                return true;
            }

            if (FindScreen(LastLocation) == null) {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Returns the first screen whose bounds touch the rectangle at all, so a window only partly on
    /// a screen still counts; null when none does.
    /// </summary>
    private static Screen FindScreen(Rectangle formBounds)
    {
        foreach (var s in Screen.AllScreens)
        {
            if (s.Bounds.IntersectsWith(formBounds))
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// Stored as four integer workspace settings, each defaulting to 0.
    /// </summary>
    private static Rectangle LastLocation
    {
        get
        {
            int x = Workspace.GetSetting<int>("StorylineTrimmingFormX", 0);
            int y = Workspace.GetSetting<int>("StorylineTrimmingFormY", 0);
            int width = Workspace.GetSetting<int>("StorylineTrimmingFormWidth", 0);
            int height = Workspace.GetSetting<int>("StorylineTrimmingFormHeight", 0);

            return new Rectangle(x, y, width, height);
        }
        set
        {
            Workspace.SetSetting("StorylineTrimmingFormX", value.X);
            Workspace.SetSetting("StorylineTrimmingFormY", value.Y);
            Workspace.SetSetting("StorylineTrimmingFormWidth", value.Width);
            Workspace.SetSetting("StorylineTrimmingFormHeight", value.Height);
        }
    }

    private void PopulateSlidesCombo(IEnumerable<IActionContainer> slides, IActionContainer currentSlide)
    {
        foreach (var slide in slides)
        {
            comboBoxSelectSlide.Items.Add(slide);
        }
        comboBoxSelectSlide.SelectedItem = currentSlide;
    }

    /// <summary>
    /// Returns the cached edit object for a container, creating and storing a new ActionData on
    /// first request, so later visits get the same object with earlier edits kept. A null container
    /// gives null and leaves the cache untouched.
    /// </summary>
    private IActionData GetCacheEntry(IActionContainer container)
    {
        if (container == null)
        {
            return null;
        }

        IActionData updateContainer;
        if (updateCache.ContainsKey(container))
        {
            updateContainer = updateCache[container];
        }
        else
        {
            updateContainer = new ActionData(container);
            updateCache.Add(container, updateContainer);
        }

        return updateContainer;
    }

    /// <summary>
    /// Does nothing without a current project. The worker receives the cache dictionary itself,
    /// wrapped in an object array, and cannot be cancelled.
    /// </summary>
    private void CommitCacheData()
    {
        if (StoryFile.CurrentProject == null)
        {
            return;
        }

        using (ProgressWorker worker = new ProgressWorker())
        {
            worker.SupportsCancellation = false;
            worker.DoWork += progressWorker_DoWork;
            worker.StartTask(Resources.SavingChanges, new object[] { updateCache });
        }
    }

    /// <summary>
    /// Containers without a recording are skipped. The rest are grouped by recording, so each
    /// recording's editor is opened once, every container in the group commits its cached data
    /// against that editor, and EndUsingEditor runs in finally even if a commit throws.
    /// </summary>
    private static void progressWorker_DoWork(object sender, Zaldaren.Threading.IProgress progress, DoWorkEventArgs args)
    {
        var updates = (Dictionary<IActionContainer, IActionData>)((object[])args.Argument)[0];
        if (updates == null)
        {
            return;
        }

        var story = StoryFile.CurrentProject;

        var recordingGroups = updates.Keys
            .Where(container => container.Recording != null)
            .ToLookup(container => container.Recording);

        int completed = 0;
        // One step for opening each recording plus one per container. Example: two recordings
        // holding 3 and 1 containers give 2 + 4 = 6 steps, and 100 / 6 rounds to 17 percent per
        // step.
        int totalWork = recordingGroups.Count + recordingGroups.Sum(group => group.Count());
        int progressPerStepPercent = (int)Math.Round(100F / totalWork);
        float progressPerStep = progressPerStepPercent / 100F;
        // Keeps the integer steps within 100: in the example 17 * 6 = 102, so the step drops to
        // 16. progressPerStep was computed before this and stays 0.17.
        if (progressPerStepPercent * totalWork > 100) progressPerStepPercent--;

        foreach (var recordingGroup in recordingGroups)
        {
            var recording = recordingGroup.Key;
            object recordingToken = null;
            string name = recording.Name;
            if (!string.IsNullOrEmpty(name))
            {
                progress.SetStatusMessage(string.Format(ElbeLia.Properties.CaptureResources.Resources.LoadingX, name));
            }
            else
            {
                progress.SetStatusMessage(ElbeLia.Properties.CaptureResources.Resources.LoadingRecording);
            }

            // The proxy is scoped to BeginUsingEditor alone and starts at the current percentage,
            // so editor progress while loading lands before the commit steps.
            using (new ProgressReportingProxy(progress, story.RecordingEditor, progressPerStepPercent * completed, progressPerStep * 5))
            {
                // The token is kept so the finally block can close this editor session.
                recordingToken = story.RecordingEditor.BeginUsingEditor(nameof(TrimmingForm) + ": Commit Cache Data", recording);
            }
            completed++;
            progress.UpdateProgress(progressPerStepPercent * completed);

            try
            {
                foreach (var item in recordingGroup)
                {
                    // Each container commits its own entry from the dictionary, given the current
                    // percentage and one step fraction for its progress.
                    item.Commit(story.RecordingEditor.Editor, updates[item], progress, progressPerStepPercent * completed, progressPerStep);

                    completed++;
                    progress.UpdateProgress(progressPerStepPercent * completed);
                }
            }
            finally
            {
                story.RecordingEditor.EndUsingEditor(recordingToken);
            }
        }

        progress.SetStatusMessage(Zaldaren.Design.Properties.Resources.Complete);
        // Forces completion to 100 whatever rounding the per-step percentages left.
        progress.UpdateProgress(100);
    }

    /// <summary>
    /// Switching to a different, non-null container loads its cached edit object and refreshes the
    /// controls. If that throws, the previous container is restored and its data reloaded. Setting
    /// null only clears the field and leaves ActionData as it was.
    /// </summary>
    private IActionContainer ActionContainer
    {
        get => actionContainer;
        set
        {
            IActionContainer old = this.actionContainer;

            try
            {
                if (actionContainer != value)
                {
                    actionContainer = value;

                    if (actionContainer != null)
                    {
                        ActionData = GetCacheEntry(actionContainer);
                        this.IntializeActionData();
                    }
                }
            }
            catch (Exception)
            {
                actionContainer = old;

                if (actionContainer != null)
                {
                    ActionData = GetCacheEntry(actionContainer);
                    this.IntializeActionData();
                }
            }
        }
    }

    /// <summary>
    /// Brings the controls in line with the current edit object. Setting the checkbox can fire its
    /// CheckedChanged handler. Setting the combo item fires SelectedIndexChanged, which finds
    /// ActionContainer already equal and stops there.
    /// </summary>
    private void IntializeActionData()
    {
        if (ActionData != null)
        {
            checkBoxShowAnimation.Checked = ActionData.ShowAnimation;
            this.UpdateControls();
            comboBoxSelectSlide.SelectedItem = actionContainer;
            UpdatePlayerFrame();
        }
    }

    /// <summary>
    /// Only a different object triggers UpdateActionData, which hands it to the player.
    /// </summary>
    public IActionData ActionData
    {
        get => actionData;
        set
        {
            if (actionData != value)
            {
                actionData = value;
                UpdateActionData();
            }
        }
    }

    private void UpdateActionData()
    {
        radioButtonStartFrame.Select();

        fbrPlayer.ActionData = ActionData;
    }

    private void buttonPreviousSlide_Click(object sender, EventArgs e)
    {
        UpdateSlide(-1);
    }

    private void buttonNextSlide_Click(object sender, EventArgs e)
    {
        UpdateSlide(+1);
    }

    /// <summary>
    /// Changes container only when the selection differs, which ends the round trip when
    /// IntializeActionData sets SelectedItem back. The prev/next buttons are recomputed from the
    /// new container's list.
    /// </summary>
    private void comboBoxSelectSlide_SelectedIndexChanged(object sender, EventArgs e)
    {
        IActionContainer container = (IActionContainer)comboBoxSelectSlide.SelectedItem;
        if (container != null)
        {
            if (ActionContainer != container)
            {
                ActionContainer = container;
                var containers = container.GetActionContainers();
                if (containers != null)
                {
                    var index = containers.IndexOf(ActionContainer);
                    UpdatePrevNextSlideButtons(index, containers.Count);
                }
            }
        }
    }

    private void radioButtonStartFrame_CheckedChanged(object sender, EventArgs e)
    {
        UpdateSelected(TrimmingHostSelected.StartFrame);
    }

    private void radioButtonEndFrame_CheckedChanged(object sender, EventArgs e)
    {
        UpdateSelected(TrimmingHostSelected.EndFrame);
    }

    private void buttonPreviousFrame_Click(object sender, EventArgs e)
    {
        UpdateFrame(-1);
    }

    private void buttonNextFrame_Click(object sender, EventArgs e)
    {
        UpdateFrame(+1);
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        CommitCacheData();
        Close();
    }

    /// <summary>
    /// Arrow keys are handled before normal dialog navigation. Up and Down step to the previous or
    /// next container, and Ctrl+Up or Ctrl+Down pick the start or end marker when animation is
    /// shown. Left and Right step the frame by 1, with Ctrl by 5. Other keys go to the base class.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        bool handled = false;
        // Keys keeps modifier flags in the upper 16 bits and the key code in the lower. Example:
        // Ctrl+Left yields the Control flag here and Left as key.
        int controlKey = (int)keyData & unchecked((int)0xFFFF0000);
        Keys key = keyData & Keys.KeyCode;
        bool ctrlKeyModifier = (controlKey & (int)Keys.Control) == (int)Keys.Control;
        switch (key)
        {
            case Keys.Up:
                if (ctrlKeyModifier)
                {
                    if (ActionData.ShowAnimation)
                    {
                        radioButtonStartFrame.Checked = true;
                    }
                }
                else
                {
                    UpdateSlide(-1);
                }
                handled = true;
                break;
            case Keys.Down:
                if (ctrlKeyModifier)
                {
                    if (ActionData.ShowAnimation)
                    {
                        radioButtonEndFrame.Checked = true;
                    }
                }
                else
                {
                    UpdateSlide(+1);
                }
                handled = true;
                break;
            case Keys.Left:
                if (ctrlKeyModifier)
                {
                    UpdateFrame(-5);
                }
                else
                {
                    UpdateFrame(-1);
                }
                handled = true;
                break;
            case Keys.Right:
                if (ctrlKeyModifier)
                {
                    UpdateFrame(5);
                }
                else
                {
                    UpdateFrame(+1);
                }
                handled = true;
                break;
            default:
                handled = base.ProcessDialogKey(keyData);
                break;
        }

        return handled;
    }

    private void UpdateSelected(TrimmingHostSelected selected)
    {
        if (ActionData == null)
        {
            return;
        }

        fbrPlayer.Selected = selected;
    }

    /// <summary>
    /// Moves the selected marker and bounds it so start stays below end and end stays within the
    /// player's frame count. Example: start 10, end 12 and +5 give 15, limited to 11. With None
    /// selected nothing moves, but the form still repaints.
    /// </summary>
    private void UpdateMovieFrame(int adjustment)
    {
        if (ActionData == null)
        {
            return;
        }

        int result;
        switch (fbrPlayer.Selected)
        {
            case TrimmingHostSelected.StartFrame:
                result = ActionData.ActionStartFrame + adjustment;
                result = MathEx.Constrain(result, 0, ActionData.ActionEndFrame - 1);
                ActionData.ActionStartFrame = result;
                fbrPlayer.GotoFrame(ActionData.ActionStartFrame);
                break;

            case TrimmingHostSelected.EndFrame:
                result = ActionData.ActionEndFrame + adjustment;
                result = MathEx.Constrain(result, ActionData.ActionStartFrame + 1, fbrPlayer.Frames);
                ActionData.ActionEndFrame = result;
                fbrPlayer.GotoFrame(ActionData.ActionEndFrame);
                break;

            case TrimmingHostSelected.None:
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        Invalidate(true);
    }

    /// <summary>
    /// Without animation only the background frame moves, bounded by 0 and the frame count,
    /// independently of the start and end markers.
    /// </summary>
    private void UpdateScreenshotFrame(int adjustment)
    {
        if (ActionData == null)
        {
            return;
        }

        int result = ActionData.BackgroundFrame + adjustment;
        result = MathEx.Constrain(result, 0, fbrPlayer.Frames);
        ActionData.BackgroundFrame = result;
        fbrPlayer.GotoFrame(ActionData.BackgroundFrame);
        Invalidate(true);
    }

    /// <summary>
    /// The animation flag of the current edit object decides whether the markers or the background
    /// frame move.
    /// </summary>
    private void UpdateFrame(int adjustment)
    {
        if (ActionData.ShowAnimation)
        {
            UpdateMovieFrame(adjustment);
        }
        else
        {
            UpdateScreenshotFrame(adjustment);
        }
    }

    /// <summary>
    /// Restores all three frames from the originals kept on the edit object. The entry stays
    /// cached, so the restored values are what OK commits.
    /// </summary>
    private void buttonResetTiming_Click(object sender, EventArgs e)
    {
        if (ActionData != null)
        {
            ActionData.ActionStartFrame = ActionData.OriginalActionStartFrame;
            ActionData.ActionEndFrame = ActionData.OriginalActionEndFrame;
            ActionData.BackgroundFrame = ActionData.OriginalBackgroundFrame;

            UpdatePlayerFrame();
        }
    }

    /// <summary>
    /// Shows the frame for the player's selected marker; None leaves the player where it is. The
    /// repaint happens even without a player.
    /// </summary>
    private void UpdatePlayerFrame()
    {
        if (fbrPlayer != null)
        {
            switch (fbrPlayer.Selected)
            {
                case TrimmingHostSelected.None:
                    break;

                case TrimmingHostSelected.StartFrame:
                    fbrPlayer.GotoFrame(ActionData.ActionStartFrame);
                    break;

                case TrimmingHostSelected.EndFrame:
                    fbrPlayer.GotoFrame(ActionData.ActionEndFrame);
                    break;

                case TrimmingHostSelected.SingleFrame:
                    fbrPlayer.GotoFrame(ActionData.BackgroundFrame);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        Invalidate(true);
    }

    /// <summary>
    /// Asks the current container for its list each time. Buttons are updated from the target index
    /// before the range check. Example: at index 0 going back gives -1, so the container stays and
    /// previous stays disabled.
    /// </summary>
    private void UpdateSlide(int adjustment)
    {
        if (ActionData == null)
        {
            return;
        }

        var containers = ActionContainer.GetActionContainers();
        if (containers != null)
        {
            var index = containers.IndexOf(ActionContainer);
            index += adjustment;
            UpdatePrevNextSlideButtons(index, containers.Count);

            if (index >= 0 && index < containers.Count)
            {
                ActionContainer = containers[index];
            }
        }

        Invalidate(true);
    }

    /// <summary>
    /// Marker radios are usable only when animation is shown, because otherwise a single background
    /// frame is edited.
    /// </summary>
    private void UpdateControls()
    {
        if (ActionData == null)
        {
            return;
        }

        if (ActionData.ShowAnimation)
        {
            radioButtonEndFrame.Enabled = true;
            radioButtonStartFrame.Enabled = true;
        }
        else
        {
            radioButtonEndFrame.Enabled = false;
            radioButtonStartFrame.Enabled = false;
        }
    }

    /// <summary>
    /// Example: index 2 of 3 enables previous and disables next; a count of 1 disables both.
    /// </summary>
    private void UpdatePrevNextSlideButtons(int index, int count)
    {
        buttonPreviousSlide.Enabled = index > 0;
        buttonNextSlide.Enabled = index < count - 1;
    }

    /// <summary>
    /// Writes the mode into the cached edit object, then refreshes the radios, the player position
    /// and its playbar. Also fires when IntializeActionData loads a container whose flag differs
    /// from the checkbox.
    /// </summary>
    private void checkBoxShowAnimation_CheckedChanged(object sender, EventArgs e)
    {
        ActionData.ShowAnimation = checkBoxShowAnimation.Checked;

        UpdateControls();
        UpdatePlayerFrame();
        fbrPlayer.UpdatePlaybar();
    }

    /// <summary>
    /// The player, as a child of panelVideo, is disposed with the other controls by the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Stays null because InitializeComponent creates no components; Dispose checks for that.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private MetroButton buttonPreviousSlide;
    private MetroButton buttonNextSlide;
    private MetroComboBox comboBoxSelectSlide;
    private MetroButton buttonResetTiming;
    private MetroRadioButton radioButtonStartFrame;
    private MetroRadioButton radioButtonEndFrame;
    private MetroButton buttonNextFrame;
    private MetroButton buttonPreviousFrame;
    private MetroCheckBox checkBoxShowAnimation;
    private Panel panelBottomControls;
    private Panel panelTopControls;
    private Panel panelVideo;
    private MetroLabel labelPlaceholder;
    private MetroLabel labelFrameSelection;

    /// <summary>
    /// Text, positions and sizes come from the form's resources. This also wires the handlers above
    /// and checks the start-frame radio by default. bottomPanel, okButton, cancelButton and
    /// learnMoreLabel are inherited from the base dialog.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElbeLia.Forms.CaptureSettings.TrimmingForm));
            this.buttonPreviousSlide = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.buttonNextSlide = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.comboBoxSelectSlide = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.buttonResetTiming = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.radioButtonStartFrame = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButtonEndFrame = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.checkBoxShowAnimation = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.buttonNextFrame = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.buttonPreviousFrame = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.panelBottomControls = new System.Windows.Forms.Panel();
            this.labelFrameSelection = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelTopControls = new System.Windows.Forms.Panel();
            this.panelVideo = new System.Windows.Forms.Panel();
            this.labelPlaceholder = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.bottomPanel.SuspendLayout();
            this.panelBottomControls.SuspendLayout();
            this.panelTopControls.SuspendLayout();
            this.panelVideo.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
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
            // buttonPreviousSlide
            // 
            resources.ApplyResources(this.buttonPreviousSlide, "buttonPreviousSlide");
            this.buttonPreviousSlide.Name = "buttonPreviousSlide";
            this.buttonPreviousSlide.Click += new System.EventHandler(this.buttonPreviousSlide_Click);
            // 
            // buttonNextSlide
            // 
            resources.ApplyResources(this.buttonNextSlide, "buttonNextSlide");
            this.buttonNextSlide.Name = "buttonNextSlide";
            this.buttonNextSlide.Click += new System.EventHandler(this.buttonNextSlide_Click);
            // 
            // comboBoxSelectSlide
            // 
            resources.ApplyResources(this.comboBoxSelectSlide, "comboBoxSelectSlide");
            this.comboBoxSelectSlide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelectSlide.FormattingEnabled = true;
            this.comboBoxSelectSlide.Name = "comboBoxSelectSlide";
            this.comboBoxSelectSlide.SelectedIndexChanged += new System.EventHandler(this.comboBoxSelectSlide_SelectedIndexChanged);
            // 
            // buttonResetTiming
            // 
            resources.ApplyResources(this.buttonResetTiming, "buttonResetTiming");
            this.buttonResetTiming.Name = "buttonResetTiming";
            this.buttonResetTiming.Click += new System.EventHandler(this.buttonResetTiming_Click);
            // 
            // radioButtonStartFrame
            // 
            resources.ApplyResources(this.radioButtonStartFrame, "radioButtonStartFrame");
            this.radioButtonStartFrame.Checked = true;
            this.radioButtonStartFrame.Name = "radioButtonStartFrame";
            this.radioButtonStartFrame.TabStop = true;
            this.radioButtonStartFrame.CheckedChanged += new System.EventHandler(this.radioButtonStartFrame_CheckedChanged);
            // 
            // radioButtonEndFrame
            // 
            resources.ApplyResources(this.radioButtonEndFrame, "radioButtonEndFrame");
            this.radioButtonEndFrame.Name = "radioButtonEndFrame";
            this.radioButtonEndFrame.TabStop = true;
            this.radioButtonEndFrame.CheckedChanged += new System.EventHandler(this.radioButtonEndFrame_CheckedChanged);
            // 
            // checkBoxShowAnimation
            // 
            resources.ApplyResources(this.checkBoxShowAnimation, "checkBoxShowAnimation");
            this.checkBoxShowAnimation.Name = "checkBoxShowAnimation";
            this.checkBoxShowAnimation.CheckedChanged += new System.EventHandler(this.checkBoxShowAnimation_CheckedChanged);
            // 
            // buttonNextFrame
            // 
            resources.ApplyResources(this.buttonNextFrame, "buttonNextFrame");
            this.buttonNextFrame.Name = "buttonNextFrame";
            this.buttonNextFrame.Click += new System.EventHandler(this.buttonNextFrame_Click);
            // 
            // buttonPreviousFrame
            // 
            resources.ApplyResources(this.buttonPreviousFrame, "buttonPreviousFrame");
            this.buttonPreviousFrame.Name = "buttonPreviousFrame";
            this.buttonPreviousFrame.Click += new System.EventHandler(this.buttonPreviousFrame_Click);
            // 
            // panelBottomControls
            // 
            resources.ApplyResources(this.panelBottomControls, "panelBottomControls");
            this.panelBottomControls.Controls.Add(this.buttonResetTiming);
            this.panelBottomControls.Controls.Add(this.labelFrameSelection);
            this.panelBottomControls.Controls.Add(this.checkBoxShowAnimation);
            this.panelBottomControls.Controls.Add(this.radioButtonEndFrame);
            this.panelBottomControls.Controls.Add(this.buttonNextFrame);
            this.panelBottomControls.Controls.Add(this.buttonPreviousFrame);
            this.panelBottomControls.Controls.Add(this.radioButtonStartFrame);
            this.panelBottomControls.Name = "panelBottomControls";
            // 
            // labelFrameSelection
            // 
            resources.ApplyResources(this.labelFrameSelection, "labelFrameSelection");
            this.labelFrameSelection.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SubHeader;
            this.labelFrameSelection.Name = "labelFrameSelection";
            // 
            // panelTopControls
            // 
            resources.ApplyResources(this.panelTopControls, "panelTopControls");
            this.panelTopControls.Controls.Add(this.buttonNextSlide);
            this.panelTopControls.Controls.Add(this.comboBoxSelectSlide);
            this.panelTopControls.Controls.Add(this.buttonPreviousSlide);
            this.panelTopControls.Name = "panelTopControls";
            // 
            // panelVideo
            // 
            resources.ApplyResources(this.panelVideo, "panelVideo");
            this.panelVideo.Controls.Add(this.labelPlaceholder);
            this.panelVideo.Name = "panelVideo";
            // 
            // labelPlaceholder
            // 
            resources.ApplyResources(this.labelPlaceholder, "labelPlaceholder");
            this.labelPlaceholder.Name = "labelPlaceholder";
            // 
            // TrimmingForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelVideo);
            this.Controls.Add(this.panelTopControls);
            this.Controls.Add(this.panelBottomControls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TrimmingForm";
            this.ShowHelpLink = true;
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.panelBottomControls, 0);
            this.Controls.SetChildIndex(this.panelTopControls, 0);
            this.Controls.SetChildIndex(this.panelVideo, 0);
            this.bottomPanel.ResumeLayout(false);
            this.panelBottomControls.ResumeLayout(false);
            this.panelBottomControls.PerformLayout();
            this.panelTopControls.ResumeLayout(false);
            this.panelVideo.ResumeLayout(false);
            this.panelVideo.PerformLayout();
            this.ResumeLayout(false);

    }
}
