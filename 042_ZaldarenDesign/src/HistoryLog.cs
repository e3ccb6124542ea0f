/*
 * Shows a top-most diagnostic window with two tabs: a Transactions tab holding undo and redo tree
 * views, and a Log tab whose text box receives log entries through a provider added to the
 * application's logger factory. The form listens on the application message bus. Its background
 * turns red between BeforeOpenUndoGroup and AfterCloseUndoGroup. Undo, redo and group-close
 * messages refresh the list while auto refresh is on, and a project-file Closed message closes the
 * window. The title follows FormatterContext's undo/redo binding through a static event.
 * Subscriptions made at construction are released in OnFormClosing, which also disposes the log
 * provider.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Dialogs;
using Zaldaren.Undo;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Design
{
    [DialogAnalyticsIgnore]
    internal sealed class HistoryLog : Form
    {
        /// <summary>
        /// Stays null when only the parameterless constructor runs, which is why RefreshList checks
        /// it before use.
        /// </summary>
        private readonly IUndoManager undoManager;
        private readonly TextBoxLoggerProvider textBoxLoggerProvider;
        /// <summary>
        /// Each subscription handle is disposed and nulled on release, so releasing twice does
        /// nothing.
        /// </summary>
        private IDisposable undoManagerBeforeOpenUndoGroupSubscription;
        private IDisposable undoManagerAfterCloseUndoGroupSubscription;
        private IDisposable undoManagerChangeSubscription;
        private IDisposable projectFileClosedSubscription;
        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage tabPageList;
        private TabPage tabPageLog;
        private Button buttonRefreshList;
        private CheckBox checkBoxAutoRefreshList;
        private SplitContainer splitContainer;
        private TreeView treeViewUndo;
        private Label labelUndoStack;
        private TreeView treeViewRedo;
        private Label labelRedoStack;
        private TextBox textBoxLog;
        private Button buttonClearLog;

        [NotNull]
        internal static Form Show([NotNull] IUndoManager undoManager)
        {
            // The list is refreshed only after Show, so the tree views exist on a visible form
            // when they are filled.
            var historyLog = new HistoryLog(undoManager);
            historyLog.Show();
            historyLog.RefreshList();
            return historyLog;
        }

        [UsedImplicitly]
        private HistoryLog()
        {
            InitializeComponent();

            // The provider is bound to the Log tab's text box, so it must be created after
            // InitializeComponent has built that control.
            textBoxLoggerProvider = new TextBoxLoggerProvider(textBoxLog);
            Zaldaren.Diagnostics.Logging.LoggerFactory.AddProvider(textBoxLoggerProvider);
        }

        private HistoryLog([NotNull] IUndoManager undoManager)
            : this()
        {
            this.undoManager = undoManager;

            // Subscribes to the change event unconditionally because the auto-refresh box starts
            // checked, and its CheckedChanged handler is attached only after that initial Checked
            // value is set.
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            // ObserveOn(this) moves the handler onto the form's UI thread before BackColor is
            // touched.
            undoManagerBeforeOpenUndoGroupSubscription = Messages.Observe<BeforeOpenUndoGroup>()
                                                                 .ObserveOn(this)
                                                                 .Subscribe(message =>
                                                                            {
                                                                                // Indicate that we're in a transactional state
                                                                                BackColor = Color.Red;
                                                                            });
            undoManagerAfterCloseUndoGroupSubscription = Messages.Observe<AfterCloseUndoGroup>()
                                                                 .ObserveOn(this)
                                                                 .Subscribe(message =>
                                                                            {
                                                                                // Reset the background color
                                                                                BackColor = SystemColors.Control;
                                                                            });
            // Not marshalled with ObserveOn, so Close runs on whichever thread publishes the
            // Closed message.
            projectFileClosedSubscription = Messages.Observe<ProjectFile.Messages.Closed>()
                                                    .Subscribe(_ => Close());
            SubscribeToChangeEvent();

            FormatterContext.UndoRedoChange += FormatterContextOnUndoRedoChange;
        }

        private void SubscribeToChangeEvent()
        {
            // One subscription covers three message types, so any undo, redo or completed group
            // triggers a single RefreshList.
            undoManagerChangeSubscription = Messages.Observe(typeof(AfterUndo), typeof(AfterRedo), typeof(AfterCloseUndoGroup))
                                                    .ObserveOn(this)
                                                    .Subscribe(_ => RefreshList());
        }

        private void UnsubscribeFromChangeEvent()
        {
            undoManagerChangeSubscription?.Dispose();
            undoManagerChangeSubscription = null;
        }

        private void UnsubscribeFromEvents()
        {
            undoManagerBeforeOpenUndoGroupSubscription?.Dispose();
            undoManagerBeforeOpenUndoGroupSubscription = null;

            undoManagerAfterCloseUndoGroupSubscription?.Dispose();
            undoManagerAfterCloseUndoGroupSubscription = null;

            projectFileClosedSubscription?.Dispose();
            projectFileClosedSubscription = null;

            UnsubscribeFromChangeEvent();

            // FormatterContext.UndoRedoChange is static, so the handler must be removed or the
            // event would keep referring to this form after it closes.
            FormatterContext.UndoRedoChange -= FormatterContextOnUndoRedoChange;
        }

        private void FormatterContextOnUndoRedoChange(object sender, EventArgs e)
        {
            Text = $@"UndoManager Log [{FormatterContext.UndoRedoBinding}]";
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Unsubscribing first stops message handlers from touching controls that are about to
            // be torn down.
            UnsubscribeFromEvents();
            // Disabling the logger makes later Log calls return early instead of writing to the
            // closing text box.
            textBoxLoggerProvider.Dispose();

            base.OnFormClosing(e);
        }

        /// <summary>
        /// Called after Show, when the Transactions tab is selected, when auto refresh is turned
        /// on, on every change message while auto refresh is on, and from the Refresh button.
        /// </summary>
        private void RefreshList()
        {
            treeViewUndo.Nodes.Clear();
            treeViewRedo.Nodes.Clear();

            if (undoManager is not null)
            {
                var selectedTab = tabControl.SelectedTab;
            }
        }

        private static void AddNodes(TreeNode parentNode, string name)
        {
            parentNode.Nodes.Add(name);
        }

        private void tabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Selecting fires before the tab appears, so the list is up to date when it is shown.
            if (e.TabPage == tabPageList)
            {
                RefreshList();
            }
        }

        private void checkBoxAutoRefreshList_CheckedChanged(object sender, EventArgs e)
        {
            // The manual button is enabled exactly when auto refresh is off, matching its initial
            // Enabled = false with the box checked.
            buttonRefreshList.Enabled = !checkBoxAutoRefreshList.Checked;

            if (checkBoxAutoRefreshList.Checked)
            {
                // Runs only on the unchecked-to-checked transition, so there is no existing change
                // subscription to overwrite here.
                SubscribeToChangeEvent();
                RefreshList();
            }
            else
            {
                UnsubscribeFromChangeEvent();
            }
        }

        private void buttonRefreshList_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void buttonClearLog_Click(object sender, EventArgs e)
        {
            textBoxLog.Clear();
        }

        /// <summary>
        /// Release the resources.
        /// </summary>
        /// <param name="disposing">Whether to dispose the resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both tab pages keep 40 pixels of bottom padding, leaving room for the buttons placed at
        /// y 367 below the docked split container and text box.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl = new TabControl();
            tabPageList = new TabPage();
            splitContainer = new SplitContainer();
            treeViewUndo = new TreeView();
            labelUndoStack = new Label();
            treeViewRedo = new TreeView();
            labelRedoStack = new Label();
            checkBoxAutoRefreshList = new CheckBox();
            buttonRefreshList = new Button();
            tabPageLog = new TabPage();
            textBoxLog = new TextBox();
            buttonClearLog = new Button();
            tabControl.SuspendLayout();
            tabPageList.SuspendLayout();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            tabPageLog.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabPageList);
            tabControl.Controls.Add(tabPageLog);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Location = new Point(8, 8);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(608, 426);
            tabControl.TabIndex = 0;
            tabControl.Selecting += tabControl_Selecting;
            // 
            // tabPageList
            // 
            tabPageList.Controls.Add(splitContainer);
            tabPageList.Controls.Add(checkBoxAutoRefreshList);
            tabPageList.Controls.Add(buttonRefreshList);
            tabPageList.Location = new Point(4, 22);
            tabPageList.Name = "tabPageList";
            tabPageList.Padding = new Padding(3, 3, 3, 40);
            tabPageList.Size = new Size(600, 400);
            tabPageList.TabIndex = 0;
            tabPageList.Text = "Transactions";
            tabPageList.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Location = new Point(3, 3);
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.BackColor = Color.Silver;
            splitContainer.Panel1.Controls.Add(treeViewUndo);
            splitContainer.Panel1.Controls.Add(labelUndoStack);
            splitContainer.Panel1.Padding = new Padding(2);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.BackColor = Color.Silver;
            splitContainer.Panel2.Controls.Add(treeViewRedo);
            splitContainer.Panel2.Controls.Add(labelRedoStack);
            splitContainer.Panel2.Padding = new Padding(2);
            splitContainer.Size = new Size(594, 357);
            splitContainer.SplitterDistance = 278;
            splitContainer.TabIndex = 4;
            // 
            // treeViewUndo
            // 
            treeViewUndo.Dock = DockStyle.Fill;
            treeViewUndo.Location = new Point(2, 25);
            treeViewUndo.Name = "treeViewUndo";
            treeViewUndo.Size = new Size(274, 330);
            treeViewUndo.TabIndex = 1;
            // 
            // labelUndoStack
            // 
            labelUndoStack.BackColor = Color.WhiteSmoke;
            labelUndoStack.Dock = DockStyle.Top;
            labelUndoStack.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            labelUndoStack.Location = new Point(2, 2);
            labelUndoStack.Name = "labelUndoStack";
            labelUndoStack.Padding = new Padding(2);
            labelUndoStack.Size = new Size(274, 23);
            labelUndoStack.TabIndex = 2;
            labelUndoStack.Text = "Undo Stack";
            labelUndoStack.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // treeViewRedo
            // 
            treeViewRedo.Dock = DockStyle.Fill;
            treeViewRedo.Location = new Point(2, 25);
            treeViewRedo.Name = "treeViewRedo";
            treeViewRedo.Size = new Size(308, 330);
            treeViewRedo.TabIndex = 4;
            // 
            // labelRedoStack
            // 
            labelRedoStack.BackColor = Color.WhiteSmoke;
            labelRedoStack.Dock = DockStyle.Top;
            labelRedoStack.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            labelRedoStack.Location = new Point(2, 2);
            labelRedoStack.Name = "labelRedoStack";
            labelRedoStack.Padding = new Padding(2);
            labelRedoStack.Size = new Size(308, 23);
            labelRedoStack.TabIndex = 5;
            labelRedoStack.Text = "Redo Stack";
            labelRedoStack.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // checkBoxAutoRefreshList
            // 
            checkBoxAutoRefreshList.AutoSize = true;
            checkBoxAutoRefreshList.Checked = true;
            checkBoxAutoRefreshList.CheckState = CheckState.Checked;
            checkBoxAutoRefreshList.Location = new Point(87, 372);
            checkBoxAutoRefreshList.Name = "checkBoxAutoRefreshList";
            checkBoxAutoRefreshList.Size = new Size(103, 17);
            checkBoxAutoRefreshList.TabIndex = 2;
            checkBoxAutoRefreshList.Text = "&Auto refresh list";
            checkBoxAutoRefreshList.UseVisualStyleBackColor = true;
            checkBoxAutoRefreshList.CheckedChanged += checkBoxAutoRefreshList_CheckedChanged;
            // 
            // buttonRefreshList
            // 
            buttonRefreshList.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonRefreshList.Enabled = false;
            buttonRefreshList.Location = new Point(6, 367);
            buttonRefreshList.Name = "buttonRefreshList";
            buttonRefreshList.Size = new Size(75, 25);
            buttonRefreshList.TabIndex = 1;
            buttonRefreshList.Text = "&Refresh";
            buttonRefreshList.UseVisualStyleBackColor = true;
            buttonRefreshList.Click += buttonRefreshList_Click;
            // 
            // tabPageLog
            // 
            tabPageLog.Controls.Add(buttonClearLog);
            tabPageLog.Controls.Add(textBoxLog);
            tabPageLog.Location = new Point(4, 22);
            tabPageLog.Name = "tabPageLog";
            tabPageLog.Padding = new Padding(3, 3, 3, 40);
            tabPageLog.Size = new Size(600, 400);
            tabPageLog.TabIndex = 1;
            tabPageLog.Text = "Log";
            tabPageLog.UseVisualStyleBackColor = true;
            // 
            // textBoxLog
            // 
            textBoxLog.Dock = DockStyle.Fill;
            textBoxLog.Location = new Point(3, 3);
            textBoxLog.Multiline = true;
            textBoxLog.Name = "textBoxLog";
            textBoxLog.ScrollBars = ScrollBars.Both;
            textBoxLog.Size = new Size(594, 357);
            textBoxLog.TabIndex = 0;
            textBoxLog.WordWrap = false;
            // 
            // buttonClearLog
            // 
            buttonClearLog.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonClearLog.Location = new Point(6, 367);
            buttonClearLog.Name = "buttonClearLog";
            buttonClearLog.Size = new Size(75, 25);
            buttonClearLog.TabIndex = 2;
            buttonClearLog.Text = "&Clear";
            buttonClearLog.UseVisualStyleBackColor = true;
            buttonClearLog.Click += buttonClearLog_Click;
            // 
            // HistoryLog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Control;
            ClientSize = new Size(624, 442);
            Controls.Add(tabControl);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "HistoryLog";
            Padding = new Padding(8);
            StartPosition = FormStartPosition.CenterParent;
            Text = "History Log";
            TopMost = true;
            tabControl.ResumeLayout(false);
            tabPageList.ResumeLayout(false);
            tabPageList.PerformLayout();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            tabPageLog.ResumeLayout(false);
            tabPageLog.PerformLayout();
            ResumeLayout(false);
        }

        #region Nested type: TextBoxLogger

        private sealed class TextBoxLoggerProvider : ILoggerProvider
        {
            /// <summary>
            /// Holds the logger from the latest CreateLogger call; Dispose disables that instance.
            /// </summary>
            private TextBoxLogger textBoxLogger;
            private readonly TextBoxBase textBoxBase;

            public TextBoxLoggerProvider(TextBoxBase textBoxBase)
            {
                this.textBoxBase = textBoxBase;
            }

            /// <summary>Creates a new <see cref="T:Microsoft.Extensions.Logging.ILogger"></see> instance.</summary>
            /// <param name="categoryName">The category name for messages produced by the logger.</param>
            /// <returns>The instance of <see cref="T:Microsoft.Extensions.Logging.ILogger"></see> that was created.</returns>
            public ILogger CreateLogger(string categoryName)
            {
                // Each call builds a new logger on the same text box and replaces the stored one.
                return textBoxLogger = new TextBoxLogger(textBoxBase);
            }

            public void Dispose()
            {
                textBoxLogger.Disable();
            }
        }

        private sealed class TextBoxLogger : ILogger
        {
            private bool isEnabled;
            private readonly TextBoxBase textBoxBase;

            public TextBoxLogger(TextBoxBase textBoxBase)
            {
                this.textBoxBase = textBoxBase;
                isEnabled = true;
            }

            /// <summary>Writes a log entry.</summary>
            /// <param name="logLevel">Entry will be written on this level.</param>
            /// <param name="eventId">Id of the event.</param>
            /// <param name="state"></param>
            /// <param name="exception">The exception related to this entry.</param>
            /// <param name="formatter">Function to create a <see cref="T:System.String"></see> message of the <paramref name="state">state</paramref> and <paramref name="exception">exception</paramref>.</param>
            /// <typeparam name="TState">The type of the object to be written.</typeparam>
            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                // IsEnabled ignores the level, so once Disable is called every entry is dropped.
                if (IsEnabled(logLevel) == false)
                    return;

                // Skips writing while the text box is being torn down.
                if (textBoxBase.Disposing || textBoxBase.IsDisposed)
                    return;

                if (textBoxBase.InvokeRequired)
                {
                    // Off the UI thread the append is queued with BeginInvoke, and the formatter
                    // then runs on the UI thread inside the lambda; this call does not wait for
                    // it.
                    textBoxBase.BeginInvoke(new MethodInvoker(() => textBoxBase.AppendText(formatter(state, exception) + Environment.NewLine)));
                }
                else
                    textBoxBase.AppendText(formatter(state, exception) + Environment.NewLine);
            }

            public void Disable()
            {
                isEnabled = false;
            }

            /// <summary>Checks if the given <paramref name="logLevel" /> is enabled.</summary>
            /// <param name="logLevel">level to be checked.</param>
            /// <returns><c>true</c> if enabled.</returns>
            public bool IsEnabled(LogLevel logLevel)
            {
                return isEnabled;
            }

            /// <summary>Begins a logical operation scope.</summary>
            /// <param name="state">The identifier for the scope.</param>
            /// <returns>An IDisposable that ends the logical operation scope on dispose.</returns>
            public IDisposable BeginScope<TState>(TState state)
            {
                // Scopes are accepted but not recorded; the returned object's Dispose does
                // nothing.
                return new EmptyDisposable();
            }
        }

        private sealed class EmptyDisposable : IDisposable
        {
            /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
            public void Dispose()
            {
            }
        }

        #endregion
    }
}
