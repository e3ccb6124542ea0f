/*
 * Customizes the recording app's main window. It paints the non-client area around the tab strip,
 * saves and restores slide-view layout as XML, moves between numbered views, and routes Escape to
 * the stage or preview. It also builds the caption, opens and closes projects, and rewrites the
 * ribbon XML before the base form builds the ribbon. Most members read and change the shared View
 * number, the current ProjectFile, the Stage and the Ribbon. PerformViewChange brackets its work
 * with layout and ribbon suspension, and always undoes that in its finally block.
 */
using System;
using System.Windows.Forms;
using Zaldaren;
using static Zaldaren.Instances;
using Zaldaren.Player;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia;
using ElbeLia.Commands;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Capture.Recording;
using System.Xml;
using System.Drawing;
using ElbeLia.Controls;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using System.IO;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using static Zaldaren.Design.Rules;
using Zaldaren.Windows.Forms.Controls;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Design.Controls;
using ElbeLia.Forms;
using ElbeLia.Engagement;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using ElbeLia.CloudManager;
using Zaldaren.Timeline.Presenter;

namespace ElbeLia.Forms
{
    public sealed partial class exMainForm : MainForm, IRecordingMainForm
    {
        /// <summary>
        /// When the start page is visible it paints the whole non-client area alone, and base
        /// painting is skipped. Otherwise base paints first, then the ribbon if visible, then a
        /// thin strip in the tab strip colour aligned with the bottom of the tab strip.
        /// </summary>
        protected override void OnPaintNonClient(Graphics graphics, Rectangle bounds)
        {
            if (StartPage != null && StartPage.Visible)
            {
                StartPage.OnPaintNonClient(graphics, bounds);
                return;
            }

            base.OnPaintNonClient(graphics, bounds);

            if (TabControl != null && TabControl.Visible)
            {
                if (Ribbon.Visible)
                {
                    Ribbon.OnPaintNonClient(graphics, bounds);
                }

                // The tab strip's bottom-left point goes from tab-control coordinates to screen
                // coordinates and then to this form's client coordinates, so the strip lines up
                // wherever the tab control sits inside the form.
                var src = TabControl.TabStripBounds;
                var pt = src.BottomLeft();
                pt = TabControl.PointToScreen(pt);
                pt = PointToClient(pt);

                var borderShadowHeight = 2;
                // Example: if the converted point has Y = 100, top is 103 and the rectangle covers
                // rows 101 and 102, inset by one pixel on the left and right of bounds.
                var top = 3 + pt.Y;

                var rect = new Rectangle(bounds.Left + 1, top - borderShadowHeight, bounds.Width - 2, borderShadowHeight);

                using (var brush = new SolidBrush(MetroTheme.ColorTable.TabStripColor))
                {
                    graphics.FillRectangle(brush, rect);
                }
            }
        }

        /// <summary>
        /// The paste command's enabled state is refreshed on each activation, unless the form is
        /// still minimized.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (WindowState != FormWindowState.Minimized)
            {
                Command.GetCommand<RibbonPasteCommand>().Update(null);
            }
        }

        /// <summary>
        /// Calls on a disposed or disposing form are ignored. An ObjectDisposedException is
        /// swallowed only if the form became disposed during the base call; other exceptions still
        /// propagate.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (IsDisposed || Disposing)
            {
                return;
            }

            try
            {
                base.SetVisibleCore(value);
            }
            catch (ObjectDisposedException)
            when (IsDisposed || Disposing)
            {

            }
        }



        /// <summary>
        /// The base state is written first. The slide view's state string is added as a "slideview"
        /// element only when a slide view exists, which SetState reads back.
        /// </summary>
        protected override void GetState(XmlTextWriter writer)
        {
            base.GetState(writer);
            if (ExSlideView != null)
            {
                writer.WriteElementString("slideview", ExSlideView.GetState());
            }
        }

        /// <summary>
        /// Mirrors GetState, looking for "slideview" directly under the document element. A missing
        /// element resets the slide view instead of keeping whatever state it had before.
        /// </summary>
        protected override void SetState(XmlDocument xd)
        {
            base.SetState(xd);
            if (ExSlideView != null)
            {
                XmlNode xn = xd.DocumentElement.SelectSingleNode("slideview");
                if (xn != null)
                {
                    // An empty slideview element has no FirstChild and restores an empty state.
                    string text = xn.FirstChild?.Value ?? string.Empty;
                    ExSlideView.SetState(text);
                }
                else
                {
                    ExSlideView.ResetState();
                }
            }
        }

        protected override void ResetState()
        {
            base.ResetState();
            if (ExSlideView != null)
            {
                ExSlideView.ResetState();
            }
        }

        /// <summary>
        /// Forward navigation only moves view 2 to view 11. Backward navigation moves view 11 back
        /// to view 2, and from view 2 it runs the close command outside design mode. View 1 and any
        /// unlisted view are left unchanged in both directions.
        /// </summary>
        protected override void GotoNextView(bool forward)
        {
            if (forward)
            {
                switch (View)
                {
                    case 1:
                        break;
                    case 2:
                        View = 11;
                        break;
                }
                return;
            }
            switch (View)
            {
                case 1:
                    break;
                case 2:
                    if (!IDE.DesignMode)
                    {
                        Command.GetCommand<CloseCommand>().Execute();
                    }
                    break;
                case 11:
                    View = 2;
                    break;
            }
        }

        /// <summary>
        /// Escape asks the stage to cancel an add in progress. Handled is set from whether it
        /// actually cancelled, and the base handler runs either way.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!IDE.DesignMode)
            {
                if (e.KeyCode == Keys.Escape && Stage is not null)
                {
                    e.Handled = Stage.CancelAdd(true);
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Design mode bypasses all custom keys. Otherwise the stage gets the first chance, then
        /// the preview when View is 3. Returning true stops further processing, so an Escape that
        /// cancels a stage add does not also close the preview.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (IDE.DesignMode)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }

            if (Stage is not null)
            {
                if (HandleKeyOnStage(keyData))
                {
                    return true;
                }
            }
            if (View == 3)
            {
                if (HandleKeyOnPreview(keyData))
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Only Escape is consumed here, and it closes the preview through the ribbon command.
        /// </summary>
        private bool HandleKeyOnPreview(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Command.GetCommand<RibbonClosePreviewCommand>().Execute();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Escape counts as handled only when the stage reports that it cancelled something;
        /// otherwise the key falls through to the next handler.
        /// </summary>
        private bool HandleKeyOnStage(Keys keyData)
        {
            if (keyData == Keys.Escape && Stage.CancelAdd(true))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Cloud-tracked files whose project is a Project use the synced title, unless that title
        /// is null, empty or whitespace. All other cases use the base display name.
        /// </summary>
        public override string GetProjectDisplayName(ProjectFile projectFile)
        {
            if (FileCache.IsCloudTracked(projectFile.FileName))
            {
                var local = projectFile.Project as Project;
                if (local is not null)
                {
                    var syncedTitle = CloudPlayerTitleSync.Get(local);
                    if (!string.IsNullOrWhiteSpace(syncedTitle))
                    {
                        return syncedTitle;
                    }
                }
            }

            return base.GetProjectDisplayName(projectFile);
        }

        /// <summary>
        /// Parts are appended in a fixed order: name, preview label, "*" when dirty, then recovered
        /// and repaired labels. Example: a dirty project "Demo" with the preview visible gives
        /// "Demo", a space, the preview label, then "*". With no current project the caption is
        /// empty.
        /// </summary>
        protected override string GetCaption()
        {
            var text = new System.Text.StringBuilder();

            if (ProjectFile.Current is not null)
            {
                text.Append(GetProjectDisplayName(ProjectFile.Current));

                if (PreviewView is not null && PreviewView.Visible)
                {
                    text.Append(" ");
                    text.Append(Zaldaren.Design.Properties.Resources.MainFormCaptionPreview);
                }

                if (ProjectFile.Current.IsDirty)
                    text.Append("*");

                if (ProjectFile.Current.AutoRecovered)
                {
                    text.Append(" ");
                    text.Append(Zaldaren.Design.Properties.Resources.MainFormCaptionRecovered);
                }

                if (ProjectFile.Current.Repaired)
                {
                    text.Append(" ");
                    text.Append(Zaldaren.Design.Properties.Resources.MainFormCaptionRepaired);
                }
            }

            return text.ToString();
        }


        /// <summary>
        /// Reopening the file that is already current (compared ignoring case) returns Success
        /// without reloading. Otherwise view 12 is left first, the stage preview is hidden, and
        /// loading is announced before OpenProject runs. A result rejected by CheckOpenResult ends
        /// the loading notification and returns that result.
        /// </summary>
        protected override OpenResult InternalOpenProject(StartPageEventArgs e)
        {
            OpenResult result;
            using (Zaldaren.Instances.EventSources.ProjectOps.Activities.OpenProject())
            {
                if (ProjectFile.Current is not null)
                {
                    if (string.Compare(ProjectFile.Current.FileName, e.FileName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return OpenResult.Success;
                    }
                }

                if (View == 12)
                {
                    GoBack();
                }

                HideStagePreview();

                Zaldaren.Design.ProjectFile.NotifyBeginLoading();

                result = OpenProject(e.FileName);

                if (!Command.CheckOpenResult(result, e.FileName))
                {
                    Zaldaren.Design.ProjectFile.NotifyEndLoading();
                    return result;
                }

                // A template is recognized only by its extension, compared ignoring case with the
                // default template extension.
                var isTemplate = string.Compare(System.IO.Path.GetExtension(e.FileName), EnvironmentSettings.DefaultTemplateExt, StringComparison.OrdinalIgnoreCase) == 0;

                // The non-short-circuit & gives the same result as && here because both operands
                // are plain bools. A command-line template opened for use rather than editing,
                // with zero scenes, is closed and reported as Fail.
                if (e.CommandLine & isTemplate && !e.EditAsTemplate)
                {
                    //check if it is an empty template
                    if (ProjectProvider.Current != null)
                    {
                        if (ProjectProvider.Current.Scenes.Count == 0)
                        {
                            CloseProjectFromEmptyTemplate();
                            return OpenResult.Fail;
                        }
                    }
                }
            }

            // The auto-recovery prompt runs after the activity scope has been disposed, so it is
            // outside the open-project activity.
            ShowAutoRecoveryPrompt();

            var zaldarenFile = ProjectFile.Current;
            if (zaldarenFile == null)
            {
                return result;
            }

            var project = zaldarenFile.Project;
            if (project == null)
            {
                return result;
            }

            // Forget discards the returned task, so the open returns without waiting for the
            // project to finish its ready-for-interaction dispatch.
            project
                .DispatchReadyForInteraction(isNewStory: false)
                .Forget();

            return result;
        }

        /// <summary>
        /// The dirty flag is cleared before closing, so the close command sees no unsaved changes
        /// for the empty template. UnBind then runs after the project is closed.
        /// </summary>
        private void CloseProjectFromEmptyTemplate()
        {
            if (ProjectFile.Current == null) return;
            ProjectFile.Current.IsDirty = false;
            Command.GetCommand<CloseCommand>().Execute();
            UnBind();
        }

        protected override void SaveProject()
        {
            Command.GetCommand<SaveCommand>().Execute();
        }

        /// <summary>
        /// Live preview stops before the close command runs. The result is true only when no
        /// project remains current, so a close that leaves the project open returns false.
        /// </summary>
        protected override bool CloseProject(params object[] values)
        {
            StopLivePreview();
            Command.GetCommand<CloseCommand>().Execute(values);
            return ProjectFile.Current == null;
        }

        /// <summary>
        /// Besides the base commands, both ribbon save-and-return commands re-evaluate their state.
        /// </summary>
        protected override void UpdateSaveAndReturnCommands()
        {
            base.UpdateSaveAndReturnCommands();
            Command.GetCommand<RibbonChunkSaveAndReturnCommand>().Update(null);
            Command.GetCommand<RibbonSaveAndReturnCommand>().Update(null);
        }

        /// <summary>
        /// Undo group context is restored through the slide view's scene view, so this assumes
        /// ExSlideView is not null when called.
        /// </summary>
        protected internal override void RestoreUndoGroupContext(Zaldaren.Undo.IUndoGroupContext context)
        {
            ExSlideView.SceneView.RestoreUndoGroupContext(context);
        }

        /// <summary>
        /// After base handling, the text editor link and the slide are cleared, and view 12 is
        /// switched to 11. The tray icon is hidden before being disposed and its field is nulled.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            FormatterContext.TextEditor = null;
            if (ExSlideView != null)
            {
                ExSlideView.Slide = null;
                if (View == 12)
                {
                    View = 11;
                }
            }
            if (notifyIcon != null)
            {
                notifyIcon.Visible = false;
                notifyIcon.Dispose();
                notifyIcon = null;
            }

        }

        /// <summary>
        /// An InvalidOperationException raised by base deactivation is swallowed; other exceptions
        /// propagate.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            try
            {
                base.OnDeactivate(e);
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Selecting the question banks page with a project open makes that page's question bank
        /// the project's current scene.
        /// </summary>
        protected override void OnSelectedTabChanged(EventArgs e)
        {
            base.OnSelectedTabChanged(e);

            var questionBanksPage = TabControl.SelectedPage as QuestionBanksTabPage;
            if (questionBanksPage != null && StoryFile.CurrentProject != null)
            {
                ((Project)StoryFile.CurrentProject).Scene = questionBanksPage.QuestionBank;
            }

            var stage = Stage as exStage;
            if (stage == null)
            {
                return;
            }

            // The exStage is told whether the selected ribbon tab is the dial design tools tab by
            // comparing command instances.
            var selectedCommand = GetSelectedRibbonTabCommand();
            stage.DialRibbonSelected = selectedCommand == Command.GetCommand("RibbonTabDialToolsDesign");
        }

        /// <summary>
        /// Pending slide view edits are committed and commands are notified before the base changes
        /// the view. After that, timeline preview is disabled only for view 12, view 12 selects the
        /// slide master tab, and any view other than 3 stops the preview.
        /// </summary>
        protected override void PerformViewChange(int oldView, int newView, bool shouldFocusRibbon)
        {
            if (IsDisposed)
            {
                return;
            }

            SuspendLayout();
            Ribbon.BeginUpdate();
            try
            {
                ExSlideView?.Commit(true, true);
                Command.NotifyViewChanged();
                base.PerformViewChange(oldView, newView, shouldFocusRibbon);

                if (SlideView != null)
                {
                    ((TimelinePresenterBase)SlideView.Timeline).Service.PreviewEnabled = View != 12;
                }

                if (View == 12)
                {
                    Ribbon.SelectTab(Command.GetCommand<RibbonTabSlideMasterCommand>());
                }

                if (View != 3)
                {
                    PreviewView.Stop();
                }

                // The storyboard tab is used unless View is 21, which uses the question banks tab.
                // It is selected only on a real change to view 2 or 21, but it is moved to the
                // front of the ribbon's controls on every call.
                ICommand tabCommand = Command.GetCommand<RibbonTabStoryBoardCommand>();
                if (View == 21)
                {
                    tabCommand = Command.GetCommand<RibbonTabQuestionBanksCommand>();
                }

                if (oldView != newView)
                {
                    if (View == 2 || View == 21)
                    {
                        Ribbon.SelectTab(tabCommand);
                    }
                }

                foreach (RibbonTab tab in Ribbon.Tabs)
                {
                    if (tab.Command == tabCommand)
                    {
                        Ribbon.Controls.SetChildIndex(tab, 0);
                        break;
                    }
                }
            }
            finally
            {
                // The updatingEvents flag stops a nested call from re-entering DoEvents while a
                // pump is already running, and is reset even if DoEvents throws.
                if (!updatingEvents)
                {
                    updatingEvents = true;
                    try
                    {
                        UICommands.DoEvents();
                    }
                    finally
                    {
                        updatingEvents = false;
                    }
                }

                // EndUpdate and ResumeLayout pair with the BeginUpdate and SuspendLayout above and
                // run even on failure. The tab control is then laid out again.
                Ribbon.EndUpdate();
                ResumeLayout();
                TabControl.PerformLayout();

                // The engagement window opens whenever the new view is 2, even if the view did not
                // change, except during integration test runs.
                if (newView == 2 && !System.Environment.IsIntegrationTestRun)
                {
                    EngagementWindow.ShowWindow((ISubscriptionFeature)null);
                }
            }
        }

        /// <summary>
        /// The ribbon XML is edited before the base parses it. The first entry of the Views chunk
        /// is cloned and its first child's value is set to the storyboard view, so that clone needs
        /// a first child with a settable value. The clone is then inserted at the front of the
        /// chunk.
        /// </summary>
        protected override void PopulateRibbon(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlNode views = doc.SelectSingleNode("ribbon/tabs/View/chunks/Views");
            if (views != null)
            {
                XmlNode storyboardView = views.FirstChild.Clone();
                storyboardView.FirstChild.Value = "RibbonStoryboardView";
                views.InsertBefore(storyboardView, views.FirstChild);
            }

            XmlNode showHide = doc.SelectSingleNode("ribbon/tabs/View/chunks/ShowHide");
            if (showHide != null && views != null)
            {
                // Because the storyboard clone is now the first entry, the redock entry is a copy
                // of it with a new value, appended to ShowHide. ShowHide's furtheroptions
                // attribute is then set to "0" if present.
                XmlNode redockWindows = views.FirstChild.Clone();
                redockWindows.FirstChild.Value = "RibbonRedockWindows";
                showHide.AppendChild(redockWindows);

                XmlAttribute furtherOptions = showHide.Attributes?["furtheroptions"];
                if (furtherOptions != null)
                {
                    furtherOptions.Value = "0";
                }
            }

            using (var writer = new StringWriter())
            {
                doc.Save(writer);
                xml = writer.ToString();
            }

            // The base is given the rewritten XML, then the editing contexts are registered with
            // the contextual tab colour, and finally the application rules' ribbon XML is
            // populated on top.
            base.PopulateRibbon(xml);

            var contextColor = MetroTheme.ColorTable.RibbonContextualTabColor;
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.ContextStoryboard, "Storyboard", contextColor));
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.MarkerTools, "Marker", contextColor));
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.MouseTools, "Mouse", contextColor));
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.SliderTools, "Slider", contextColor));
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.DialTools, "Dial", contextColor));
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.BuiltInDialTools, "BuiltInDial", contextColor));
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.EngageTools, "Engage", contextColor));
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.TableTools, "Table", contextColor));
            Ribbon.EditingContexts.Add(new RibbonEditingContext(Resources.EditingContextThreeSixtyDegreeMedia, "ThreeSixtyDegreeImage", contextColor));

            base.PopulateRibbon(ApplicationRules.RibbonXml);
        }

        /// <summary>
        /// The application menu is filled by MainWindowItems and given the recent-projects heading.
        /// A handler is attached so the stage preview is hidden whenever a menu item activates.
        /// </summary>
        protected override void PopulateApplicationMenu(XmlNode node)
        {
            base.PopulateApplicationMenu(node);
            MainWindowItems.PopulateApplicationMenu(ApplicationMenu);
            ApplicationMenu.RecentDocumentsHeading = Resources.RecentProjects;
            ApplicationMenu.ItemActivating += ApplicationMenu_ItemActivating;
        }

        private void ApplicationMenu_ItemActivating(object sender, EventArgs e)
        {
            HideStagePreview();
        }

        /// <summary>
        /// Creating the status bar is delegated to MainWindowItems, which is given this form's
        /// ribbon manager.
        /// </summary>
        protected override RibbonStatusBar CreateStatusBarInstance() => MainWindowItems.CreateStatusBar(ribbonManager);
    }
}
