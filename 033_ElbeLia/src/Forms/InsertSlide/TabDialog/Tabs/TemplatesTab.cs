/*
 * Drives the Templates tab of the insert-slide dialog: it lists template files from the templates
 * folder, opens one for slide selection and imports the chosen slides. The template list and the
 * last load's state are static, so they outlive any single tab instance. A FileSystemWatcher marks
 * the list stale on create, delete or rename, and each activated tab then marks its views dirty
 * and refreshes them when its parent form is next activated. Activated does the one-time
 * subscriptions, and UnBind clears the list and detaches the folder-change handler.
 * ShowSlideSelectionUI resolves a template, keeps a load of the same template, and otherwise
 * disposes the old state before handing the working copy to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.IO.Packaging;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Templates;
using ElbeLia.Import.Common;
using Zaldaren.Windows.Forms;
using ElbeLia.Import.StoryLine;
using Zaldaren;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs
{
    internal sealed class TemplatesTab : ImportTab, ITab
    {
        /// <summary>
        /// Holds the content, task and view of the last template load. Disposing releases all three
        /// in that order and nulls each one.
        /// </summary>
        private sealed class ImportState : DisposableBase
        {
            public ImportContent Content { get; private set; }
            public ImportTask Task { get; set; }
            public IImportViewData View { get; set; }

            public ImportState(ImportContent content)
            {
                Content = content;
            }

            protected override void DisposeManagedResources()
            {
                if (Content != null)
                {
                    Content.Dispose();
                    Content = null;
                }

                if (Task != null)
                {
                    Task.Dispose();
                    Task = null;
                }

                if (View != null)
                {
                    View.Dispose();
                    View = null;
                }
            }

            protected override void DisposeUnmanagedResources()
            {
            }
        }

        /// <summary>
        /// Static so a later tab instance can replay a finished load. It is disposed and cleared by
        /// CleanUpTemplatesState and by ShowSlideSelectionUI.
        /// </summary>
        private static ImportState _importState;
        /// <summary>
        /// Makes the setup in Activated run once per instance.
        /// </summary>
        private bool activated;
        static FileSystemWatcher watcher;
        /// <summary>
        /// Raised by the watcher. Each activated tab subscribes to it so it can mark its own views
        /// dirty.
        /// </summary>
        static EventHandler TemplateFolderChanged;
        /// <summary>
        /// Set by TemplateFolder_Changed and consumed by ParentForm_Activated.
        /// </summary>
        bool dirtyviews;

        /// <summary>
        /// Null means the list must be rebuilt. The watcher marks it stale whenever a template file is
        /// created, deleted or renamed, and it is cleared on the next GetTemplates call.
        /// </summary>
        static List<TemplateFile> templates;
        /// <summary>
        /// Written from watcher events, which arrive on a thread-pool thread, and read by
        /// GetTemplates on the UI thread.
        /// </summary>
        static volatile bool templatesChanged;

        public TemplatesTab()
            : base(new TemplateMainPanel(), new ImportButtons(Properties.Resources.ImportedTemplateContentName), null, Properties.Resources.TemplatesTab)
        {
            ImportMainPanel.Tab = this;
            ImportButtons.ContentName = ContentName;
        }

        public static void CleanUpTemplatesState()
        {
            if (_importState != null)
            {
                _importState.Dispose();
                _importState = null;
            }
        }

        protected override bool DisposeProjectInfo
        {
            get
            {
                return false;
            }
        }

        public new TemplateMainPanel UI
        {
            get { return base.UI as TemplateMainPanel; }
        }

        public new ImportButtons Buttons
        {
            get { return base.Buttons as ImportButtons; }
        }

        public override string ContentName
        {
            get { return Properties.Resources.ImportedTemplateContentName; }
        }

        /// <summary>
        /// Progress is shown while selecting only when no load has been stored. Otherwise the
        /// stored result is reused.
        /// </summary>
        protected override bool ShowSelectionProgress
        {
            get
            {
                return
                    (_importState == null) ||
                    (_importState.Task == null);
            }
        }

        #region IImportTab Members

        /// <summary>
        /// Creates the shared content on first use and always registers it under the Template key,
        /// whatever importFileType was passed.
        /// </summary>
        protected override void UpdateProviderMap(ImportFileType importFileType)
        {
            // The content is created once and is subscribed to the current instance's
            // ProcessContinuationError until UnBind.
            if (!ImporterMap.ContainsKey(importFileType) || _importState == null)
            {
                // if we don't have a state or content, create one
                if (_importState == null)
                {
                    ImportContent content = new ImportContent(ImportFileType.Template, new ImportStory(false, false));

                    _importState = new ImportState(content);
                }

                // Unsubscribing first keeps a single subscription when this runs again for the
                // same instance.
                _importState.Content.ContinuationError -= ProcessContinuationError;
                _importState.Content.ContinuationError += ProcessContinuationError;

                ImporterMap[ImportFileType.Template] = _importState.Content;
            }

        }

        public override void Activated()
        {
            base.Activated();
            
            if (!activated)
            {
                activated = true;

                if (UI.ParentForm != null)
                {
                    UI.ParentForm.Activated += ParentForm_Activated;
                }

                TemplateFolderChanged += TemplateFolder_Changed;

                // if there is nothing in the import state, show the template UI
                if (IgnoreImportState())
                {
                    IList<TemplateFile> templates = GetTemplates();

                    if (templates.Count > 0)
                    {
                        // Prefers the template whose display name equals the saved default name,
                        // which PerformImport updates. Otherwise the first template in sorted
                        // order is used.
                        TemplateFile template =
                            templates.FirstOrDefault(t => TemplatesAspectRatioHelper.GetTemplateDisplayName(t.Path) == Workspace.DefaultTemplateName) ??
                            templates[0];

                        ShowSlideSelectionUI(template.WorkingPath, ImportFileType.Template, template);
                    }
                    else
                    {
                        // With no templates, the selector gets an empty path and no user data.
                        ImportMainPanel.ShowSlideSelector(string.Empty, ImportFileType.Template, null);
                    }
                }
                else
                {
                    // A stored load that still fits the project's aspect ratio is shown again
                    // without reloading.
                    FetchImportInfoComplete(_importState.Task, true, false, _importState.View);
                }
            }
        }

        /// <summary>
        /// Returns true when nothing is stored, or when the stored task's template does not match
        /// the current project's size. A stored task whose UserData is not a TemplateFile is kept.
        /// </summary>
        bool IgnoreImportState()
        {
            if (_importState == null || _importState.Task == null)
            {
                return true;
            }

            TemplateFile templateFile = _importState.Task.UserData as TemplateFile;

            return
                (templateFile != null) &&
                !TemplatesAspectRatioHelper.TemplateMatchesAspect(StoryFile.CurrentProject.Size, templateFile.Path);
        }

        /// <summary>
        /// Stores the finished task and view in the shared state before the base class handles
        /// them, so Activated can replay them later. An objectState that is not an IImportViewData
        /// is stored as null.
        /// </summary>
        public override void FetchImportInfoComplete(ImportTask task, bool complete, bool cancelled, object objectState)
        {
            if (_importState != null)
            {
                _importState.Task = task;
                _importState.View = objectState as IImportViewData;
            }

            ImportFileType = ImportFileType.Template;

            base.FetchImportInfoComplete(task, complete, cancelled, objectState);
        }

        /// <summary>
        /// The scene is named after the template's file name without its extension.
        /// </summary>
        protected override string GetSceneNameFromTask(ImportTask task)
        {
            return Path.GetFileNameWithoutExtension((task.UserData as TemplateFile).Path);
        }

        #endregion

        public static string TemplatesFolder
        {
            get { return exMainForm.DefaultTemplateFolder; }
        }

        /// <summary>
        /// A case-insensitive match against the current project's file name keeps the open
        /// project's own template out of the list.
        /// </summary>
        public static bool IsInUse(string templatePath)
        {
            if (ProjectFile.Current != null && string.Compare(ProjectFile.Current.FileName, templatePath, true) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Disposes each TemplateFile, which releases its thumbnail, then nulls the list so the
        /// next GetTemplates call rebuilds it.
        /// </summary>
        static void ClearTemplates()
        {
            if (templates != null)
            {
                foreach (TemplateFile template in templates)
                {
                    template.Dispose();
                }

                templates.Clear();
                templates = null;
            }
        }

        public override void ShowSlideSelectionUI(string filePath, ImportFileType importFileType, object userData = null)
        {

            // Without a template, it looks one up by path, ignoring case, and falls back to the
            // first listed template. It then replaces filePath with that template's working copy.
            // With an empty list, filePath passes through unchanged.
            if (userData == null)
            {
                IList<TemplateFile> templates = GetTemplates();


                foreach (TemplateFile template in templates)
                {
                    if (string.Compare(template.Path, filePath, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        userData = template;
                        break;
                    }
                }

                // if no default template was found show the first one
                if (userData == null && templates.Count > 0)
                {
                    userData = templates[0];
                }

                if (userData != null)
                {
                    filePath = (userData as TemplateFile).WorkingPath;
                }
            }

            if (_importState != null && _importState.Task != null)
            {
                TemplateFile template = _importState.Task.UserData as TemplateFile;

                // if the template is the same, let's just return
                if (userData != null && (template != null) && string.Compare(template.Path, (userData as TemplateFile).Path, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    // The stored load is for the same template, so it stays on screen and the base
                    // class is not called.
                    return;
                }
            }

            // A load of a different template is disposed, so UpdateProviderMap creates fresh state
            // for the new one.
            if (_importState != null && _importState.Task != null)
            {
                _importState.Dispose();
                _importState = null;
            }

            base.ShowSlideSelectionUI(filePath, importFileType, userData);
        }
        
        public override void UnBind()
        {
            base.UnBind();

            // The list is static, so clearing it here makes every instance rebuild it on its next
            // use.
            ClearTemplates();

            if (_importState != null && _importState.Content != null)
            {
                _importState.Content.ContinuationError -= ProcessContinuationError;
            }

            TemplateFolderChanged -= TemplateFolder_Changed;
        }

        /// <summary>
        /// Runs once per process, on the first GetTemplates call. The folder is created first
        /// because FileSystemWatcher requires an existing directory. Only create, delete and rename
        /// are watched, so edits to an existing file do not mark the list stale.
        /// </summary>
        static void InitializeWatcher()
        {
            if (watcher == null)
            {
                if (!Directory.Exists(TemplatesFolder))
                {
                    Directory.CreateDirectory(TemplatesFolder);
                }

                watcher = new FileSystemWatcher(TemplatesFolder, string.Format("*{0}", Properties.Resources.DefaultTemplateExt));
                watcher.EnableRaisingEvents = true;
                watcher.Renamed += watcher_Changed;
                watcher.Created += watcher_Changed;
                watcher.Deleted += watcher_Changed;
            }
        }

        /// <summary>
        /// Only raises the static event and sets the flag. The rebuild itself waits for the next
        /// GetTemplates call on the UI thread.
        /// </summary>
        static void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            if (TemplateFolderChanged != null)
            {
                TemplateFolderChanged(watcher, EventArgs.Empty);
            }

            templatesChanged = true;
        }

        void TemplateFolder_Changed(object sender, EventArgs e)
        {
            dirtyviews = true;
        }

        /// <summary>
        /// The refresh is deferred until the dialog is activated again, so changes made while the
        /// user was in another window appear on return.
        /// </summary>
        void ParentForm_Activated(object sender, EventArgs e)
        {
            if (dirtyviews)
            {
                dirtyviews = false;
                (ImportMainPanel as IRefreshView).Refresh();
            }
        }

        /// <summary>
        /// Returns the cached list and rebuilds it after a watcher change or ClearTemplates. The
        /// folder is searched recursively. Files used by the current project, installed templates
        /// with the wrong aspect ratio, and files whose TemplateFile construction throws are all
        /// left out.
        /// </summary>
        internal static IList<TemplateFile> GetTemplates()
        {
            InitializeWatcher();

            if (templatesChanged)
            {
                // The flag is reset before clearing, so a change that arrives during the rebuild
                // sets it again and triggers another rebuild.
                templatesChanged = false;
                ClearTemplates();
            }

            if (templates == null)
            {
                templates = new List<TemplateFile>();

                string templateFolder = TemplatesFolder;

                if (Directory.Exists(templateFolder))
                {
                    string[] files = Directory.GetFiles(templateFolder, string.Format("*{0}", Properties.Resources.DefaultTemplateExt), SearchOption.AllDirectories);

                    foreach (string file in files)
                    {
                        // Skip this file if it is being used by the current project.
                        if (IsInUse(file))
                            continue;

                        // if it's an installed template, but not the correct aspect ratio, skip it
                        if (TemplatesAspectRatioHelper.IsInstalledTemplate(file) && !TemplatesAspectRatioHelper.TemplateMatchesAspect(StoryFile.CurrentProject.Size, file))
                        {
                            continue;
                        }

                        try
                        {
                            TemplateFile template = new TemplateFile(file);
                            templates.Add(template);
                        }
                        catch
                        {
                        }
                    }
                }

                // Sorts by display name through TemplateFile's IComparable.
                templates.Sort();
            }

            return templates;
        }

        protected override void AttachUIEvents()
        {
            base.AttachUIEvents();

            ImportMainPanel.OnItemDoubleClicked += ImportMainPanel_OnItemDoubleClicked;
            UI.TypeSelectionChanged += UI_TypeSelectionChanged;
            Buttons.InsertClicked += Buttons_InsertClicked;
        }

        protected override void DetachUIEvents()
        {
            ImportMainPanel.OnItemDoubleClicked -= ImportMainPanel_OnItemDoubleClicked;
            UI.TypeSelectionChanged -= UI_TypeSelectionChanged;
            Buttons.InsertClicked -= Buttons_InsertClicked;
        }

        void Buttons_InsertClicked(object sender, EventArgs e)
        {
            // Insert reports the template chosen in the type-selection list as a Storyline import.
            ImportMainPanel.NotifyImportTypeSelected(ImportFileType.Storyline, ((TemplateMainPanel)ImportMainPanel).SelectedTemplate, null);
        }

        protected override void PerformImport()
        {
            if (ProjectInfo != null && ProjectInfo.UserData is TemplateFile)
            {
                // Stores the imported template's file name as the default name that Activated
                // compares against next time.
                Workspace.DefaultTemplateName = Path.GetFileNameWithoutExtension((ProjectInfo.UserData as TemplateFile).Path);
            }

            base.PerformImport();
        }

        /// <summary>
        /// Set on the first double-click and not reset in this class, so later double-clicks on
        /// this instance do nothing.
        /// </summary>
        bool inserted;
        void ImportMainPanel_OnItemDoubleClicked(object sender, EventArgs e)
        {
            if (inserted)
            {
                return;
            }

            inserted = true;
            PerformImport();
        }

        void UI_TypeSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Insert is enabled only when SelectedTemplate is not the empty string.
            Buttons.InsertEnabled = (UI.SelectedTemplate != string.Empty);
        }

        protected internal override void UpdateButtons(ImportView importView)
        {
            switch (importView)
            {
                case ImportView.SlideSelect:
                    // With no templates, no buttons are shown. Otherwise the import buttons
                    // appear.
                    if (GetTemplates().Count == 0)
                    {
                        Buttons.ShowNone();
                    }
                    else
                    {
                        Buttons.ShowImport();
                    }
                    break;
                case ImportView.TypeSelect:
                case ImportView.Progress:
                case ImportView.Complete:
                case ImportView.Error:
                    Buttons.ShowNone();
                    break;
            }

            ImportButtons.UpdateControls();
        }

        // Proxy section.
        Image ITab.Icon
        {
            get { return Icon; }
        }

        string ITab.Name
        {
            get { return Properties.Resources.TemplatesTab; }
        }

        UserControl ITab.UI
        {
            get { return UserControl; }
        }

        InProductContentId? ITab.InProductContentId
        {
            get
            {
                ImportContent content = ImporterMap[ImportFileType.Template];
                // Uses the provider's content id when the Template content has a provider.
                // Otherwise the tab's own id is used.
                return (content != null && content.Provider != null) ? (InProductContentId?)content.Provider.InProductContentId : InProductContentId;
            }
        }
    }
}
