using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Xml;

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

        /// <summary>Runs the commands' keyboard shortcuts while the window is active.</summary>
        private CommandShortcutListener shortcutListener;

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

            Ribbon = new CustomRibbon { Manager = ribbonManager, Dock = DockStyle.Top, ApplicationMenu = new RibbonApplicationMenu(MetroTheme.ColorTable) };
            panelProject = new Panel { Dock = DockStyle.Fill, Name = "panelProject" };

            Controls.Add(panelProject);
            Controls.Add(Ribbon);

            Application.Idle += OnApplicationIdle;
        }

        /// <summary>
        /// The commands' regular pass: each time the window's messages are handled, the commands
        /// waiting for the events notified since the last pass update.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e) => Instances.UICommands?.DoEvents();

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
                Controls.Add((Control)startPage);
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

            shortcutListener = new CommandShortcutListener(Instances.UICommands.ToArray(), this);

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

        /// <summary>
        /// Builds the ribbon from a definition (the one <see cref="GetRibbonXmlStream"/> gave, then
        /// the program's own): each element under ribbon/tabs is the tab of the command "RibbonTab"
        /// and its name, each element under its chunks the chunk of the command "RibbonChunk" and
        /// its name, and each entry of a chunk the widget of the command its text names. A tab or
        /// chunk already built takes the entries of a later definition; an entry whose command the
        /// program does not have is left out.
        /// </summary>
        protected virtual void PopulateRibbon(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            var document = new XmlDocument();
            document.LoadXml(xml);

            Ribbon.BeginUpdate();
            try
            {
                foreach (XmlNode node in document.SelectNodes("ribbon/tabs/*"))
                {
                    PopulateRibbonTab(node);
                }
            }
            finally
            {
                Ribbon.EndUpdate();
            }
        }

        /// <summary>
        /// The tab of the node's command, made when the ribbon has none yet: attribute context names
        /// the editing context it is shown in, secondary the one whose title it is shown under.
        /// </summary>
        protected virtual void PopulateRibbonTab(XmlNode node)
        {
            var command = Instances.UICommands.GetCommand("RibbonTab" + node.Name);
            if (command == null)
            {
                return;
            }

            var tab = Ribbon.FindTab(command);
            if (tab == null)
            {
                tab = new Zaldaren.Windows.Forms.Ribbon.RibbonTab(Ribbon)
                {
                    Manager = ribbonManager,
                    EditingContextReference = node.GetAttribute("context", string.Empty),
                    SecondaryEditingContextReference = node.GetAttribute("secondary")
                };
                tab.Command = command;
                Ribbon.Controls.Add(tab);
                Ribbon.AddTab(tab);
            }

            PopulateRibbonChunks(tab, node.SelectSingleNode("chunks"));
        }

        protected virtual void PopulateRibbonChunks(Zaldaren.Windows.Forms.Ribbon.RibbonTab tab, XmlNode node)
        {
            if (node == null)
            {
                return;
            }

            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                var command = Instances.UICommands.GetCommand("RibbonChunk" + item.Name);
                if (command == null)
                {
                    continue;
                }

                // A chunk given again (by a later definition) takes more entries.
                var chunk = tab.Chunks.OfType<Zaldaren.Windows.Forms.Ribbon.RibbonChunk>().FirstOrDefault(existing => existing.Command == command);
                if (chunk == null)
                {
                    chunk = new Zaldaren.Windows.Forms.Ribbon.RibbonChunk
                    {
                        FurtherOptions = item.GetAttribute("furtheroptions", "0") == "1",
                        Importance = Convert.ToInt32(item.GetAttribute("importance", "0")),
                        Stretch = item.GetAttribute("stretch", "0") == "1",
                        ItemSpacing = Convert.ToInt32(item.GetAttribute("itemspacing", "0")),
                        Padding = new WidgetEdges(3)
                    };
                    if (item.GetAttribute("direction") == "Vertical")
                    {
                        chunk.LayoutDirection = LayoutDirection.Vertical;
                    }

                    if (item.GetAttribute("itemjustification", "center") == "near")
                    {
                        chunk.ItemJustification = ItemJustification.Near;
                    }

                    chunk.Command = command;
                    tab.Chunks.Add(chunk);
                }

                PopulateStripLayout(chunk, item);
            }
        }

        /// <summary>
        /// Fills the layout from the node's entries: a button (the widget of a command that has its
        /// own, else a button bound to the command, dropping down its popup when it has one), a
        /// check box bound to the command its text names, a separator, and nested layouts and
        /// button groups. An entry with visible="0" is skipped.
        /// </summary>
        protected virtual void PopulateStripLayout(StripLayout layout, XmlNode node)
        {
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.NodeType != XmlNodeType.Element || item.GetAttribute("visible", "1") != "1")
                {
                    continue;
                }

                if (item.Name == "button")
                {
                    var command = Instances.UICommands.GetCommand(item.InnerText.Trim());
                    if (command is IRibbonWidgetCommand { Widget: { } widget })
                    {
                        layout.Items.Add(widget);
                    }
                    else if (command != null)
                    {
                        var button = new Zaldaren.Windows.Forms.Ribbon.RibbonButton { Padding = new WidgetEdges(3), Stretch = false };
                        if (item.GetAttribute("textlocation") == "Underneath")
                        {
                            button.TextContentRelation = TextContentRelation.Underneath;
                        }

                        if (command is IRibbonPopupCommand popupCommand)
                        {
                            button.Popup = popupCommand.Popup;
                            button.DropDownStyle = item.GetAttribute("dropdownstyle") == "Separate" ? DropDownStyle.Separate : DropDownStyle.Integral;
                        }

                        button.Command = command;
                        layout.Items.Add(button);
                    }
                }
                else if (item.Name == "checkbox")
                {
                    if (Instances.UICommands.GetCommand(item.InnerText.Trim()) is { } command)
                    {
                        layout.Items.Add(new Zaldaren.Windows.Forms.Ribbon.RibbonCheckBox { Command = command });
                    }
                }
                else if (item.Name == "separator")
                {
                    layout.Items.Add(new RibbonSeparator());
                }
                else if (item.Name == "layout" || item.Name == "buttongroup")
                {
                    StripLayout strip = item.Name == "layout"
                        ? new RibbonStripLayout { Stretch = item.GetAttribute("stretch", "0") == "1", ItemSpacing = Convert.ToInt32(item.GetAttribute("itemspacing", "0")) }
                        : new RibbonButtonGroup { Stretch = false, ItemSpacing = 0 };
                    if (item.GetAttribute("direction") == "Vertical")
                    {
                        strip.LayoutDirection = LayoutDirection.Vertical;
                        strip.ItemJustification = ItemJustification.Near;
                    }

                    layout.Items.Add(strip);
                    PopulateStripLayout(strip, item);
                }
            }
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
                Application.Idle -= OnApplicationIdle;
                shortcutListener?.Dispose();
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
