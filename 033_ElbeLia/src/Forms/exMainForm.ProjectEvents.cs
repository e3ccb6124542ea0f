/*
 * Connects the main form to project-file events and manages the left-hand side panels. When a
 * project loads, Bind attaches the UI to it, sets the starting scene and clears undo history.
 * Events for title, dirty state, grid, guides and progress update the caption, the slide view or
 * ribbon commands. Saves and save failures send analytics built by CreateAnalyticsProperties,
 * which walks every scene, slide and layer. The left panel holds either the storyboard strip or
 * the 360° marker list, and _storyBoardSidePanelSize carries the storyboard width across that
 * swap.
 */
using System;
using Zaldaren;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Zaldaren.Capture.Recording;
using Zaldaren.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Controls;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using static Zaldaren.Design.Rules;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.View;
using Zaldaren.Design.ThreeSixtyDegreeMedia.ViewModel;
using Zaldaren.Design.UI;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using ElbeLia.AssetLibrary;
using ElbeLia.CloudManager;
using ElbeLia.Commands;
using ElbeLia.Controls;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.SlideNumbers;
using ElbeLia.Storyboard;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Client;
using Zaldaren.ThreeSixty.Remoting.Model;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Events;
using Zaldaren.Windows.Forms;
using Autofac;
using ElbeLia.Triggers;
using Zaldaren.Design.Triggers;
using Action = System.Action;
using ProgressEventArgs = Zaldaren.ComponentModel.ProgressEventArgs;
using Zaldaren.ThreeSixty.Design;

namespace ElbeLia.Forms
{
	public sealed partial class exMainForm : MainForm, IRecordingMainForm
	{
		#region Properties

		/// <summary>
		/// Wraps a WPF marker list, bound to a new view model over the editor, in a side panel host
		/// tied to the marker-list command, then docks it in the left panel. Only
		/// OnThreeSixtyDegreeMediaEditorChanged calls it, and only after any earlier marker panel
		/// has been torn down.
		/// </summary>
		private void PopulateMarkerListSidePanel(ThreeSixtyDegreeMediaEditor editor)
		{
			_threeSixtyDegreeMediaMarkerList = new ThreeSixtyDegreeMediaMarkerList
			{
				DataContext = new ThreeSixtyDegreeMediaMarkerListViewModel(editor)
			};
			var content = new WpfElementHostSidePanel {
				Content = _threeSixtyDegreeMediaMarkerList
			};

			_threeSixtyDegreeMediaMarkerListSidePanel = new CollapsibleControl.SidePanelHost(content, useSidePanelBackColor: true)
			{
				Dock = DockStyle.Fill,
				AutoSize = false,
				Command = Command.GetCommand<ThreeSixtyDegreeMediaMarkerListCommand>()
			};

			// The width is taken before the panel is added and the minimum is raised, so it is the
			// storyboard width that TeardownMarkerListSidePanel later puts back.
			_storyBoardSidePanelSize = ExSlideView.GetLeftPanelSize();
			ExSlideView.AddToLeftPanel(_threeSixtyDegreeMediaMarkerListSidePanel, DockStyle.Fill);
			ExSlideView.SetLeftPanelMinimumSize(290);
			ExSlideView.RestoreLeftPanelWidth();
			// Moves the host to the top of the z-order, so it sits above the other Fill-docked
			// controls already in the left panel.
			_threeSixtyDegreeMediaMarkerListSidePanel.BringToFront();
		}

		/// <summary>
		/// The slide view opened (editor) or closed (null) its 360° media editor: the marker list
		/// side panel comes and goes with it.
		/// </summary>
		private void OnThreeSixtyDegreeMediaEditorChanged(object sender, ThreeSixtyDegreeMediaEditor editor)
		{
			// Tearing down first means switching from one editor to another rebuilds the panel
			// rather than adding a second one; a null editor only removes it.
			if (_threeSixtyDegreeMediaMarkerListSidePanel != null)
			{
				TeardownMarkerListSidePanel();
			}

			if (editor != null)
			{
				PopulateMarkerListSidePanel(editor);
			}
		}

		/// <summary>
		/// Undoes PopulateMarkerListSidePanel: the minimum width drops from 290 back to 110 and the
		/// saved storyboard width is restored.
		/// </summary>
		private void TeardownMarkerListSidePanel()
		{
			ExSlideView.RemoveFromLeftPanel(_threeSixtyDegreeMediaMarkerListSidePanel);
			ExSlideView.SetLeftPanelMinimumSize(110);
			ExSlideView.SetLeftPanelSize(_storyBoardSidePanelSize);

			// The command gets one last Update while it is still attached, and then the host's
			// link to it is cleared.
			_threeSixtyDegreeMediaMarkerListSidePanel.Command?.Update();
			_threeSixtyDegreeMediaMarkerListSidePanel.Command = null;
			_threeSixtyDegreeMediaMarkerListSidePanel = null;

			((ThreeSixtyDegreeMediaMarkerListViewModel)_threeSixtyDegreeMediaMarkerList.DataContext).Dispose();
			// The view model created in PopulateMarkerListSidePanel has just been disposed;
			// clearing the list makes the next editor change build fresh objects.
			_threeSixtyDegreeMediaMarkerList = null;
		}

		/// <summary>
		/// Entering Master view stores the slide to return to in saveslide, hides the tabs and
		/// opens that slide as a page. Leaving for any view other than Preview restores the tabs
		/// and the current slide, so a preview does not end master mode. masterlayout marks that
		/// master mode is active.
		/// </summary>
		private void ConfigureMasterLayout(int view)
		{
			// Compute master slide 
			// when Views.Master is hit
			if (view == Views.Master)
			{
				// Already in master mode, so returning here keeps saveslide from being overwritten
				// by the layout now on screen.
				if (masterlayout) 
				{
					return;
				}

				masterlayout = true;

				// Save the current slide
				saveslide = ProjectProvider.CurrentSlide;

				ProjectProvider.Current.DefaultTheme.UpdateUseCounts();

				// Master view displays
				// The closes content master.
				// look up the correct master slide
				if (saveslide is IBaseLayout || saveslide == null) 
				{
					// Get the first content-slide of the current scene
					IReadOnlyList<ISlide> contentSlides = ProjectProvider.CurrentScene?.Slides.AsReadOnly();
					
					// Get the first content-slide of the closest scene instead of the
					// master layout or master layout overlay
					if (contentSlides != null && contentSlides.Count > 0)
					{
						// A layout slide or no slide is swapped for the first slide of the current
						// scene; for a scene with slides A and B this picks A. With no scene or an
						// empty one, the default content master is used instead.
						saveslide = contentSlides[0];
					}
					
					// If we still don't have the content-slide, use the default content master
					if (saveslide == null)
					{
						saveslide = ProjectProvider.ProjectDefaultsProvider.DefaultContentMaster;
					}
				}

				// Keeps the tab strip's visibility so that leaving master mode can restore it.
				showtabs = TabControl.ShowTabs;
				TabControl.ShowTabs = false;
				ShowSlidePage(saveslide as ISlidePage);
			}
			else if (masterlayout && view != Views.Preview)
			{
				TabControl.ShowTabs = showtabs;

				// When saveslide is null, masterlayout stays true and the current slide is left as
				// it is.
				if (saveslide != null)
				{
					// A layout is never made the current slide again; null is assigned in its
					// place.
					if (saveslide is IBaseLayout)
					{
						saveslide = null;
					}

					ProjectProvider.CurrentSlide = saveslide;
					masterlayout = false;
				}
			}
		}

		private IScene SetStartingScene()
		{
			// Bind only calls this when the story has at least one scene.
			return ProgramState.Story.Scenes.AsReadOnly()[0];
		}

		private void RefreshSlideView()
		{
			// With no story loaded, the slide view is not refreshed.
			if (ProgramState.Story != null)
			{
				ExSlideView.Refresh(true);
			}
		}

		private void PopulateStoryBoardSidePanel()
		{
			// The panel comes from the application rules. The strip and the panel are both docked
			// with Fill, and the story is assigned last, after the width is restored.
			SlidesListSidePanel = ((StorylineApplicationRules)ApplicationRules).SlidesListSidePanel;

			// Dock the storyboard strip to the left panel
			ExSlideView.AddToLeftPanel(ExSlideView.Strip, DockStyle.Fill);
			
			// Dock the SlidesListSidePanel to the left panel
			ExSlideView.AddToLeftPanel((StoryBoardSidePanel)SlidesListSidePanel, DockStyle.Fill);
			
			// Set its width to the one the user had last created
			ExSlideView.RestoreLeftPanelWidth();
			
			SlidesListSidePanel.Story = (IStory)ProgramState.Story;
		}

		private void TeardownStoryBoardSidePanel()
		{
			// Floating windows are redocked before the panel leaves the left panel.
			SlidesListSidePanel.RedockAllWindows();

			ExSlideView.RemoveFromLeftPanel(ExSlideView.Strip);
			ExSlideView.RemoveFromLeftPanel((StoryBoardSidePanel)SlidesListSidePanel);
			
			SlidesListSidePanel.Story = null;
		}

		private void AddSidePanel(SidePanelBase control, DockStyle dock, int dockHeight, bool canFloat = false,
			bool collapsed = false)
		{
			// Adding a control also makes the host visible; if there is no SidePanel host, nothing
			// happens.
			CollapsibleControl tup = SidePanel;
			if (tup != null)
			{
				tup.Visible = true;

				tup.AddControl(control, canFloat, dock, dockHeight, collapsed: collapsed);
			}
		}

		private CollapsibleControl.SidePanelHost AddSidePanel(CollapsibleControl parent, SidePanelBase control)
		{
			// Panels added through this overload can always float and fill the host, with a dock
			// height of 0; the new host is returned.
			return parent.AddControl(control, true, DockStyle.Fill, 0);
		}

		private void SlideSidePanel_Updated(object sender, CommandEventArgs e)
		{
			UpdateSidePanels();
		}

		private void OnCommandCurrentSlideChanged()
		{
			// If no view change is needed and the view is Master, only the command layer is told,
			// and nothing happens once the form is disposed. Every other case falls through to the
			// full NotifyViewChanged.
			var view = View;
			var lastview = _lastribbonview;

			if (!IsViewChangeNeeded(lastview, view))
			{
				if (view == Views.Master)
				{
					if (IsDisposed)
						return;

					Command.NotifyViewChanged();

					return;
				}
			}

			NotifyViewChanged();
		}

		private void StartPage_OpenProject(object sender, StartPageEventArgs e)
		{
			OpenProject(e);

			// The folder is remembered only if the file exists once OpenProject has returned, so
			// blank or missing paths are not stored.
			if (!string.IsNullOrEmpty(e.FileName) && System.IO.File.Exists(e.FileName))
			{
				ProjectBrowseFolder.Remember(System.IO.Path.GetDirectoryName(e.FileName));
			}
		}

		private void StartPage_NewProject(object sender, StartPageEventArgs e)
		{
			ElbeLia.Commands.NewCommand command = Command.GetCommand<ElbeLia.Commands.NewCommand>();

			command.Execute(e.FileName);
		}

		private void OnGetProjectSummary(object sender, StartPageSummaryEventArgs e)
		{
			// The cloud flag is set even for files that are not on disk; a thumbnail is read only
			// when the file exists locally.
			e.IsCloudProject = IsCloudProjectPath(e.Filename);
			if (System.IO.File.Exists(e.Filename))
			{
				e.Thumbnail = ProjectFileSummary.Read(e.Filename).thumbnail;
			}
		}

		private bool IsCloudProjectPath(string filePath)
		{
			// The cache is not queried at all when the cloud manager is unavailable.
			return ServiceConfiguration.IsCloudManagerAvailable
			       && CloudProjectFileCache.TryGetManagedProjectId(filePath, out _);
		}

		private void CloseSlideTabsForScene(IScene scene)
		{
			foreach (ISlide slide in scene.Slides)
			{
				CloseSlidePage(slide as ISlidePage);
			}
		}

		private void CloseSlideTab(ISlideBase slide)
		{
			CloseSlidePage(slide as ISlidePage);
		}

		private QuestionBanksTabPage CreateQuestionBanksPageInstance(IQuestionBankScene questionBank)
		{
			return new QuestionBanksTabPage(this, questionBank);
		}

		private void OnQuestionBanksVisibleChanged(EventArgs e)
		{
			if (QuestionBanksVisibleChanged != null)
				QuestionBanksVisibleChanged(this, e);
		}

		/// <summary>
		/// These services are resolved from the container on first use and cached in their backing
		/// fields.
		/// </summary>
		private CloudProjectFileCache FileCache =>
			cloudProjectFileCache ??= ContainerFactoryBase.Container.Resolve<CloudProjectFileCache>();

		private CloudSaveTransition SaveTransition =>
			cloudSaveTransition ??= ContainerFactoryBase.Container.Resolve<CloudSaveTransition>();

		private void ProjectFile_TitleChanged(object sender, EventArgs e)
		{
			if (ProjectFile.Current != null)
			{
				// The caption is refreshed on a title change only for new files or files the cloud
				// cache tracks.
				if (ProjectFile.Current.IsNew || FileCache.IsCloudTracked(ProjectFile.Current.FileName))
					UpdateCaption();
			}
		}

		private void ProjectFile_SlideTimeChanged(object sender, SlideEventArgs e)
		{
			ExSlideView?.UpdateTimeline(e.Slide);
		}

		private void ProjectFile_SceneRemoved(object sender, SceneEventArgs e)
		{
			// Every slide in the removed scene is closed; slides that are not ISlidePage pass null
			// to CloseSlidePage.
			CloseSlideTabsForScene(e.Scene);
			foreach (ISlide slide in e.Scene.Slides)
			{
				CloseSlidePage(slide as ISlidePage);
			}
		}

		private void ProjectFile_SlideBackgroundChanged(object sender, SlideEventArgs e) => Stage?.SlideBackgroundChanged(e.Slide);

		private void ProjectFile_ShowGridChanged(object sender, EventArgs e)
		{
			if (ProjectProvider.Current != null)
			{
				if (ExSlideView != null)
				{
					// The sender is cast to ProjectFile, and the grid setting is read from its
					// project. The ribbon command is then updated so the toggle matches.
					ExSlideView.ShowGrid = ((ProjectFile)sender).Project.ShowGrid;
				}
				var showGridCommand = Command.GetCommand<RibbonShowGridlinesCommand>();
				showGridCommand.Update();
			}
		}

		private void ProjectFile_Loaded(object sender, FileEventArgs e)
		{
			var projfile = sender as ProjectFile;
			if (projfile != null)
			{
				// Once the window handle exists, Bind is queued on the UI thread, and the project
				// is checked again because it may be null by the time the call runs. Without a
				// handle BeginInvoke cannot be used, so Bind runs at once.
				if (IsHandleCreated)
				{
					BeginInvoke(new Action(() =>
					{
						if (projfile.Project == null)
							return;

						Bind(projfile.Project);
					}));
				}
				else
				{
					Bind(projfile.Project);
				}
			}
		}

		private void ProjectFile_ShowGuidesChanged(object sender, EventArgs e)
		{
			if (ProjectProvider.Current != null)
			{
				if (ExSlideView != null)
				{
					ExSlideView.ShowGuides = ((ProjectFile)sender).Project.ShowGuides;
				}
				RibbonShowGuidesCommand showGuidesCommand = Command.GetCommand<RibbonShowGuidesCommand>();
				showGuidesCommand.Update();
			}
		}

		private void ProjectFile_LockGuidesChanged(object sender, EventArgs e)
		{
			if (ProjectProvider.Current != null)
			{
				// Only the stage's guide lock is set here; the ribbon commands are not updated.
				if (ExSlideView?.Stage != null)
					ExSlideView.Stage.LockGuides = ((ProjectFile)sender).Project.LockGuides;
			}
		}

		private void ProjectFile_Progress(object sender, Zaldaren.ComponentModel.ProgressEventArgs e)
		{
			ProjectFile projfile = sender as ProjectFile;
			if (projfile != null)
			{
				// Progress goes to the preview view only in Preview with a player-task context, to
				// the start page in Start view, and to ProjectProgress in every other case.
				if (View == Views.Preview && e.Context is IPlayerTaskState)
					PreviewView.ShowProgress(projfile.Project, e);
				else if (View == Views.Start)
					StartPage.ShowProgress(projfile.Project, e);
				else
					ProjectProgress(projfile.Project, e);
			}
		}

		private void ProjectFile_DirtyChanged(object sender, EventArgs e)
		{
			if (sender is ProjectFile)
			{
				// The caption is updated for every dirty-state change raised by a ProjectFile.
				UpdateCaption();
			}
		}

		/// <summary>
		/// Invoked after any tab is clicked, triggers a redraw of the divider between side panels and the outer edge of the slide editing canvas.
		/// </summary>
		private void RightPanelTabControl_TabChanged(object sender, EventArgs e)
		{
			ExSlideView.RightSplitter?.Invalidate();
		}

		private void ShowPreviewProgress()
		{
			// Runs only while the preview is hidden and a project is open; it shows preview
			// progress and hides the project panel.
			if (!previewView.Visible && ProjectProvider.Current != null)
			{
				previewView.ShowProgress();
				panelProject.Hide();
				UpdateCaption();
			}
		}

		#endregion

		#region cloud

		/// <summary>
		/// Resolved lazily from the container and cached, just like FileCache and SaveTransition.
		/// </summary>
		private CloudProjectSync CloudSync => cloudProjectSync ?? (cloudProjectSync = ContainerFactoryBase.Container.Resolve<CloudProjectSync>());
		private ICloudProjectAvailability CloudProjectAvailability => cloudProjectAvailability ?? (cloudProjectAvailability = ContainerFactoryBase.Container.Resolve<ICloudProjectAvailability>());
		private CloudRecentProjects CloudRecentProjects { get; set; }

		private IDesktopServiceConfiguration ServiceConfiguration => desktopServiceConfiguration ??= ContainerFactoryBase.Container.Resolve<IDesktopServiceConfiguration>();

		#endregion cloud

		private void ProjectFile_Saved(object sender, FileEventArgs e)
		{
			// While the path is in a save transition only the caption changes: the title is not
			// recorded, the MRU list is not touched and no analytics are sent.
			if (SaveTransition.IsTransitioning(e.FilePath))
			{
				UpdateCaption();
				return;
			}

			var projfile = sender as ProjectFile;
			CloudRecentProjects?.RememberSavedTitle(e.FilePath, (projfile?.Project as Project)?.Title);
			// Templates are kept out of the recently-used list, but their saves are still tracked.
			if (!projfile.IsTemplate)
			{
				// Save in most recent used folders
				AddToMru(e.FilePath);
				RefreshMru();
			}

			UpdateCaption();

			Zaldaren.Instances.Analytics.Track(
				"project-save", 
				CreateAnalyticsProperties("project-save"));
		}

		private void ProjectFile_SaveFailed(object sender, FileEventArgs e)
		{
			// A failure is tracked under the same event name as a save; passing the exception sets
			// is-failed and adds the exception's event data.
			Zaldaren.Instances.Analytics.Track(
				"project-save", 
				CreateAnalyticsProperties("project-save", e.LastException));
		}

		private void TimelineService_TimeManagerChanged(object sender, TimeManagerChangedEventArgs e)
		{
			UpdateEditingContext();
		}

		private void ProjectFile_ShapeSelected(object sender, SlideShapeSelectedEventArgs e)
		{
			UpdateEditingContext();
		}

		private void ProjectFile_SlideRemoved(object sender, SlideEventArgs e)
		{
			CloseSlideTab(e.Slide);
			CloseSlidePage(e.Slide as ISlidePage);
		}

		/// <summary>
		/// Binds the UI / Event handlers to the various parts of the App.
		/// </summary>
		private void Bind(IProject project)
		{
			// Handlers from the previous project are removed first, so events are not wired twice.
			UnBind();

			// Keep track of if this is a new Project File.
			project.ProjectFile.IsDirty = project.ProjectFile.IsNew || project.ProjectFile.LegacyProject;

			UpdateCaption();

			ExSlideView?.NotesTextBox?.UpdateColorSchemeFromPlayerData(project.PlayerData, ProjectProvider.CurrentSlide as IPlayerTranscript);

			// Set the initial scene.
			if (ProgramState.Story.Scenes.Count > 0)
			{
				// The scene is set before the slide view is bound and given the current slide.
				ProgramState.CurrentScene = SetStartingScene();
			}

			ExSlideView.Bind();

			ExSlideView.Slide = (IShapeContainer)ProgramState.CurrentSlide;

			RefreshSlideView();

			// Both the project's and the form's undo histories are cleared, so the newly bound
			// project starts with empty history.
			ProjectFile.Current?.UndoManager?.Clear();
			UndoManager?.Clear();

			//
			// Refresh the StoryBoard:
			//
			StoryBoard?.Bind(project);

			if (SlidesListSidePanel != null)
				SlidesListSidePanel.Story = project as Story;

			// Mark the story dirty if it was recovered, repaired, new or legacy
			ProgramState.StoryFile.IsDirty = ProgramState.StoryFile.AutoRecovered ||
			                                 ProgramState.StoryFile.Repaired || ProgramState.StoryFile.IsNew ||
			                                 ProgramState.StoryFile.LegacyProject;
			
			if (!ProgramState.StoryFile.IsNew)
			{
				// Only track a project-open analytics event if we are not adding a new file.
				Zaldaren.Instances.Analytics.Track(
					"project-open",
					CreateAnalyticsProperties("project-open"));
			}
		}

		/// <summary>
		/// Counts scenes, slides, layers and shapes for the open project and adds project, file and
		/// feature properties that depend on the event name. Any exception inside is reported
		/// silently and an empty dictionary is returned, so callers always receive a dictionary.
		/// </summary>
		private Dictionary<string, object> CreateAnalyticsProperties(
			string analyticsEvent,
			Exception lastException = null)
		{
			try
			{
				IProject project = ProjectFile.Current.Project;
				IReadOnlyList<IScene> scenes = project.GetAllScenes();
				int totalSlidesCount = 0;
				int totalLayersCount = 0;
				int totalShapesCount = 0;
				// 360° media variable counts are gathered only for project-save.
				bool is360MediaPropsNeeded = analyticsEvent == "project-save";
				int total360MediaVariableCount = 0;
				int visited360MediaVariableCount = 0;
				foreach (IScene scene in scenes)
				{
					totalSlidesCount += scene.Slides.Count;
					foreach (ISlide slide in scene.Slides)
					{
						// Shapes on layers go into the 360° counts below, but totalShapesCount
						// counts only each slide's own Shapes.
						totalLayersCount += slide.SubSlides.Count;
						totalShapesCount += slide.Shapes.Count;

						if (is360MediaPropsNeeded)
						{
							AddThreeSixtyDegreeMediaVariableCounts(
								slide,
								ref total360MediaVariableCount,
								ref visited360MediaVariableCount);

							foreach (ISubSlide layer in slide.SubSlides)
							{
								AddThreeSixtyDegreeMediaVariableCounts(
									layer,
									ref total360MediaVariableCount,
									ref visited360MediaVariableCount);
							}
						}
					}
				}

				IList<PlayerGlossaryTerm> glossaryTerms = project.PlayerData.Glossary.Terms;
				// For three terms with definitions 10, 20 and 30 characters long, the sum is 60
				// and the average below is 20.0; with no terms the average is 0, which avoids a
				// division by zero.
				int valueSliceOfTotalGlossaryLength =
					glossaryTerms.Sum(t => t.Definition.Length);

				var trackingProperties = new Dictionary<string, object>
				{
					{"project-id", ProgramState.Story.Guid.ToString()},
					{
						"auto-recovered",
						ProgramState.StoryFile.AutoRecovered.ToString()
					},
					{
						"legacy-project",
						ProgramState.StoryFile.LegacyProject.ToString()
					},
					{
						"project-file-size-bytes",
						ProjectFile.Current.FileSizeInBytes
					},
					{"scene-count", scenes.Count},
					{"slide-count", totalSlidesCount},
					{"shape-count", totalShapesCount},
					{"trigger-using-new-workflow", true},
					{"variable-count", ProjectFile.Current.Variables.Count},
					{"layer-count", totalLayersCount},
					{"rendering-engine", project.RenderingEngineType.ToString()},
					{
						"text-to-speech-shapes-count",
						project.TextToSpeechShapesCount.ToString()
					},
					{"ai-sounds-count", project.AiSoundsCount.ToString()},
					{"glossary-average-definition-length", glossaryTerms.Count == 0 ? 0d : (double)valueSliceOfTotalGlossaryLength / glossaryTerms.Count},
					{"glossary-total-items", glossaryTerms.Count},
					{"project-file-creation-time", ProgramState.StoryFile.Properties.Created.ToString()},
					{
						"project-file-version",
						ProgramState.StoryFile.Properties.OpenedVersion.StartsWith("1.", StringComparison.Ordinal)
							? "1.0" // Artificially return a version of 1.0 for all Storyline 360 Projects
							: ProgramState.StoryFile.Properties.OpenedVersion
					},
					{"project-product-version", ProgramState.StoryFile.EnvironmentOperations.AssemblyVersion},
					{"project-product-last-modified-version", ProgramState.StoryFile.FileProperties.AppVersion},
					{"player-menu-order-changed-by-user", ProgramState.Story.TableOfContents.ItemOrderChangedByUser},
					{"file-name-hash", ProgramState.Story.ProjectFile.FileNameHash},
				};

				if (project.IsMultiLanguageProject)
				{
					trackingProperties.Add("project-is-multilanguage", true);
					trackingProperties.Add("localization-project-id", project.LocalizationProjectId);
				}

				if (TriggersSidePanelV2 != null)
				{
					trackingProperties.Add("trigger-panel-view", TriggersSidePanelV2.ViewModeAnalyticsString);
				}
				
				if (analyticsEvent == "project-open" || analyticsEvent == "project-save")
				{
					trackingProperties.Add("is-localization-demo-file", ProgramState.Story.IsLocalizationDemoFile);
				}

				if (analyticsEvent == "project-save")
				{
					// Dictionary.Add throws on a duplicate key, so a key that repeats an earlier
					// one sends the whole call to the catch and returns an empty dictionary.
					foreach ((string key, object value) in SlideNumbersAnalytics.Get(ProgramState.Story.Variables))
					{
						trackingProperties.Add(key, value);
					}

					var manifestFeatures = string.Join(",", ProgramState.StoryFile.SavedReferencedFeatures);
					trackingProperties.Add("manifest-features", manifestFeatures);

					var enabledFeatures = string.Join(
						",",
						Features.AllFeatures.Where(feature => feature.IsAvailable()).Select(feature => ((IFeature)feature).FeatureName));

					trackingProperties.Add("enabled-features", enabledFeatures);
				}

				if (is360MediaPropsNeeded)
				{
					trackingProperties.Add("360media-total-variable-ref-count", total360MediaVariableCount);
					trackingProperties.Add("360media-visited-variable-ref-count", visited360MediaVariableCount);
				}

				// is-failed is always present. On failure, each key the exception supplies is
				// added alongside the others.
				var isFailed = lastException != null;
				
				trackingProperties.Add("is-failed", isFailed);

				if (isFailed)
				{
					foreach (KeyValuePair<string, object> kvp in lastException.ExtractEventData())
					{
						trackingProperties.Add(kvp.Key, kvp.Value);
					}
				}

				return trackingProperties;
			}
			catch (Exception ex)
			{
				Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
				return new Dictionary<string, object>();
			}
		}

		/// <summary>
		/// For each 360° image shape, adds the use counts of its total and visited variables, found
		/// by their Guids. The ref counters let the caller add up the slide and all of its layers.
		/// </summary>
		private void AddThreeSixtyDegreeMediaVariableCounts(
			ISlideBase slide,
			ref int totalVariableCount,
			ref int visitedVariableCount)
		{
			foreach (IThreeSixtyDegreeImageShape threeSixtyDegreeImageShape in
				slide.Shapes.OfType<IThreeSixtyDegreeImageShape>())
			{
				totalVariableCount +=
					ProjectFile.Current.Variables.Find(threeSixtyDegreeImageShape.TotalVariableGuid).UseCount;

				visitedVariableCount +=
					ProjectFile.Current.Variables.Find(threeSixtyDegreeImageShape.VisitedVariableGuid).UseCount;
			}
		}

		#region Notify Icon Methods

		private void ShowNotifyIcon(bool show)
		{
			// Off the UI thread, Invoke waits for the call to run on that thread before setting
			// the icon's visibility.
			if (InvokeRequired)
				this.Invoke(new ShowNotifyIconHandler(ShowNotifyIcon), show);
			else
				NotifyIcon.Visible = show;
		}

		private void notifyIcon_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicking the tray icon stops the recording.
			StopRecordingCommand command = Command.GetCommand<StopRecordingCommand>();
			command.Execute();
		}

		#endregion

		private void sb_MultiSelectionChanged(object sender, EventArgs e)
		{
			// A change in multi-selection refreshes the side panels, the same as
			// SlideSidePanel_Updated.
			UpdateSidePanels();
		}
	}
}
