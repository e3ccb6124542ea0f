using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The modeless tabbed dialog of the formatting tools (Format Shape, Format Background, Size and
    /// Position): a column of tab buttons on the left, the active tab's page beside it, a help link
    /// and the OK/Close buttons below. The edits its pages make through
    /// <see cref="BeginOrAppendToUndoGrouping"/> carry <see cref="UndoGroupingToken"/>, so the owner
    /// can tell them from changes made elsewhere.
    /// </summary>
    [ToolboxItem(false)]
    public class TabDialog : MetroForm
    {
        /// <summary>Default width of the column of tab buttons.</summary>
        public const int TabsWidth = 150;

        private const int TabButtonHeight = 32;
        private const int ButtonRowHeight = 46;
        private const int IconTextSpacing = 6;
        private const int TabTextPadding = 16;

        private readonly ITabs tabs;
        private readonly Panel panelTabs;
        private readonly Panel panelPage;
        private readonly Panel panelButtons;
        private readonly MetroLinkLabel linkHelp;
        private readonly MetroLabel labelObjectId;
        private readonly MetroButton buttonOk;
        private readonly MetroButton buttonClose;
        private readonly MetroButton[] tabButtons;
        private readonly string helpTitle;

        private TabDialog(ITabs tabs, Icon icon, string title, string helpLinkText, string helpTitle, bool resizable, Size clientSize, int tabsWidth)
        {
            this.tabs = tabs;
            this.helpTitle = helpTitle;

            SuspendLayout();
            Icon = icon;
            Text = title;
            ShowInTaskbar = false;
            FormBorderStyle = resizable ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            KeyPreview = true;

            panelButtons = new Panel { Dock = DockStyle.Bottom, Height = ButtonRowHeight, Name = "panelButtons" };
            buttonClose = new MetroButton { Name = "buttonClose", Text = Properties.Resources.MessageBoxTextCancel, DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Size = new Size(87, 26) };
            buttonOk = new MetroButton { Name = "buttonOk", Text = Properties.Resources.MessageBoxTextOk, DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Size = new Size(87, 26) };
            linkHelp = new MetroLinkLabel { Name = "linkHelp", Text = helpLinkText ?? string.Empty, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Bottom, Visible = false };
            labelObjectId = new MetroLabel { Name = "labelObjectId", AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Bottom, Visible = false };
            panelButtons.Controls.Add(buttonClose);
            panelButtons.Controls.Add(buttonOk);
            panelButtons.Controls.Add(linkHelp);
            panelButtons.Controls.Add(labelObjectId);

            panelTabs = new Panel { Dock = DockStyle.Left, Width = tabsWidth > 0 ? tabsWidth : TabsWidth, Name = "panelTabs" };
            panelPage = new Panel { Dock = DockStyle.Fill, Name = "panelPage", Padding = new Padding(11) };

            Controls.Add(panelPage);
            Controls.Add(panelTabs);
            Controls.Add(panelButtons);

            tabButtons = new MetroButton[tabs.Tabs.Count];
            for (int i = 0; i < tabs.Tabs.Count; i++)
            {
                ITab tab = tabs.Tabs[i];
                var button = new MetroButton
                {
                    Name = "tab" + i,
                    Text = tab.Name,
                    Image = tab.Icon,
                    ImageAlign = ContentAlignment.MiddleLeft,
                    TextAlign = ContentAlignment.MiddleLeft,
                    TextImageRelation = TextImageRelation.ImageBeforeText,
                    Dock = DockStyle.Top,
                    Height = TabButtonHeight,
                    AllowDown = true,
                    Tag = i,
                };
                button.Click += TabButton_Click;
                tabButtons[i] = button;
            }

            // Docked to the top in reverse so the first tab stands at the top.
            for (int i = tabButtons.Length - 1; i >= 0; i--)
            {
                panelTabs.Controls.Add(tabButtons[i]);
            }

            AcceptButton = buttonOk;
            CancelButton = buttonClose;
            buttonClose.Click += (sender, e) => Close();
            buttonOk.Click += (sender, e) => Close();
            linkHelp.LinkClicked += LinkHelp_LinkClicked;

            ClientSize = clientSize;
            ResumeLayout(false);
            LayoutButtonRow();
            panelButtons.Resize += (sender, e) => LayoutButtonRow();

            SetActiveTab(tabs.ActiveTabIndex);
        }

        /// <summary>
        /// Creates the dialog for <paramref name="tabs"/>, owned by <paramref name="owner"/>, and shows it modeless;
        /// <paramref name="clientSize"/> is its size, kept unless <paramref name="resizable"/>.
        /// </summary>
        public static TabDialog Show(Form owner, ITabs tabs, Icon icon, string title, string helpLinkText, string helpTitle, bool resizable, Size clientSize, int tabsWidth)
        {
            var dialog = new TabDialog(tabs, icon, title, helpLinkText, helpTitle, resizable, clientSize, tabsWidth);
            dialog.Owner = owner;
            dialog.Show(owner);
            return dialog;
        }

        /// <summary>
        /// Shows the dialog for <paramref name="tabs"/> modal over the main window, opening on
        /// <paramref name="activeTab"/>; the tab shown when it closes is handed back. True when it
        /// was closed with OK.
        /// </summary>
        public static bool ShowDialog(ITabs tabs, Icon icon, string title, string helpLinkText, string helpTitle, string description,
            ref ITab activeTab, bool resizable, Size clientSize, bool showHelpLink, bool showObjectId, object objectId,
            bool showInTaskbar, int tabsWidth)
        {
            int index = activeTab == null ? -1 : tabs.Tabs.IndexOf(activeTab);
            if (index >= 0)
            {
                tabs.ActiveTabIndex = index;
            }

            using var dialog = new TabDialog(tabs, icon, title, helpLinkText, helpTitle, resizable, clientSize, tabsWidth);
            dialog.AccessibleDescription = description;
            dialog.ShowHelpLink = showHelpLink;
            dialog.ShowInTaskbar = showInTaskbar;
            dialog.DisplayObjectId(showObjectId, objectId);
            DialogResult result = dialog.ShowDialog(Forms.MainFormBase.Current);
            activeTab = tabs.Tabs[tabs.ActiveTabIndex];
            return result == DialogResult.OK;
        }

        /// <summary>
        /// The width a tab button needs for <paramref name="name"/> and <paramref name="icon"/>.
        /// </summary>
        public static int MeasureTabWidth(string name, Graphics g, Image icon)
        {
            int width = TextRenderer.MeasureText(g, name ?? string.Empty, SystemFonts.MessageBoxFont).Width + TabTextPadding;
            if (icon != null)
            {
                width += icon.Width + IconTextSpacing;
            }

            return width;
        }

        /// <summary>
        /// The token added to every undo group that the pages of this dialog begin or append to.
        /// </summary>
        public object UndoGroupingToken { get; } = new object();

        /// <summary>Whether the help link is shown below the pages.</summary>
        public bool ShowHelpLink
        {
            get => linkHelp.Visible;
            set => linkHelp.Visible = value;
        }

        /// <summary>The index of the tab whose page is shown.</summary>
        public int ActiveTabIndex => tabs.ActiveTabIndex;

        /// <summary>
        /// Begins an undo group, or reopens <paramref name="appendToUndoGroup"/> when it is still the
        /// most recent step, and marks it with <see cref="UndoGroupingToken"/>. Null without an undo manager.
        /// </summary>
        public IUndoGroup BeginOrAppendToUndoGrouping(IUndoManager undoManager, IUndoGroup appendToUndoGroup, string actionName)
        {
            if (undoManager == null)
            {
                return null;
            }

            IUndoGroup undoGroup = undoManager.BeginOrAppendToUndoGrouping(appendToUndoGroup, actionName);
            if (undoGroup != null && !undoGroup.HasToken(UndoGroupingToken))
            {
                undoGroup.AddToken(UndoGroupingToken);
            }

            return undoGroup;
        }

        /// <summary>Shows the page of the tab at <paramref name="index"/> and activates that tab.</summary>
        public void SetActiveTab(int index)
        {
            if (index < 0 || index >= tabs.Tabs.Count)
            {
                index = 0;
            }

            if (tabs.Tabs.Count == 0)
            {
                return;
            }

            ITab tab = tabs.Tabs[index];
            UserControl page = tab.UI;
            panelPage.SuspendLayout();
            foreach (Control control in panelPage.Controls)
            {
                if (control != page)
                {
                    control.Visible = false;
                }
            }

            if (page != null)
            {
                if (page.Parent != panelPage)
                {
                    page.Dock = DockStyle.Fill;
                    panelPage.Controls.Add(page);
                }

                page.Visible = true;
            }

            panelPage.ResumeLayout(true);

            for (int i = 0; i < tabButtons.Length; i++)
            {
                tabButtons[i].Down = i == index;
            }

            tabs.ActiveTabIndex = index;
            tab.Activate();
        }

        /// <summary>Sets the dialog's caption.</summary>
        public void SetTitle(string title)
        {
            Text = title;
        }

        /// <summary>Shows the object ID of a single selected object below the pages, or hides it.</summary>
        public void DisplayObjectId(bool show, object objectId)
        {
            labelObjectId.Text = show && objectId != null ? objectId.ToString() : string.Empty;
            labelObjectId.Visible = show && objectId != null;
            LayoutButtonRow();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!tabs.CanClose)
            {
                e.Cancel = true;
                return;
            }

            // OK keeps the pages' state (the Options dialog's settings); Cancel and Close leave it.
            if (DialogResult == DialogResult.OK)
            {
                tabs.SaveState();
            }

            base.OnFormClosing(e);
        }

        private void TabButton_Click(object sender, EventArgs e)
        {
            SetActiveTab((int)((Control)sender).Tag);
        }

        private void LinkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help for the active page goes by its in-product content; whoever owns the help
            // system handles the request.
            OnHelpRequested(new HelpEventArgs(MousePosition));
        }

        private void LayoutButtonRow()
        {
            int top = (panelButtons.Height - buttonClose.Height) / 2;
            buttonClose.Location = new Point(panelButtons.ClientSize.Width - buttonClose.Width - 18, top);
            buttonOk.Location = new Point(buttonClose.Left - buttonOk.Width - 11, top);
            linkHelp.Location = new Point(panelTabs.Width + 11, (panelButtons.Height - linkHelp.Height) / 2);
            labelObjectId.Location = new Point(11, (panelButtons.Height - labelObjectId.Height) / 2);
        }

        /// <summary>The name under which the help for this dialog is looked up.</summary>
        public string HelpTitle => helpTitle;
    }
}
