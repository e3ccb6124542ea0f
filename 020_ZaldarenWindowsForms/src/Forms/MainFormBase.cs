using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Windows.Forms.Forms
{
    /// <summary>
    /// Base of the authoring program's main window: the one open instance, the view it shows, its
    /// status bar and progress display, and the start page that keeps the recent-files list.
    /// </summary>
    public abstract class MainFormBase : RibbonForm, Zaldaren.Model.IViewChangedSource
    {
        private static int currentView;

        private int suspendProgressCount;

        private readonly Container components = new Container();

        /// <summary>Manages the window's ribbon, status bar and quick-access keys.</summary>
        protected RibbonManager ribbonManager;

        /// <summary>The panel under the ribbon that holds the window's content.</summary>
        protected Panel panelProject;

        protected MainFormBase()
        {
            Current = this;

            ribbonManager = new RibbonManager(components);
            ribbonManager.OwnerForm = this;
            ribbonManager.Renderer = ribbonManager.CreateRibbonRenderer();

            Ribbon = new CustomRibbon { Manager = ribbonManager, Dock = DockStyle.Top };
            panelProject = new Panel { Dock = DockStyle.Fill, Name = "panelProject" };

            Controls.Add(panelProject);
            Controls.Add(Ribbon);
        }

        /// <summary>The main window that was created last.</summary>
        public static MainFormBase Current { get; private set; }

        /// <summary>The view the main window shows; setting another one raises <see cref="ViewChanged"/>.</summary>
        public static int CurrentView
        {
            get => currentView;
            set
            {
                if (currentView == value)
                {
                    return;
                }

                currentView = value;
                Current?.OnViewChanged(EventArgs.Empty);
            }
        }

        /// <summary>The view of this window.</summary>
        public int View => currentView;

        public event EventHandler ViewChanged;

        /// <summary>The status bar at the bottom of the window.</summary>
        public Zaldaren.Ribbon.Controls.StatusBar StatusBar { get; protected set; }

        /// <summary>True while <see cref="SuspendProgress"/> calls outnumber <see cref="ResumeProgress"/> calls.</summary>
        public bool IsProgressSuspended => suspendProgressCount > 0;

        /// <summary>
        /// The WPF text box of a side panel that has the keyboard focus (set and cleared by the
        /// panels), so that select-all, clipboard and undo commands reach it; null otherwise.
        /// </summary>
        public System.Windows.Controls.TextBox FocusedPanelTextBox
        {
            get => (System.Windows.Controls.TextBox)focusedPanelTextBox;
            set => focusedPanelTextBox = value;
        }

        // Held untyped, so that the window's type loads where WPF is not installed.
        private object focusedPanelTextBox;

        /// <summary>Whether a side panel's text box has the keyboard focus.</summary>
        public bool PanelTextBoxHasFocus => FocusedPanelTextBox is { IsKeyboardFocused: true };

        /// <summary>The start page, which keeps the recent-files list.</summary>
        public IStartPage StartPage { get; protected set; }

        /// <summary>Stops long operations from driving the window's progress display until <see cref="ResumeProgress"/>.</summary>
        public void SuspendProgress()
        {
            suspendProgressCount++;
        }

        public void ResumeProgress()
        {
            if (suspendProgressCount > 0)
            {
                suspendProgressCount--;
            }
        }

        /// <summary>
        /// Tells the window which text editor has the keyboard focus (null when none has), so that its
        /// clipboard commands reach that editor.
        /// </summary>
        public virtual void FocusTextEditor(Zaldaren.Model.IClipboard copyableEditor)
        {
        }

        public void AddToMru(string fileName)
        {
            StartPage?.AddToMRU(fileName);
            RefreshMru();
        }

        public void RemoveFromMru(string fileName)
        {
            StartPage?.RemoveFromMRU(fileName);
            RefreshMru();
        }

        /// <summary>Brings the ribbon's contextual tabs in line with what is being edited.</summary>
        public virtual void UpdateEditingContext(bool selectTab = false)
        {
        }

        public virtual void ShowAnimationsTab()
        {
        }

        /// <summary>Lets go of the project the window shows.</summary>
        public virtual void UnBind()
        {
        }

        /// <summary>Shows the recent-files list again after it changed.</summary>
        protected virtual void RefreshMru()
        {
        }

        /// <summary>Lists the recent files, in their order, in the application menu's recent documents.</summary>
        protected void RefreshMru(System.Collections.Generic.IEnumerable<string> files, string localProjectDirectory)
        {
            RefreshMru(new[] { new RecentFileGroup(string.Empty, System.Linq.Enumerable.ToList(files)) }, localProjectDirectory);
        }

        /// <summary>
        /// Lists the recent files in the application menu's recent documents, each under its group's
        /// heading; a file's tooltip is its path, relative to <paramref name="localProjectDirectory"/>
        /// when it lies there.
        /// </summary>
        protected void RefreshMru(System.Collections.Generic.IReadOnlyList<RecentFileGroup> groups, string localProjectDirectory)
        {
            var recentDocuments = Ribbon?.ApplicationMenu?.RecentDocuments;
            if (recentDocuments == null)
            {
                return;
            }

            recentDocuments.Clear();
            foreach (var group in groups)
            {
                foreach (var file in group.Files)
                {
                    var toolTip = !string.IsNullOrEmpty(localProjectDirectory) && file.StartsWith(localProjectDirectory, StringComparison.OrdinalIgnoreCase)
                        ? file.Substring(localProjectDirectory.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                        : file;
                    recentDocuments.Add(new Zaldaren.Ribbon.DocumentInformation(file, Path.GetFileNameWithoutExtension(file))
                    {
                        Group = group.Heading,
                        ToolTip = toolTip
                    });
                }
            }
        }

        protected virtual void OnViewChanged(EventArgs e)
        {
            ViewChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Starts the window: the licence is checked first, and without a valid one the window
        /// closes before it is shown; then the licence agreement, the status bar, the start page,
        /// the caption and the ribbon definition, and after loading the check for updates.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            InitializeLicenseState();
            if (!CheckLicensing())
            {
                Close();
                return;
            }

            EnforceEulaAcceptance();

            if (StatusBar == null && CreateStatusBarInstance() is { } statusBar)
            {
                StatusBar = statusBar;
                Controls.Add(statusBar);
            }

            if (StartPage == null && CreateStartPageInstance() is { } startPage)
            {
                StartPage = startPage;
                InitializeStartPage(startPage);
            }

            if (GetCaption() is { } caption)
            {
                WindowTitleText = caption;
            }

            using (Stream ribbonXml = GetRibbonXmlStream())
            {
                if (ribbonXml != null)
                {
                    using var reader = new StreamReader(ribbonXml);
                    PopulateRibbon(reader.ReadToEnd());
                }
            }

            base.OnLoad(e);

            CheckForUpdates();
        }

        /// <summary>Closing the window closes its project first; a project that stays open keeps the window open.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!e.Cancel && !CloseProject())
            {
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }

        /// <summary>Reads the licence the window runs under, before <see cref="CheckLicensing"/>.</summary>
        protected virtual void InitializeLicenseState()
        {
        }

        /// <summary>Whether the program may run under the current licence; the window closes when not.</summary>
        protected abstract bool CheckLicensing();

        /// <summary>Gives the licence of this computer back.</summary>
        public virtual void DeactivateProduct()
        {
        }

        /// <summary>Looks for a newer version of the program once the window has loaded.</summary>
        protected virtual void CheckForUpdates()
        {
        }

        /// <summary>Has the user accept the licence agreement before the window is used.</summary>
        protected virtual void EnforceEulaAcceptance()
        {
        }

        /// <summary>The start page of the window; null for a window without one.</summary>
        protected virtual IStartPage CreateStartPageInstance() => null;

        /// <summary>Sets up the start page that <see cref="CreateStartPageInstance"/> made.</summary>
        protected virtual void InitializeStartPage(IStartPage startPage)
        {
        }

        /// <summary>The status bar of the window; null for a window without one.</summary>
        protected virtual RibbonStatusBar CreateStatusBarInstance() => null;

        /// <summary>The ribbon definition (XML) of the window; null when the window builds its ribbon itself.</summary>
        protected virtual Stream GetRibbonXmlStream() => null;

        /// <summary>Builds the ribbon from the definition that <see cref="GetRibbonXmlStream"/> gave.</summary>
        protected virtual void PopulateRibbon(string xml)
        {
        }

        /// <summary>The caption shown in the window's title; null keeps the caption the window has.</summary>
        protected virtual string GetCaption() => null;

        /// <summary>The name the window's size and place are kept under.</summary>
        protected virtual string StateName => GetType().FullName;

        /// <summary>Closes the window's project; false when it stays open (for example when saving is cancelled).</summary>
        protected virtual bool CloseProject(params object[] values) => true;

        /// <summary>Puts the window back to its default size and place.</summary>
        protected virtual void ResetState()
        {
            CenterToScreen();
            WindowState = FormWindowState.Normal;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Current == this)
            {
                Current = null;
            }

            if (disposing)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        public static class Messages
        {
            /// <summary>Sent when the main window shows another view.</summary>
            public sealed class ViewChanged
            {
                public ViewChanged(int view)
                {
                    View = view;
                }

                public int View { get; }
            }
        }
    }
}
