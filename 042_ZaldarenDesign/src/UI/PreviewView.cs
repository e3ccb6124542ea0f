/*
 * Hosts the in-editor preview: a progress panel shown while content is prepared, and a split
 * container that holds a newly created preview control beside a collapsible chat panel. Starting
 * or restarting a preview runs ShowProgress, then calls the current project's PreparePreview with
 * a completion callback. When that callback finishes without being cancelled, it calls Play, which
 * builds the control, shows it, sets Ready and subscribes to trigger edits. Stop undoes Play,
 * disposing the control and raising Closed, while navigation, replay, variable and layer calls go
 * to the injected responsivePreview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

using Zaldaren.Player;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using static Zaldaren.Design.Publish.TargetContext;
using Zaldaren.Design.PreviewModel;

using Zaldaren.Drawing;

using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI;

public sealed class PreviewView : UserControl, IPreviewView
{
	/// <summary>
	/// Receives the player calls GoTo, ResetPlayer, ResetStep, SetTrigger and the variable reads
	/// and writes; the same instance serves every session, while the control is rebuilt each Play.
	/// </summary>
	private readonly IResponsivePreview responsivePreview;
	/// <summary>
	/// Called once per Play, so each preview session gets a new control that Stop later disposes.
	/// </summary>
	private readonly Func<ResponsivePreviewControl> createPreviewControlFunc;
	private MetroButton buttonCancel;
	private MetroLabel labelProgress;
	private MetroLabel metroLabel1;
	private Panel panelProgress;
	private MetroProgressBar progressBar;
	/// <summary>
	/// Last value given to ProgressValue, kept as a float so fractional steps accumulate before the
	/// bar's integer value is rounded.
	/// </summary>
	private float progressvalue;
	private bool ready;
	private bool chatEnabled;
	/// <summary>
	/// Set once the splitter minimum size and position have been applied, the first time the chat
	/// panel is docked.
	/// </summary>
	private bool splitterInitialized;
	private ResponsivePreviewControl responsivePreviewControl;
	/// <summary>
	/// Divisor for progress events: 100 after a Show operation, or the reported upper bound plus
	/// ten percent.
	/// </summary>
	private int ubounds;
	private CollapsibleControl aiChatSidePanel;
	private SplitContainer previewSplitContainer;

	public event EventHandler Opened;

	public event EventHandler Closed;

	public event EventHandler ChatPanelOpened;

	public IPlayerContentProvider ContentProvider { get; set; }

	public bool IsPreviewingThreeSixtyDegreeImage => ContentProvider is IThreeSixtyDegreeImageShape;

	public bool AreDefaultCommandsAvailable => BaseCommand.HasProject && BaseCommand.View == ViewType.Preview && !BaseCommand.IsThreeSixtyDegreeMediaEditorOpen;

	public bool AreInteractionCommandsAvailable => BaseCommand.HasProject && BaseCommand.View == ViewType.Preview && BaseCommand.IsThreeSixtyDegreeMediaEditorOpen;

	public ISlide CurrentSlide
	{
		get
		{
			// With no project loaded, no slide can be resolved.
			if ((ProjectFile.Current == null) || (ProjectProvider.Current == null))
			{
				return null;
			}

			// The player's id is split on dots and the second segment is looked up as the slide
			// key; an empty id gives one segment, so the result is null.
			string[] parts = GetCurrentSlideId().Split(['.']);

			if (parts.Length > 1)
			{
				return ProjectProvider.Current.GetSlide(parts[1]);
			}

			return null;
		}
		set
		{
			if (value == null)
			{
				return;
			}

			ISlide targetSlide = value;

			// A scene that randomly selects its slides is rebuilt instead of navigated, so the slides get selected again.
			if ((targetSlide == ContentProvider)
				|| (((targetSlide.Scene == ContentProvider) || (targetSlide.Project == ContentProvider))
					&& !(targetSlide.Scene.IsRandomized && targetSlide.Scene.RandomizeSlideCount > 0 && targetSlide.Scene.RandomizeSlideCount < targetSlide.Scene.Slides.Count)))
			{
				// Reached when the slide is the content itself, or its scene or project is and the
				// scene doesn't draw a strict subset: a scene of 5 slides drawing 3 is rebuilt,
				// one drawing 5 or 0 is navigated.
				GoToSlide(PlayerUtils.BuildPath(targetSlide.Scene.UniqueKey, targetSlide.UniqueKey));
				return;
			}

			// Tears down the current control and cancels any running preparation before new
			// content is prepared.
			Stop();

			// Questions banks need to be explicitly rebuilt
			if (targetSlide.IsQuestionBankSlide)
			{
				RestartPreviewWithContent(targetSlide.Scene as IPlayerContentProvider, PreviewSceneCompleted);
			}

			RestartPreviewWithContent(targetSlide as IPlayerContentProvider, PreviewSlideCompleted);
		}
	}

	public float ProgressValue
	{
		get => progressvalue;
        set
		{
			// Skipping equal values avoids redundant progress bar updates.
			if (progressvalue != value)
			{
				progressvalue = value;
				// Clamped to the bar's maximum and rounded, so 57.6 with a maximum of 100 shows
				// 58, and 130 shows 100.
				ProgressBar.Value = (int)Math.Round(Math.Min(ProgressBar.Maximum, progressvalue));
			}
		}
	}

	public bool Ready
	{
		get => ready;
        private set
		{
			// Commands are notified only on an actual change.
			if (ready == value)
			{
				return;
			}

			ready = value;
			Zaldaren.Design.Commands.Command.NotifyPreviewReadyChanged();
		}
	}

	/// <summary>
	/// Chat counts as hidden when it is disabled, when no host is set, or when the host isn't
	/// docked and visible; the result drives Panel2Collapsed.
	/// </summary>
	public bool AiChatIsHidden => !chatEnabled || !(AiChatSidePanelHost?.IsDockedAndVisible == true);

	public Zaldaren.Ribbon.Rendering.RibbonRenderer RibbonRenderer { get; set; }

	public string StartingID { get; set; }

	public CollapsibleControl AiChatSidePanel => aiChatSidePanel;

	public CollapsibleControl.SidePanelHost AiChatSidePanelHost { get; set; }

	public bool ChatEnabled { get => chatEnabled; set => chatEnabled = value; }

	private IScene CurrentScene => CurrentSlide?.Scene;

	private Panel PanelProgress => panelProgress;

	private MetroProgressBar ProgressBar => progressBar;

    private readonly System.ComponentModel.Container components;

    /// <summary>
    /// Starts hidden and fills its parent; nothing is previewed until Play.
    /// </summary>
    public PreviewView(IResponsivePreview responsivePreview, Func<ResponsivePreviewControl> createPreviewControlFunc)
	{
		this.responsivePreview = responsivePreview;
		this.createPreviewControlFunc = createPreviewControlFunc;
		InitializeComponent();
		Dock = DockStyle.Fill;
		Visible = false;
	}

	/// <summary>
	/// Designer-style layout: the chat panel lives in Panel2, collapsed at start, and the progress
	/// panel is added before the split container, so it sits above it in z-order.
	/// </summary>
	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(Zaldaren.Design.UI.PreviewView));
		previewSplitContainer = new System.Windows.Forms.SplitContainer();
		aiChatSidePanel = new Zaldaren.Windows.Forms.CollapsibleControl();
		panelProgress = new System.Windows.Forms.Panel();
		metroLabel1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
		buttonCancel = new Zaldaren.Windows.Forms.Metro.MetroButton();
		progressBar = new Zaldaren.Windows.Forms.Metro.MetroProgressBar();
		labelProgress = new Zaldaren.Windows.Forms.Metro.MetroLabel();
		((System.ComponentModel.ISupportInitialize)(previewSplitContainer)).BeginInit();
		previewSplitContainer.Panel2.SuspendLayout();
		previewSplitContainer.SuspendLayout();
		panelProgress.SuspendLayout();
		SuspendLayout();
		//
		// previewSplitContainer
		//
		previewSplitContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(216)))), ((int)(((byte)(216)))));
		resources.ApplyResources(previewSplitContainer, "previewSplitContainer");
		previewSplitContainer.Name = "previewSplitContainer";
		//
		// previewSplitContainer.Panel2
		//
		previewSplitContainer.Panel2.Controls.Add(aiChatSidePanel);
		previewSplitContainer.Panel2Collapsed = true;
		//
		// aiChatSidePanel
		//
		resources.ApplyResources(aiChatSidePanel, "aiChatSidePanel");
		aiChatSidePanel.Name = "aiChatSidePanel";
		//
		// panelProgress
		//
		panelProgress.BackColor = System.Drawing.Color.White;
		panelProgress.BackgroundImage = Zaldaren.Design.Properties.Resources.PreviewProgress;
		panelProgress.Controls.Add(metroLabel1);
		panelProgress.Controls.Add(buttonCancel);
		panelProgress.Controls.Add(progressBar);
		panelProgress.Controls.Add(labelProgress);
		resources.ApplyResources(panelProgress, "panelProgress");
		panelProgress.Name = "panelProgress";
		//
		// metroLabel1
		//
		metroLabel1.AutoEllipsis = true;
		resources.ApplyResources(metroLabel1, "metroLabel1");
		metroLabel1.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Normal;
		metroLabel1.Name = "metroLabel1";
		//
		// buttonCancel
		//
		resources.ApplyResources(buttonCancel, "buttonCancel");
		buttonCancel.Name = "buttonCancel";
		buttonCancel.Click += ButtonCancel_Click;
		//
		// progressBar
		//
		resources.ApplyResources(progressBar, "progressBar");
		progressBar.Name = "progressBar";
		//
		// labelProgress
		//
		labelProgress.AutoEllipsis = true;
		resources.ApplyResources(labelProgress, "labelProgress");
		labelProgress.Name = "labelProgress";
		//
		// PreviewView
		//
		Controls.Add(panelProgress);
		Controls.Add(previewSplitContainer);
		Name = "PreviewView";
		resources.ApplyResources(this, "$this");
		previewSplitContainer.Panel2.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(previewSplitContainer)).EndInit();
		previewSplitContainer.ResumeLayout(false);
		panelProgress.ResumeLayout(false);
		ResumeLayout(false);
	}

	public void ShowProgress()
	{
		// Shows the view, then sends a Show operation with no other fields specified, so only the
		// reset branch of the overload below runs.
		base.Show();
		ShowProgress(this, new Zaldaren.ComponentModel.ProgressEventArgs(null, Zaldaren.ComponentModel.ProgressOperation.Show, Zaldaren.ComponentModel.ProgressSpecified.None, string.Empty, 100, 0));
		// Ready stays false until Play completes.
		Ready = false;
	}

	public void ShowProgress(object sender, Zaldaren.ComponentModel.ProgressEventArgs e)
	{
		// Progress may be reported from a background worker, so the call is re-run on the UI
		// thread.
		if (base.InvokeRequired)
		{
			Invoke(new MethodInvoker(delegate {ShowProgress(sender, e);}));
			return;
		}

		// Raised on every progress event, not only on Show.
		Opened?.Invoke(this, EventArgs.Empty);

		if (e.Operation == Zaldaren.ComponentModel.ProgressOperation.Show)
		{
			labelProgress.Text = Zaldaren.Design.Properties.Resources.GeneratingPreviewEscToCancel;
			// Resets the divisor so that events without an upper bound are read as percentages.
			ubounds = 100;
			ProgressBar.ResetProgress();
			PanelProgress.Show();
			HidePreview();
			CenterPreview();
		}

		if (e.IsSpecified(Zaldaren.ComponentModel.ProgressSpecified.Message))
		{
			labelProgress.Text = e.Message;
		}

		if (e.IsSpecified(Zaldaren.ComponentModel.ProgressSpecified.UpperBound))
		{
			ProgressBar.Minimum = 0;
			ProgressBar.Maximum = 100;
			// The bar is fixed to 0..100 and progress is scaled against 110% of the bound: an
			// upper bound of 200 gives 220, so reaching 200 fills about 91%.
			ubounds = (int)(e.UpperBound * 1.1f);
		}

		if (e.IsSpecified(Zaldaren.ComponentModel.ProgressSpecified.StepBy))
		{
			// Adds the step's share of the bar: with a maximum of 100 and a divisor of 110, a step
			// of 11 adds 10.
			ProgressValue += ProgressBar.Maximum * ((float)e.StepBy / ubounds);
		}

		if (e.IsSpecified(Zaldaren.ComponentModel.ProgressSpecified.Current))
		{
			// Sets an absolute position on the same scale: current 110 over a divisor of 220 gives
			// 50.
			ProgressValue = ProgressBar.Maximum * ((float)e.Current / ubounds);
		}
	}

	/// <summary>
	/// Called by the completion callbacks once content is prepared.
	/// </summary>
	public void Play(IPlayerContentProvider contentProvider)
	{
		ContentProvider = contentProvider;

		responsivePreviewControl = createPreviewControlFunc();
		responsivePreviewControl.AiChatRequested += ResponsivePreviewControl_AiChatRequested;
		// The control is wired to chat requests before it is initialized with the content and the
		// current project.
		responsivePreviewControl.Initialize(ContentProvider, ProjectProvider.Current);

		ProgressBar.Maximum = 1;
		ProgressBar.Refresh();

		previewSplitContainer.Panel1.Controls.Add(responsivePreviewControl);

		// The chat side shows only if chat is enabled and the host is docked and visible.
		previewSplitContainer.Panel2Collapsed = this.AiChatIsHidden;

		responsivePreviewControl.Show();
		previewSplitContainer.Show();
		Ready = true;

		PanelProgress.Hide();
		// Paired with the unsubscribe at the start of Stop, so trigger edits reach the player only
		// while a session runs.
		ProjectFile.TriggerChanged += ProjectFile_TriggerChanged;
	}

	public void Stop()
	{
		ProjectFile.TriggerChanged -= ProjectFile_TriggerChanged;

		ContentProvider = null;

		ProjectProvider.Current?.CancelPreview();

		// Content and preparation are cleared even without a control, but Closed is raised only
		// when a control is torn down.
		if (responsivePreviewControl == null)
		{
			return;
		}

		previewSplitContainer.Panel2Collapsed = true;
		previewSplitContainer.Hide();
		// Removed from the panel and unsubscribed before disposal, so the split container keeps no
		// disposed child.
		previewSplitContainer.Panel1.Controls.Remove(responsivePreviewControl);
		responsivePreviewControl.AiChatRequested -= ResponsivePreviewControl_AiChatRequested;
		responsivePreviewControl.Dispose();
		responsivePreviewControl = null;

		Closed?.Invoke(this, EventArgs.Empty);
	}

	public void Edit(ISlide slide)
	{
		// A null slide falls back to the one the player shows; if that is also null, nothing
		// happens.
		if (slide == null)
		{
			slide = CurrentSlide;
		}

		if (slide != null)
		{
			// The preview is stopped before the main form switches to the slide page and the slide
			// view.
			this.Stop();
			ProjectProvider.CurrentSlide = slide;
			MainForm mainForm = (MainForm)MainForm.Current;
			mainForm.ShowSlidePage(slide as ISlidePage);
			mainForm.View = ViewType.Slide;
		}
	}

	public void ReplayAll()
	{
		// Check if we are still playing the project, if so we can just replay
		// Otherwise we are playing a scene or slide, we have to restart.
		if (ContentProvider != ProjectProvider.Current)
		{
			Stop();
			ProgressBar.ResetProgress();
			RestartPreviewWithContent(ProjectProvider.Current,PreviewProjectCompleted);
		}
		else
		{
			// The whole project is already playing, so the player is reset to its start scene
			// without rebuilding.
			ResetPlayerToBeginning();
		}
	}

	public void ReplayScene()
	{
		var scene = CurrentScene;
		if (scene == null)
		{
			return;
		}

		// In these cases the scene belongs to the content already loaded, so the player is reset
		// to it in place; otherwise only the scene is rebuilt.
		if (ContentProvider == scene || ContentProvider == ProjectProvider.Current || ContentProvider.PlayerContent.Outline is SelectedScenesPlayerOutline)
		{
			// We need to go to the scene to clear the variables of the piece and reset the length of the assessment
			ResetPlayerTo(scene.UniqueKey);
		}
		else
		{
			Stop();

			RestartPreviewWithContent(scene as IPlayerContentProvider, PreviewSceneCompleted);
		}
	}

	public void ReplaySlide()
	{
		// The slide is replayed twice to reset the randomization state of the player.
		this.ReplaySlideInternal();
		this.ReplaySlideInternal();
	}

	private void ReplaySlideInternal()
	{
		// Question banks are reset to the current slide path reported by the player.
		if ((this.ContentProvider.PublishType & PlayerWriterType.SelectedSlidesQuestionBank) > 0)
		{
			// Taken when PublishType has the question bank flag set; the path the player reports
			// is used instead of the slide's key.
			var absoluteId = this.GetCurrentSlideId();
			this.ResetPlayerTo(absoluteId);
			return;
		}

		var slide = CurrentSlide;

		if (slide == null)
		{
			return;
		}

		// Resets the player to the slide's absolute key.
		this.ResetPlayerTo(slide.GetAbsoluteKey(null));
	}

	public void ResetInteraction()
	{
		responsivePreview.ReloadPlayer();
	}

	public void SetVariable(string name, string value)
	{
		responsivePreview.SetVariable(name, value);
	}

	public void RestartStep()
	{
		responsivePreview.ResetStep(GetCurrentSlideId());
	}

	public string GetVariable(string name)
	{
		// Waits synchronously for the asynchronous read and returns its string form.
		return responsivePreview.GetVariableAsync(name).Result.ToString();
	}

	public System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetVisibleLayerIdsAsync()
	{
		// Before Play completes, an already completed empty list is returned instead of querying
		// the player.
		if (!this.Ready || this.responsivePreview == null)
		{
			return System.Threading.Tasks.Task.FromResult(new System.Collections.Generic.List<string>());
		}

		return this.responsivePreview.GetVisibleLayerIds();
	}

	/// <summary>
	/// Displays the Browser Developer Tools.
	/// </summary>
	public void ShowDevTools()
	{
		// No control exists outside a session, so the call does nothing then.
		responsivePreviewControl?.ShowDevTools();
	}

	#region Private Methods
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		CenterPreview();
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		Zaldaren.Drawing.Painter.PaintAppBackground(e.Graphics, FindForm(), this);
	}

	private void HidePreview()
	{
	}

	private void CenterPreview()
	{
		CenterProgress();
	}

	/// <summary>
	/// Callback for a whole-project preparation; a cancelled run leaves the view as Stop left it.
	/// </summary>
	private void PreviewProjectCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Cancelled)
		{
			return;
		}

		Play(ProjectProvider.Current);
	}

	private void PreviewSceneCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Cancelled)
		{
			return;
		}

		// The worker carries the content it prepared, and that content is what gets played.
		IScene scene = (sender as PublishBackgroundWorker).ContentProvider as IScene;

		Play(scene as IPlayerContentProvider);
	}

	private void ResetPlayerTo(string path)
	{
		responsivePreview.ResetPlayer(path);
	}

	private void ResetPlayerToBeginning()
	{
		// The start scene id of the loaded content is the reset target.
		var startSceneId = this.ContentProvider.PlayerContent.GetStartScene.Id;
		ResetPlayerTo(startSceneId);
	}

	/// <summary>
	/// Gets the scene and slide path of the slide the preview is currently showing, if available.
	/// </summary>
	/// <returns>The current slide identifier.</returns>
	public string GetCurrentSlideId()
	{
		// The player might not be ready, or it might not respond if the preview is unitilized. The caller can check
		// the Ready variable of the preview to determine if the preview is ready.
		return responsivePreview.AbsoluteSlideId ?? string.Empty;
	}

	private void GoToSlide(string absoluteSlideId)
	{
		responsivePreview.GoTo(absoluteSlideId);
	}

	private void CenterProgress()
	{
		// The panel gets a fixed 400 by 298 size before its bounds are fitted to the client area,
		// so each resize starts from the same size.
		PanelProgress.Size = new Size(400,298);

		PanelProgress.Bounds = DrawingHelper.ShrinkRectangleToFit(ClientRectangle, PanelProgress.ClientRectangle);
	}

	private void PreviewSlideCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Cancelled)
		{
			return;
		}

		ISlide slide = (sender as PublishBackgroundWorker).ContentProvider as ISlide;
		Play(slide as IPlayerContentProvider);
	}

	#endregion

	#region Create

	/// <summary>
	/// Every restart goes through here: the progress panel appears first, then preparation runs
	/// with the given callback, which calls Play when it finishes uncancelled.
	/// </summary>
	private void RestartPreviewWithContent(IPlayerContentProvider contentProvider, RunWorkerCompletedEventHandler completedCallback)
	{
		ShowProgress();
		ProjectProvider.Current.PreparePreview(contentProvider, true, completedCallback);
	}

	public void RestartPreview()
	{
		// Captured before Stop, which clears ContentProvider.
		IPlayerContentProvider contentProvider = ContentProvider;

		if (contentProvider == null)
		{
			return;
		}

		Stop();
		RestartPreviewWithContent(contentProvider, RestartPreviewCompleted);
	}

	private void RestartPreviewCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Cancelled)
		{
			return;
		}

		// A failed preparation is reported and the preview is closed instead of played.
		if (e.Error != null)
		{
			Zaldaren.Instances.ErrorReporter.HandleForegroundExceptionAsync(e.Error).Forget();
			PreviewCommand.Close(true);
			return;
		}

		// When cancelling the preview, we potentially might be trying to display a preview, and close it before
		// we display the preview, we need to determine what should happen here when the view is closed.
		if (BaseCommand.View != ViewType.Preview)
		{
			return;
		}

		// Only a PublishBackgroundWorker carries prepared content to play.
		if (sender is PublishBackgroundWorker worker)
		{
			Play(worker.ContentProvider);
		}
	}
	#endregion


	private void ProjectFile_TriggerChanged(object sender, ITriggerBase e)
	{
		if (this.responsivePreview == null)
		{
			return;
		}

		// Trigger edits are pushed to the running player, as JavaScript plus a JSON descriptor,
		// only when this feature is available.
		if (Zaldaren.Configuration.FeatureExtensions.IsAvailable(Zaldaren.Configuration.Features.AiAssistantSubscription))
		{
			var descriptor = PreviewJavaScriptTriggerDescriptor.BuildJson(e);
			this.responsivePreview.SetTrigger(e.PreviewId, e.Data.JavaScript, descriptor);
		}
	}

	private void ButtonCancel_Click(object sender, EventArgs e)
	{
		// Cancel goes through the ribbon close command rather than calling Stop directly.
		Command.GetCommand<RibbonClosePreviewCommand>().Execute();
	}

	public void ChatFloatingChanged(object sender, EventArgs e)
	{
		// While the view is hidden the split is left alone; Play recomputes it.
		if (this.Visible)
		{
			previewSplitContainer.Panel2Collapsed = this.AiChatIsHidden;
		}
	}

	public void FocusChat()
	{
		UpdateChatPanel(alwaysOpen: true);
	}

	public void ToggleChat()
	{
		UpdateChatPanel(alwaysOpen: false);
	}

	/// <summary>
	/// Shared by FocusChat and ToggleChat: alwaysOpen only turns chat on, while false flips it. A
	/// floating host is focused instead, and chatEnabled stays unchanged.
	/// </summary>
	private void UpdateChatPanel(bool alwaysOpen)
	{
		if(AiChatSidePanelHost == null)
		{
			return;
		}

		if (AiChatSidePanelHost.IsDockedAndVisible)
		{
			if (!splitterInitialized)
			{
				// On first docked use the chat pane gets a 330 pixel minimum, and the splitter
				// moves to 75% of the width, so 1200 gives 900.
				previewSplitContainer.Panel2MinSize = 330;
				previewSplitContainer.SplitterDistance = (int)(previewSplitContainer.Width * 0.75f);
				splitterInitialized = true;
			}

			if (alwaysOpen)
			{
				if (!chatEnabled)
				{
					chatEnabled = true;
					previewSplitContainer.Panel2Collapsed = this.AiChatIsHidden;
				}
			}
			else
			{
				chatEnabled = !chatEnabled;
				previewSplitContainer.Panel2Collapsed = this.AiChatIsHidden;
			}
		}
		else
		{
			AiChatSidePanelHost.FocusFloatingWindow();
		}

		// Raised whenever chat ends up enabled, including when it already was or when the host is
		// floating.
		if (chatEnabled)
		{
			ChatPanelOpened?.Invoke(this, EventArgs.Empty);
		}
	}

	private void ResponsivePreviewControl_AiChatRequested(object sender, EventArgs e)
	{
		// The chat command is looked up by name; if none is registered, nothing runs.
		Zaldaren.Windows.Forms.Instances.UICommands.GetCommand("SidePanelAiChat")?.Execute();
	}

	#region IPreviewView
	/// <summary>
	/// The explicit interface members forward to the control's own members.
	/// </summary>
	bool IPreviewView.Visible { get => this.Visible; set => this.Visible = value; }
	void IPreviewView.BringToFront() => this.BringToFront();
	void IPreviewView.Hide() => this.Hide();
	#endregion
}
