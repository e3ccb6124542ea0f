/*
 * Window-level behaviour of the main editor form: it routes focus and select-all to whichever
 * panel or editor is active, builds the bottom accessibility-checker panel, opens question bank
 * tabs, creates, opens and tears down projects, and switches between the start page, preview and
 * project views. Project lifetime goes through ProjectFile.Current: a new file is made current
 * first, and the previous one is disposed only once the new one is in place, or restored if
 * opening fails. Open slide tabs are kept per project under the current user's registry;
 * CloseSlidePages calls SaveTabs to write them, and LoadTabs reads them back. The ribbon's editing
 * context follows the view and the kinds of the selected shapes. The start page and the project
 * panel show or hide the ribbon and status bar in opposite directions, and leaving the start page
 * clears the undo history.
 */
#nullable enable
using Zaldaren.Capture.InputEvents.Helper;
using Zaldaren.Capture.Recording;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.InteropServices;
using ElbeLia.CloudManager;
using ElbeLia.Commands;
using ElbeLia.Commands.Accessibility;
using ElbeLia.Controls;
using ElbeLia.Forms.InsertSlide;
using ElbeLia.Quiz;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.Windows.Forms.Controls.CollapsiblePanel;
using ICSharpCode.AvalonEdit;
using TextEditor = ICSharpCode.AvalonEdit.TextEditor;
using Action = System.Action;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ElbeLia.Forms
{
    public sealed partial class exMainForm : MainForm, IRecordingMainForm, ISynchronizeInvoke, ILoadable, ILoadableProvider, ISubscriptionApplication
    {
        public bool FocusRightSidePanel(ICommand sidePanelCommand)
        {
            // Invoke blocks until the UI thread runs this same method, so a call from any thread
            // gets the real result; the cast unboxes the bool that Invoke returns.
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new Func<ICommand, bool>(this.FocusRightSidePanel), new object[]
                {
                    sidePanelCommand
                });
            }
            // Returns false when the right panel tab control has not been created.
            return this.rightPanelTabControl?.FocusSidePanel(sidePanelCommand) ?? false;
        }

        public void ToggleFocusBottomPanel(ICommand bottomPanelCommand, string sourceForAnalytics)
        {
            // Analytics are recorded even when the bottom panel is null and the toggle is skipped.
            // The saved OpenAccessibilityCheckerFloated flag, which the PageDockedOrFloated
            // handler keeps equal to the panel's collapsed state, is passed on to the panel.
            this.TrackAccessibilityCheckerOpenedAnalytics(bottomPanelCommand, sourceForAnalytics);
            this.closablePinnableBottomPanel?.ToggleFocusPanelTab(bottomPanelCommand, Workspace.OpenAccessibilityCheckerFloated);
        }

        public void OpenBottomPanel(ICommand bottomPanelCommand, string sourceForAnalytics)
        {
            this.TrackAccessibilityCheckerOpenedAnalytics(bottomPanelCommand, sourceForAnalytics);
            // Same pattern as the toggle above, but the panel is only asked to open; analytics are
            // still recorded first.
            this.closablePinnableBottomPanel?.TryOpenBottomPanel(bottomPanelCommand, Workspace.OpenAccessibilityCheckerFloated);
        }

        public void NotifyTabVisibilityChanged(bool shouldFocusRibbon = true)
        {
            // Guards against re-entry: if PerformViewChange leads back here, the nested call
            // returns at once instead of recursing.
            if (this.performingViewChange)
            {
                return;
            }
            this.performingViewChange = true;
            try
            {
                this.PerformViewChange(0, 0, shouldFocusRibbon);
            }
            finally
            {
                // Reset in finally so that an exception from PerformViewChange does not leave
                // every later notification ignored.
                this.performingViewChange = false;
            }
        }

        /// <summary>
        /// Selects the ribbon tab of the secondary editing context named <paramref name="reference"/>
        /// (such as "Dial"), when that tab is shown.
        /// </summary>
        public void SelectSecondaryEditingContextTab(string reference)
        {
            foreach (Zaldaren.Windows.Forms.Ribbon.RibbonTab tab in this.Ribbon.Tabs)
            {
                // Only the first matching tab whose command is present and visible is selected; a
                // hidden tab or a null command is skipped, and no match leaves the selection
                // unchanged.
                if (tab.SecondaryEditingContextReference == reference && tab.Command is { Visible: true })
                {
                    this.Ribbon.SelectTab(tab.Command);
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the bottom tab control once the issue list view exists. The checker tab is added
        /// only when the view is a WPF element; otherwise the panel gets an empty tab control and
        /// bottomPanelContentMinimumHeight keeps its previous value. The three handlers keep the
        /// panel's collapsed state, its title, the saved float flag and the timeline's minimized
        /// state in step with the tabs.
        /// </summary>
        void SetupBottomPanel(IAccessibilityIssueListView accessibilityIssueListView)
        {
            ClosablePinnableBottomTabControl closablePinnableBottomTabControl = new ClosablePinnableBottomTabControl();
            this.closablePinnableBottomPanel.TabControl = closablePinnableBottomTabControl;
            this.accessibilityIssueList = accessibilityIssueListView;
            // The list is told the panel's current collapsed state right away, before any
            // CollapsedChanged event has fired.
            this.accessibilityIssueList.NotifyCollapsedChanged(this.closablePinnableBottomPanel.Collapsed);
            System.Windows.FrameworkElement frameworkElement = this.accessibilityIssueList as System.Windows.FrameworkElement;
            int hostMinHeight = 0;
            if (frameworkElement != null)
            {
                // WPF MinHeight is in device-independent units; it is rounded up and scaled to
                // this form's DPI, so the WinForms host is never shorter than the element asks
                // for.
                hostMinHeight = this.LogicalToDeviceUnits((int)Math.Ceiling(frameworkElement.MinHeight));
                System.Windows.Forms.Integration.ElementHost elementHost = new System.Windows.Forms.Integration.ElementHost
                {
                    Child = frameworkElement,
                    BackColor = this.closablePinnableBottomPanel.BackColor,
                    MinimumSize = new Size(1185, hostMinHeight)
                };
                closablePinnableBottomTabControl.AddTab(ElbeLia.Properties.Resources.AccessibilityCheckerPanelName, elementHost, Command.GetCommand<AccessibilityCheckerTabPageCommand>(), "AccessibilityCheckerTabState");
                // Chrome height is the tab control's height minus its display area, plus the tab
                // strip height. For example, a 300-pixel control with a 260-pixel display area and
                // a 24-pixel strip gives 64, so the content minimum becomes the host's minimum
                // height plus 64.
                int tabChromeHeight = closablePinnableBottomTabControl.Height - closablePinnableBottomTabControl.DisplayRectangle.Height + closablePinnableBottomTabControl.TabControlTabStripHeight;
                this.bottomPanelContentMinimumHeight = elementHost.MinimumSize.Height + tabChromeHeight;
            }
            // The collapsed title is taken from the tab control now, and again each time a page
            // docks or floats.
            this.closablePinnableBottomPanel.Text = closablePinnableBottomTabControl.CollapsedTitle;
            closablePinnableBottomTabControl.PageDockedOrFloated += delegate (object _, FloatableTabPageEventArgs args)
            {
                this.closablePinnableBottomPanel.Text = closablePinnableBottomTabControl.CollapsedTitle;
                if (closablePinnableBottomPanel.Collapsed)
                {
                    this.closablePinnableBottomPanel.Invalidate();
                }
                // flag is true while the control still holds pages. An expanded panel with no
                // pages collapses and a collapsed panel with pages expands, so afterwards
                // Collapsed always equals !flag.
                bool flag = closablePinnableBottomTabControl.TabPages.Count > 0;
                if (!closablePinnableBottomPanel.Collapsed && !flag)
                {
                    this.closablePinnableBottomPanel.Collapsed = true;
                }
                else if (closablePinnableBottomPanel.Collapsed & flag)
                {
                    this.closablePinnableBottomPanel.Collapsed = false;
                }

                this.closablePinnableBottomPanel.NotifyPageDockedOrFloated(args.FloatableTabPage);
                // Saved after the sync above, the float flag is true exactly when no page remains
                // in the control.
                Workspace.OpenAccessibilityCheckerFloated = closablePinnableBottomPanel.Collapsed;
            };
            closablePinnableBottomTabControl.PageClosed += delegate (object _, FloatableTabPageEventArgs args)
            {
                // Closing a page only notifies the panel; unlike docking or floating, it does not
                // resync Collapsed, the title or the saved flag.
                this.closablePinnableBottomPanel.NotifyPageDockedOrFloated(args.FloatableTabPage);
            };
            this.closablePinnableBottomPanel.Controls.Add(closablePinnableBottomTabControl);
            closablePinnableBottomTabControl.Dock = DockStyle.Fill;
            this.closablePinnableBottomPanel.CollapsedChanged += delegate (object _, EventArgs __)
            {
                bool collapsed = this.closablePinnableBottomPanel.Collapsed;
                if (collapsed)
                {
                    // On collapse, the timeline is unminimized only if it was not minimized when
                    // the panel last opened; a stored true, or null because the panel never
                    // opened, leaves it as it is. Example: the timeline is expanded and the panel
                    // opens, so false is stored and the timeline is minimized; when the panel
                    // collapses, the timeline expands again.
                    bool? timelineMinimizedOnBottomPanelOpen = this.timelineMinimizedOnBottomPanelOpen;
                    bool flag = false;
                    if ((timelineMinimizedOnBottomPanelOpen.GetValueOrDefault() == flag) && (timelineMinimizedOnBottomPanelOpen != null))
                    {
                        this.SlideView.TimelineMinimized = false;
                    }
                }
                else
                {
                    // Opening remembers the timeline state before minimizing it. The stored value
                    // is not cleared after a restore, so it stays until the next opening
                    // overwrites it.
                    this.timelineMinimizedOnBottomPanelOpen = new bool?(this.SlideView.TimelineMinimized);
                    this.SlideView.TimelineMinimized = true;
                }
                // The ribbon's accessibility checker command is refreshed after every collapse
                // change.
                Command.GetCommand<RibbonAccessibilityCheckerCommand>().Update(null);
            };
        }

        /// <summary>
        /// Collapses the expanded bottom panel when the mouse is strictly between the ribbon's
        /// bottom edge and the splitter's top edge, measured in this form's client coordinates.
        /// </summary>
        void CollapseBottomPanelIfOutside()
        {
            // Maps a control's client area through screen coordinates into this form's client
            // coordinates, so it can be compared with the mouse point.
            Rectangle GetClientBounds(Control control) => this.RectangleToClient(control.RectangleToScreen(control.ClientRectangle));

            if (this.closablePinnableBottomPanel.Collapsed)
            {
                return;
            }

            Point point = this.PointToClient(Control.MousePosition);
            if (point.Y <= GetClientBounds(this.Ribbon).Bottom)
            {
                return;
            }

            if (point.Y >= GetClientBounds(this.closablePinnableBottomPanelSplitter).Top)
            {
                return;
            }

            // For a pinned panel this assigns false, which leaves the already-expanded panel open.
            this.closablePinnableBottomPanel.Collapsed = !this.closablePinnableBottomPanel.Pinned;
        }

        public override void FocusTextEditor(IClipboard copyableEditor)
        {
            // Only AvalonEdit text editors become the focused editor; any other IClipboard, or
            // null, leaves FocusedTextEditor unchanged.
            TextEditor textEditor = copyableEditor as TextEditor;
            if (textEditor != null)
            {
                this.FocusedTextEditor = textEditor;
            }
        }

        public override void SelectAll()
        {
            // Targets are tried in a fixed priority: the comments panel, slide notes, a panel text
            // box, the focused text editor, slide commands in view 11, and finally the current
            // slide's objects. The first target that applies handles the command and the rest are
            // skipped.
            if (this.CommentsPanelHasFocus)
            {
                this.CommentsSidePanel.SelectAll();
                return;
            }
            if (this.SlideView != null && this.SlideView.EditingNote)
            {
                this.SlideView.NotesTextBox.SelectAll();
                return;
            }
            if (this.PanelTextBoxHasFocus)
            {
                this.FocusedPanelTextBox.SelectAll();
                return;
            }
            if (this.TextEditorHasFocus)
            {
                this.FocusedTextEditor.SelectAll();
                return;
            }
            bool inSlideView = this.View == 11;
            if (inSlideView)
            {
                ISlideCommands slideCommands = FormatterContext.ClipboardBinding as ISlideCommands;
                if (slideCommands != null)
                {
                    slideCommands.SelectAll();
                    return;
                }
            }
            // Reached in view 11 when the clipboard binding is not ISlideCommands, and in every
            // other view.
            ISlideBase slideBase = ProjectProvider.CurrentSlideBase;
            if (slideBase != null)
            {
                bool stageCanFocus = this.Stage != null && this.Stage.CanFocus;
                if (stageCanFocus)
                {
                    // The stage takes focus first when it can, and the slide's objects are
                    // selected either way; with no current slide, nothing happens.
                    this.Stage.Focus();
                }
                slideBase.SelectAll(SelectionReason.SelectAll);
            }
        }

        public QuestionBanksTabPage GetQuestionBankPage(IQuestionBankScene questionBank)
        {
            // Matches the question bank by reference and returns the first page showing it, or
            // null when no tab does.
            foreach (object obj in this.TabControl.TabPages)
            {
                QuestionBanksTabPage result;
                if ((result = (obj as QuestionBanksTabPage)) != null && result.QuestionBank == questionBank)
                {
                    return result;
                }
            }
            return null;
        }

        public void ShowQuestionBanksPage(IQuestionBankScene questionBank)
        {
            QuestionBanksTabPage questionBanksTabPage = this.GetQuestionBankPage(questionBank);
            // There is at most one page per question bank through this path: an existing page is
            // reused and only selected.
            bool flag = questionBanksTabPage == null;
            if (flag)
            {
                questionBanksTabPage = this.CreateQuestionBanksPageInstance(questionBank);
                this.TabControl.TabPages.Add(questionBanksTabPage);
            }
            this.TabControl.SelectedPage = questionBanksTabPage;
            // Both showing and hiding notify a view change; hiding does so only when a page was
            // actually closed.
            this.NotifyViewChanged();
        }

        public void HideQuestionBanksPage(IQuestionBankScene questionBank)
        {
            QuestionBanksTabPage questionBanksPage = this.GetQuestionBankPage(questionBank);
            bool flag = questionBanksPage != null;
            if (flag)
            {
                this.TabControl.ClosePage(questionBanksPage);
                this.NotifyViewChanged();
            }
        }

        public void HideForCapture()
        {
            // Does nothing when the window is already hidden, so the animation setting is left
            // alone.
            if (!this.Visible)
            {
                return;
            }
            // The window is hidden with the system minimize/maximize animation turned off, and the
            // setting is turned back on only after a fixed 300 ms pause on the calling thread.
            MinimizeAnimationHelper.SetMinimizeMaximizeAnimation(false);
            this.Hide();
            Thread.Sleep(300);
            MinimizeAnimationHelper.SetMinimizeMaximizeAnimation(true);
        }

        public void RedockAllWindows()
        {
            // Each panel that exists is asked to redock its floating windows; a null panel is
            // skipped.
            this.SidePanel?.RedockAllWindows();
            this.sidePanelComments?.RedockAllWindows();
            this.sidePanelAi?.RedockAllWindows();
            this.ExSlideView?.RedockAllWindows();
            this.SlidesListSidePanel?.RedockAllWindows();
            this.ClosablePinnableBottomPanel?.RedockAllWindows();
        }

        public override Zaldaren.Design.Controls.CustomTabPage GetSlidePage(ISlidePage slide) => this.TabControl.GetSlidePage(slide);

        public override bool NewProject()
        {
            // Loading is announced before anything else. Suspend is paired with Resume in the
            // finally block, which also runs when NewInstance fails and the method returns false
            // early.
            ProjectFileBase<Zaldaren.Design.IProject>.NotifyBeginLoading();
            bool result2;
            using (new WaitCursor())
            {
                Suspend();
                try
                {
                    // NewInstance disposes any previous project and makes an empty file current;
                    // Create then initializes that file.
                    bool result = this.NewInstance();
                    if (!result)
                    {
                        return false;
                    }
                    if (ProjectFile.Current.Create(null))
                    {
                        // A project created with no slides gets one intro slide, a default
                        // question bank, and intro names for its scene and slide. Undo
                        // registration is off for these steps, so none of them is recorded in the
                        // undo history.
                        if (ProjectProvider.CurrentScene.Slides.Count == 0)
                        {
                            using (UndoManager?.DisableUndoRegistration())
                            {
                                // Its state was last worked out before the project existed.
                                var newSlide = Command.GetCommand<ElbeLia.Commands.NewSlideCommand>();
                                newSlide.Update();
                                newSlide.Execute(Array.Empty<object>());
                                StoryFile.CurrentProject.QuizManager.CreateDefaultQuestionBank();

                                ProjectProvider.CurrentScene.Name = ElbeLia.Properties.Resources.IntroSceneName;
                                ProjectProvider.CurrentScene.Slides.First<ISlide>().Name = Zaldaren.Design.Properties.Resources.IntroSlideName;
                            }
                        }
                        // The Feedback master of the theme named Accessible, when that theme and
                        // master exist, is duplicated into the current slide's master collection
                        // and set as the project's default Feedback master. The null-conditional
                        // also skips evaluating the argument, so currentSlide is not read when no
                        // such master exists.
                        IMasterSlide themeId = ThemesProvider.Current.GetThemeByName("Accessible")?.GetMasterForRole("Feedback");
                        ISlide currentSlide = ProjectProvider.CurrentSlide;
                        IMasterSlide masterSlide = themeId?.Duplicate(currentSlide.MasterSlide.MasterSlides);
                        if (masterSlide != null)
                        {
                            // Preserve is cleared and the name is set on the duplicate only, not
                            // on the theme's own master.
                            masterSlide.Preserve = false;
                            masterSlide.Name = Zaldaren.Resources.Properties.Resources.Accessible;
                            ProjectProvider.Current.SetDefaultMasterSlide("Feedback", masterSlide);
                        }
                        Command.NotifyCurrentProjectChanged();
                        result2 = true;
                    }
                    else
                    {
                        result2 = false;
                    }
                }
                finally
                {
                    Resume();
                }
            }
            return result2;
        }

        public override OpenResult OpenProject(string fileName, bool forceUpgrade = false)
        {
            // When cloud projects are possible, a cloud-managed file is prepared first; if
            // preparation is refused, the open ends with Cancel before any project state changes.
            if (this.CloudProjectAvailability.IsPossible &&
                CloudProjectFileCache.TryGetManagedProjectId(fileName, out string projectId))
            {
                CloudProjectOpener projectOpener =
                    Autofac.ResolutionExtensions.Resolve<CloudProjectOpener>(Zaldaren.Configuration.ContainerFactoryBase.Container);
                if (!projectOpener.PrepareToOpen(projectId, fileName))
                {
                    return OpenResult.Cancel;
                }
            }

            OpenResult result;
            // Command events stay suspended for the whole swap and resume in finally, whatever the
            // outcome.
            Command.SuspendEvents();
            try
            {
                ProjectFile currentProjectFile = ProjectFile.Current;
                ProjectFile projectFile = ProjectFile.ProjectRules.CreateProjectFile();
                // The new file becomes current before loading, while currentProjectFile keeps the
                // previous one so it can be restored if the open fails.
                ProjectFile.Current = projectFile;
                result = projectFile.LoadFromFile(fileName, false, forceUpgrade);
                switch (result)
                {
                    case OpenResult.Success:
                        projectFile.Assets.Preload();

                        // A file with the default template extension, compared case-insensitively,
                        // is flagged as a template; templates are not added to the recent list and
                        // skip the missing-font check.
                        projectFile.IsTemplate = EnvironmentSettings.DefaultTemplateExt.Equals(Path.GetExtension(fileName), StringComparison.OrdinalIgnoreCase);
                        if (!projectFile.IsTemplate)
                        {
                            AddToMru(fileName);
                            Command.GetCommand<CheckMissingFontsCommand>().Execute(new object[] { projectFile.Project });
                        }
                        // If the current project was cleared during the steps above, the result
                        // turns to Cancel, and the failure branch below disposes the new file and
                        // restores the previous one.
                        if (ProjectFile.Current == null)
                        {
                            result = OpenResult.Cancel;
                        }
                        else
                        {
                            // Only after the new file has loaded are the previous project's
                            // auto-recovery files deleted and the project disposed, inside one
                            // batch operation on the new project.
                            if (currentProjectFile != null)
                            {
                                using (new BatchOperation("Close", projectFile.Project, true, "OpenProject"))
                                {
                                    // Saved or let go: its recovery copies go with it.
                                    ProjectFile.DeleteAutoRecoveryFiles(currentProjectFile.FileName);
                                    currentProjectFile.Dispose();
                                }
                            }
                            // A freshly opened project starts out unmodified.
                            projectFile.IsDirty = false;
                        }
                        break;

                    case OpenResult.NoSortIndex:
                        {
                            // A file without a sort index is not opened: the open reports Cancel.
                            // (Splitting such a multi-language project has no helper in this
                            // version, and no loader of this version returns this result.)
                            result = OpenResult.Cancel;
                            break;
                        }
                }

                // Success notifies listeners once, after the old project is gone. Any other
                // result, including NoSortIndex turned into Cancel, disposes the new file and
                // makes the previous one current again.
                if (result == OpenResult.Success)
                {
                    Command.NotifyCurrentProjectChanged();
                }
                else
                {
                    projectFile.Dispose();
                    ProjectFile.Current = currentProjectFile;
                }
            }
            finally
            {
                Command.ResumeEvents();
            }
            return result;
        }

        public override bool NewInstance()
        {
            // The stage preview is hidden before the swap. The old project is disposed and the
            // change announced only when one existed; the result reports whether a new file became
            // current.
            this.HideStagePreview();
            ProjectFile current = ProjectFile.Current;
            ProjectFile.Current = ProjectFile.ProjectRules.CreateProjectFile();
            bool flag = current != null;
            if (flag)
            {
                current.Dispose();
                Command.NotifyCurrentProjectChanged();
            }
            return ProjectFile.Current != null;
        }

        public override void CloseSlidePages()
        {
            // Tabs are saved first because SaveTabs reads the pages still open in TabControl.
            SaveTabs(ProjectFile.Current);
            TabControl.ClosePages();
            // Question bank pages are closed separately, after ClosePages.
            foreach (object obj in TabControl.TabPages)
            {
                QuestionBanksTabPage questionBanksTabPage;
                if ((questionBanksTabPage = (obj as QuestionBanksTabPage)) != null)
                {
                    TabControl.ClosePage(questionBanksTabPage);
                }
            }
        }

        public override bool NewProject(string templateFileName)
        {
            // The template is copied to a fresh temp path and the copy is opened, not the template
            // file itself. The temp path is deleted first because File.Copy without overwrite
            // throws when the target exists.
            string tempFileName = FileEnvironmentSettings.GetTempFileName();
            File.Delete(tempFileName);
            File.Copy(templateFileName, tempFileName);
            if (!this.templateFileOpener.Open(tempFileName))
            {
                return false;
            }
            // Content the opened copy brought is cleared: its scenes, the current scene, variables
            // of the ReservedContentLocation type, and the undo history. The project is then
            // marked clean.
            ProjectProvider.Current.Scenes.Clear();
            ProjectProvider.Current.Scene = null;
            ProjectProvider.Current.Variables.RemoveAll((IVariable v) => v.VariableType == VariableType.ReservedContentLocation);
            UndoManager?.Clear();
            ProjectFile.Current.IsDirty = false;
            Application.UseWaitCursor = false;
            // The template's content comes back through the insert-slide import; when that yields
            // no scene, the project is closed and the method returns false.
            InsertSlideDialog.ImportTemplate(CopyTemplateIfNewer(templateFileName));
            if (ProjectProvider.Current.Scenes.Count <= 0)
            {
                CloseProjectFromEmptyTemplate();
                return false;
            }
            return true;
        }

        public override void UnBind()
        {
            // Base unbinding runs first; then each view is detached from the project, with null
            // views skipped, and the timeline service loses its controller.
            base.UnBind();
            SlideView slideView = this.ExSlideView;
            if (slideView != null)
            {
                slideView.Slide = null;
            }
            this.ProjectView?.Unbind();
            this.saveslide = null;
            this.ExSlideView?.UnBind();
            ISlideListSidePanel slidesListSidePanel = this.SlidesListSidePanel;
            if (slidesListSidePanel != null)
            {
                slidesListSidePanel.Story = null;
            }

            ProjectFile.TimelineService.TimeManagerController = null;
        }

        public override void UpdateEditingContext(bool selectTab = false)
        {
            // The story view (view 2) shows its own tab, as its command says; view 14 leaves the
            // editing context unchanged unless a tab is being selected.
            bool isStoryView = this.View == 2;
            if (isStoryView)
            {
                this.SetEditingContext(RibbonEditingContextRules.ContextStoryboard, selectTab);
            }
            else
            {
                bool keepContext = this.View == 14 && !selectTab;
                if (!keepContext)
                {
                    IReadOnlyList<IShape> shapes = FormatterContext.Shapes;
                    // allSame starts true, so the selection's shared context decides; shapes with
                    // mixed contexts, or an empty selection, give an empty string.
                    bool allSame = true;
                    string editingContextFromSelection = GetEditingContextFromSelection(shapes, ref allSame);
                    this.SetEditingContext(editingContextFromSelection, selectTab);
                }
            }
        }

        /// <summary>
        /// Each shape's context: the rules' for their kinds first, else the window's own for the
        /// shape's kind; shapes of different contexts show none.
        /// </summary>
        protected override string GetEditingContextFromSelection(IReadOnlyList<IShape> shapes, ref bool allSame)
        {
            string? context = null;
            foreach (var shape in shapes)
            {
                // The rules see the context chosen for the previous shape. When they report a
                // match in Item2, their Item1 context is used; otherwise the first matching type
                // arm wins, so the radio button and check box arms come before the general button
                // arm, and unlisted kinds give an empty string.
                var rule = this.editingContextRules.GetEditingContextForShape(shape, context);
                var shapeContext = rule.Item2 ? rule.Item1 : shape switch
                {
                    Zaldaren.Design.Characters.ICharacterShape => ContextCharacter,
                    Zaldaren.Design.Shapes.IPictureShape => ContextPicture,
                    Zaldaren.Design.Shapes.Controls.IVideoShape => ContextMovie,
                    Zaldaren.Design.Shapes.ISound => ContextSound,
                    Zaldaren.Design.Shapes.IWebObjectShape => ContextWebObject,
                    Zaldaren.Design.Shapes.Simple.Buttons.IRadioButtonShape => ContextRadioButton,
                    Zaldaren.Design.Shapes.Simple.Buttons.ICheckBoxShape => ContextCheckBox,
                    Zaldaren.Design.Shapes.Simple.Buttons.IButtonShape => ContextButton,
                    Zaldaren.Design.Shapes.ITextBox => ContextDrawing,
                    _ => string.Empty
                };
                // allSame stays true only while each shape's context equals the one before it.
                // Example: two pictures give ContextPicture; a picture then a button sets allSame
                // to false, so the result is empty. A call whose allSame comes in false also
                // returns an empty string.
                allSame &= context == null || context == shapeContext;
                context = shapeContext;
            }

            return allSame ? context ?? string.Empty : string.Empty;
        }

        public override void GoBack()
        {
            // Switches back to the view saved in lastview.
            this.View = this.lastview;
        }

        public override void LoadTabs(ProjectFile projectFile)
        {
            if (projectFile == null)
            {
                return;
            }

            // With the slide tab improvements feature, every pinned slide page across all scenes
            // is opened first, and tabs from the registry are then opened only for pinned slides.
            if (Features.SlideTabImprovements.IsAvailable(false))
            {
                var slideTabs = projectFile.Project.GetAllScenes()
                    .ToList()
                    .SelectMany(scene => scene.GetSlides())
                    .OfType<ISlidePage>()
                    .Where(slide => slide.IsPinned);
                foreach (ISlidePage slidePage in slideTabs)
                {
                    TabControl.NewSlidePage(slidePage);
                }
            }

            // The key path is the workspace path, then the project GUID in braces, then Tabs.
            // CreateSubKey opens the key or creates an empty one, so a project with no saved tabs
            // reads nothing.
            string subKeyName = RegistryHelper.ProductWorkspaceRegistryPath + "\\" + projectFile.Guid.ToString("B") + "\\Tabs";
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(subKeyName);
            if (registryKey != null)
            {
                try
                {
                    foreach (string text in registryKey.GetValueNames())
                    {
                        // The value with the empty name holds the save timestamp written by
                        // SaveTabs and is skipped; every other value is a slide GUID.
                        bool flag = !string.IsNullOrEmpty(text);
                        if (flag)
                        {
                            Guid guid = new Guid((string)registryKey.GetValue(text));

                            // GUIDs that no longer match a slide page are ignored.
                            ISlidePage slidePage = projectFile.GetSlide(guid) as ISlidePage;
                            
                            if (slidePage != null)
                            {
                                if (!Features.SlideTabImprovements.IsAvailable(false) || slidePage.IsPinned)
                                {
                                    TabControl.NewSlidePage(slidePage);
                                }
                                
                            }
                        }
                    }
                    return;
                }
                catch
                {
                    // Any failure, such as a value that is not a GUID, stops loading silently, and
                    // tabs opened before it stay open. The key is closed in finally on every path.
                    return;
                }
                finally
                {
                    registryKey.Close();
                }
            }
        }

        public override void SaveTabs(ProjectFile projectFile)
        {
            if (projectFile == null)
            {
                return;
            }

            // A project with unsaved changes leaves its stored tabs as they were.
            if (projectFile.IsDirty)
            {
                return;
            }

            string workspacePath = RegistryHelper.ProductWorkspaceRegistryPath;
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(workspacePath, true);
            if (registryKey != null)
            {
                string[] subKeyNames = registryKey.GetSubKeyNames();
                // Once 20 or more projects have keys, only the 20 with the newest Tabs timestamps
                // are kept. A project key without a Tabs subkey is not in the dictionary and is
                // deleted. An unreadable timestamp counts as MinValue, so it is among the first to
                // go. Example: with 23 timestamped keys, 20 are kept and 3 are deleted.
                if (subKeyNames.Length >= 20)
                {
                    Dictionary<string, DateTime> dictionary = new Dictionary<string, DateTime>(subKeyNames.Length);
                    foreach (string projectKeyName in subKeyNames)
                    {
                        RegistryKey registryKey2 = Registry.CurrentUser.OpenSubKey(workspacePath + "\\" + projectKeyName + "\\Tabs");
                        if (registryKey2 != null)
                        {
                            DateTime dateTime;
                            if (!DateTime.TryParse(registryKey2.GetValue(string.Empty, DateTime.MinValue).ToString(), out dateTime))
                            {
                                dateTime = DateTime.MinValue;
                            }
                            dictionary.Add(projectKeyName, dateTime);
                            registryKey2.Close();
                        }
                    }
                    // Sorting ascending and then reversing puts the newest first; Take(20) keeps
                    // those key names.
                    Dictionary<string, DateTime> dictionary2 = dictionary.OrderBy((KeyValuePair<string, DateTime> pair) => pair.Value).Reverse<KeyValuePair<string, DateTime>>().Take(20).ToDictionary((KeyValuePair<string, DateTime> source) => source.Key, (KeyValuePair<string, DateTime> source) => source.Value);
                    foreach (string projectKeyName in subKeyNames)
                    {
                        if (!dictionary2.ContainsKey(projectKeyName))
                        {
                            // Each deletion is attempted separately; a failure is swallowed and
                            // the rest continue.
                            try
                            {
                                string projectKeyPath = workspacePath + "\\" + projectKeyName;
                                RegistryKey registryKey3 = Registry.CurrentUser.OpenSubKey(projectKeyPath, false);
                                if (registryKey3 != null)
                                {
                                    registryKey3.Close();
                                    Registry.CurrentUser.DeleteSubKeyTree(projectKeyPath);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                registryKey.Close();
            }

            string subKeyName = workspacePath + "\\" + projectFile.Guid.ToString("B") + "\\Tabs";
            // The project's Tabs key is deleted and rebuilt, so tabs closed since the last save do
            // not linger; a missing key is not an error. This runs after the pruning, so this
            // project's key is written even if it was just pruned.
            Registry.CurrentUser.DeleteSubKey(subKeyName, false);
            RegistryKey registryKey4 = Registry.CurrentUser.CreateSubKey(subKeyName);
            if (registryKey4 != null)
            {
                // The default value holds the save time, which the pruning above reads back with
                // DateTime.TryParse.
                registryKey4.SetValue(string.Empty, DateTime.Now);
                // Value names are one-character strings made from a byte that starts at 65 and
                // counts up. The loop stops once the byte passes 91, so at most 27 tabs are saved,
                // in tab order. Tabs with no slide or an empty GUID are skipped and do not use up
                // a name.
                byte b = 65;
                foreach (Zaldaren.Design.Controls.CustomTabPage customTabPage in TabControl.TabPages)
                {
                    if (customTabPage.Slide != null)
                    {
                        Guid guid = customTabPage.Slide.Guid;
                        if (guid != Guid.Empty)
                        {
                            registryKey4.SetValue(Encoding.Default.GetString(new byte[] { b }), guid.ToString("B"));
                            b += 1;
                            if (b > 91)
                            {
                                break;
                            }
                        }
                    }
                }
                registryKey4.Close();
            }
        }

        public override void ShowAnimationsTab()
        {
            // Selects the ribbon tab that the ribbon finds for the animations tab command.
            base.Ribbon.SelectedTab = base.Ribbon.FindTab(Command.GetCommand<RibbonTabAnimationsCommand>());
        }

        public override void HideStartPage()
        {
            // isHidden records that the start page has already been hidden; ShowStartPage clears
            // it.
            if (this.isHidden)
            {
                return;
            }
            // wasOnStartPage is first inferred from neither the project panel nor the preview
            // being visible, then replaced by the start page's own visibility when a start page
            // exists.
            bool wasOnStartPage = !this.panelProject.Visible && (this.previewView == null || !this.previewView.Visible);
            this.panelProject.Show();
            ClosablePinnableBottomTabPanel closablePinnableBottomTabPanel = this.closablePinnableBottomPanel;
            // The splitter is hidden when the bottom panel is collapsed; a missing panel counts as
            // collapsed.
            bool bottomPanelCollapsed = closablePinnableBottomTabPanel == null || closablePinnableBottomTabPanel.Collapsed;
            if (bottomPanelCollapsed)
            {
                this.closablePinnableBottomPanelSplitter.Hide();
            }
            bool hasStartPage = base.StartPage != null;
            if (hasStartPage)
            {
                wasOnStartPage = base.StartPage.Visible;
                base.StartPage.Hide();
            }
            this.Ribbon.Show();
            this.Ribbon.Enabled = true;
            base.ribbonManager.AllowQuickAccess();
            base.StatusBar.Show();
            this.previewView.Hide();
            this.UpdateCaption();
            // Invalidate together with Frame redraws the window and its non-client frame after the
            // ribbon and status bar reappear.
            user32.RedrawWindow(base.Handle, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate | RedrawWindowFlag.Frame);
            bool clearUndo = wasOnStartPage;
            // Undo history is cleared only when leaving the start page, not when leaving the
            // preview.
            if (clearUndo)
            {
                UndoManager?.Clear();
            }
            this.isHidden = true;
        }

        public override void ShowStartPage()
        {
            this.isHidden = false;
            bool hasStartPage = base.StartPage != null;
            if (hasStartPage)
            {
                // The full switch runs only when the project panel is showing or the start page is
                // hidden; otherwise the start page is just repainted.
                bool needsSwitch = this.panelProject.Visible || !base.StartPage.Visible;
                if (needsSwitch)
                {
                    CloudRecentProjects?.RevalidateTitles();
                    base.ribbonManager.SuppressQuickAccess(this);
                    this.Ribbon.Hide();
                    this.Ribbon.Enabled = false;
                    base.StatusBar.Hide();
                    base.StartPage.Show();
                    this.panelProject.Hide();
                    this.previewView.Hide();
                    this.UpdateCaption();
                    this.HideProgress();
                    FindDialog.CloseIfShowing();

                    // The redraw needs a window handle, so it is skipped before the handle exists.
                    if (this.IsHandleCreated)
                    {
                        user32.RedrawWindow(base.Handle, IntPtr.Zero, IntPtr.Zero, RedrawWindowFlag.Invalidate | RedrawWindowFlag.Frame);
                    }
                }
                base.StartPage.Invalidate();
            }
        }

        public override void HidePreview()
        {
            // Does nothing unless the preview is showing.
            if (this.previewView.Visible)
            {
                // With the AI assistant available, the AI host control is moved from the preview
                // back into the AI side panel and leaves preview mode; if chat was enabled in the
                // preview, the panel's chat-completed indicator is turned off.
                if (Features.AiAssistantSubscription.IsAvailable() && this.sidePanelAiHost != null)
                {
                    if (this.previewView.ChatEnabled)
                    {
                        ((ElbeLia.Ai.SidePanel.AiCollapsibleControl)this.sidePanelAi).ShowChatCompletedIndicator = false;
                    }
                    this.sidePanelAi.Controls.Add(this.sidePanelAiHost);
                    this.sidePanelAiHost.PreviewMode = false;
                }

                this.panelProject.Show();
                this.previewView.Hide();
                if (base.StartPage != null)
                {
                    base.StartPage.Hide();
                }
                this.UpdateCaption();
                // The content provider is released only after the preview has been hidden.
                this.previewView.ContentProvider = null;
            }
        }
    }
}
