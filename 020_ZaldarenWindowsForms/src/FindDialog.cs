/*
 * Runs a single modeless find-and-replace dialog shared through the static _dialog field. Show
 * builds it on demand, attaches the search provider, places it and reloads the history saved by
 * the previous instance; the other static helpers act on it only if it exists. The button handlers
 * push the typed text into most-recent-first combo histories and pass the work to the
 * IFindTextProvider, using _findcount to tell a first search, which resets the provider, from
 * later ones. BeginFind and EndFind bracket each operation with a nesting counter that blocks
 * re-entry, defers control updates and keeps IsFocused true while message boxes are up. Closing
 * copies the location and histories into static fields and discards the instance, so the next Show
 * starts a fresh one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Resources.Properties;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Find dialog.
    /// </summary>
    public sealed class FindDialog : BaseForm
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        private FindDialog()
        {
            // Private: instances are created only through Show.
            InitializeComponent();
        }
        /// <summary>
        /// Show the find dialog for the specified owner.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="provider">The <see cref="IFindTextProvider"/>.</param>
        public static FindDialog Show(IWin32Window owner, IFindTextProvider provider)
        {
            if (provider is null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            // Only a missing dialog gets set up. If one already exists, its provider, position and
            // history are left as they are, and only the mode and focus below change.
            if (_dialog is null)
            {
                _dialog = new FindDialog();
                // Must follow the assignment above, since SetProvider does nothing while _dialog
                // is null.
                SetProvider(provider);
                // Set dialog position
                if (owner is null)
                {
                    // No owner so center it about the current screen.
                    _dialog.StartPosition = FormStartPosition.CenterScreen;
                }
                else
                {
                    // An owner that is not a Form leaves StartPosition as the form already has it.
                    Form form = owner as Form;
                    if (form != null)
                    {
                        // Position it about the middle of the parent.
                        if (!_lastLocation.IsEmpty)
                        {
                            // A location saved by an earlier instance's OnClosing wins over
                            // centering, so the dialog reopens where it was last closed.
                            _dialog.Location = _lastLocation;
                        }
                        else
                        {
                            Rectangle rectangle = form.RectangleToScreen(form.ClientRectangle);
                            // Clipping to the screen's working area centers the dialog on the
                            // visible part of an owner that runs off-screen.
                            rectangle = Rectangle.Intersect(rectangle, Screen.FromControl(form).WorkingArea);
                            // Centers within that rectangle. For example, an owner area at
                            // (100,100) sized 800x600 with a 400x200 dialog gives (100 + 400/2,
                            // 100 + 400/2) = (300,300).
                            _dialog.Location = new Point(rectangle.Left + (rectangle.Width - _dialog.Width) / 2, rectangle.Top + (rectangle.Height - _dialog.Height) / 2);
                        }
                        // Manual is needed for the Location set above to take effect when the form
                        // is first shown.
                        _dialog.StartPosition = FormStartPosition.Manual;
                    }
                }
                // History is loaded only into a newly built instance; a reused one keeps its own
                // combo items.
                _dialog.LoadHistory();
            }
            // Every Show returns to find mode, collapsing the replace controls even if they were
            // open.
            _dialog.ShowReplace = false;
            if (!_dialog.Visible)
            {
                // Show(owner) opens the dialog modeless; an instance that is already visible is
                // not shown again.
                _dialog.Show(owner);
            }
            // Focuses and selects the find text on every call, not only the first, so a repeat
            // call returns the caret to the search box.
            _dialog.SelectDefault();
            return _dialog;
        }
        /// <summary>
        /// Set the search provider.
        /// </summary>
        /// <param name="provider">The <see cref="IFindTextProvider"/>.</param>
        public static void SetProvider(IFindTextProvider provider)
        {
            if (provider is null)
            {
                throw new ArgumentNullException(nameof(provider));
            }
            // With no dialog open, the provider is ignored rather than stored, so it must be
            // passed again to Show.
            if (_dialog is not null)
            {
                // The dialog owns its provider: the old one is unsubscribed and disposed before
                // the new one replaces it.
                _dialog.RemoveProvider();
                _dialog._provider = provider;
                // The selection changed handler updates control which
                // do not depend on document data.
                _dialog._provider.SelectionChanged += _dialog.SelectionChanged;
            }
        }
        /// <summary>
        /// Remove the existing search provider.
        /// </summary>
        private void RemoveProvider()
        {
            if (_provider != null)
            {
                // The selection changed handler updates control which
                // do not depend on document data.
                _provider.SelectionChanged -= SelectionChanged;
                _provider.Dispose();
                // Clearing the field makes a second call, such as the one from OnClosed, do
                // nothing.
                _provider = null;
            }
        }
        /// <summary>
        /// Selection changed handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void SelectionChanged(object sender, EventArgs e)
        {
            // Selection changes caused by the dialog's own find or replace are ignored here;
            // EndFind refreshes the controls once the outermost operation ends.
            if (!IsFinding)
            {
                UpdateControls();
            }
        }
        /// <summary>
        /// Returns true if the find dialog is visible.
        /// </summary>
        public static bool IsShowing => _dialog is not null;
        /// <summary>
        /// Show the find dialog if already visible,
        /// </summary>
        public static void ShowIfHidden()
        {
            if (_dialog is not null)
            {
                // Shows an existing hidden dialog again without an owner. IsShowing also reports
                // true for such a hidden instance, since it checks only that _dialog exists.
                _dialog.Show();
            }
        }
        /// <summary>
        /// Hide the find dialog.
        /// </summary>
        public static void HideIfShowing()
        {
            if (_dialog is not null)
            {
                // Hiding keeps the instance, its provider and its combo contents; only Close
                // discards them.
                _dialog.Hide();
            }
        }
        /// <summary>
        /// Close the find dialog.
        /// </summary>
        public static void CloseIfShowing()
        {
            if (_dialog is not null)
            {
                // Use close, not hide, so we can dispose of
                // all the image resources.
                _dialog.Close();
            }
        }
        /// <summary>
        /// Returns true if the find dialog has focus.
        /// </summary>
        public static bool IsFocused()
        {
            // _focused covers the span of a find, when a message box may hold the real focus, so
            // the dialog still counts as focused then.
            return _dialog is not null && (_dialog._focused || _dialog.ContainsFocus);
        }

        /// <summary>
        /// Reset the search for the first match and next replacement.
        /// </summary>
        public static void Reset()
        {
            if (_dialog is not null && !_dialog.IsFinding)
            {
                // Zeroing the count makes the next find or replace begin with a provider reset, as
                // a first search. The reset is skipped mid-operation so a running search is not
                // disturbed.
                _dialog._findcount = 0;
                _dialog._provider.Reset();
            }
        }

        /// <summary>
        /// Begin find.
        /// </summary>
        public void BeginFind()
        {
            // Only the outermost BeginFind sets _focused; nested calls, such as FindNext inside a
            // replace, only raise the count.
            if (_updatecount == 0)
            {
                _focused = true;
            }
            Interlocked.Increment(ref _updatecount);
        }
        /// <summary>
        /// End find.
        /// </summary>
        internal void EndFind()
        {
            // Each BeginFind needs exactly one EndFind. An extra EndFind would push the count
            // below zero, so it is clamped back to 0, letting a later BeginFind still bring it
            // above zero.
            int count = Interlocked.Decrement(ref _updatecount);
            if (count < 0)
            {
                _updatecount = 0;
            }
            else if (count == 0)
            {
                // Controls are refreshed only when the outermost operation ends, covering any
                // selection changes skipped while finding.
                UpdateControls();
                _focused = false;
            }
        }
        /// <summary>
        /// Returns true if finding.
        /// </summary>
        internal bool IsFinding => _updatecount > 0;

        /// <inheritdoc />
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Handles the first display; for later calls Show invokes SelectDefault itself, since
            // OnShown fires only once per form.
            SelectDefault();
        }

        /// <summary>
        /// Select default text.
        /// </summary>
        private void SelectDefault()
        {
            // Focus and SelectAll need the combo's window handle, so before the handle exists this
            // does nothing and OnShown repeats it later.
            if (comboBoxFind.IsHandleCreated)
            {
                comboBoxFind.Focus();
                comboBoxFind.SelectAll();
            }
        }
        /// <inheritdoc />
        protected override void OnClosing(CancelEventArgs e)
        {
            // Save history.
            _lastLocation = DesktopLocation;
            // The combo items and the location go into static fields that outlive this instance;
            // LoadHistory on the next dialog reads them back.
            _lastfind = new object[comboBoxFind.Items.Count];
            comboBoxFind.Items.CopyTo(_lastfind, 0);
            _lastreplace = new object[comboBoxReplace.Items.Count];
            comboBoxReplace.Items.CopyTo(_lastreplace, 0);
            base.OnClosing(e);
        }
        /// <inheritdoc />
        protected override void OnClosed(EventArgs e)
        {
            // Unsubscribes and disposes the provider, then clears the singleton so the next Show
            // builds a new dialog.
            RemoveProvider();
            _dialog = null;
            base.OnClosed(e);
        }

        /// <summary>
        /// Load find and replace history.
        /// </summary>
        private void LoadHistory()
        {
            // Items are added in their saved order, which is most recent first, so selecting index
            // 0 restores the last text used.
            object[] items = _lastfind;
            if (items != null && items.Length > 0)
            {
                comboBoxFind.BeginUpdate();
                try
                {
                    foreach (object item in items)
                    {
                        comboBoxFind.Items.Add(item);
                    }
                }
                finally
                {
                    comboBoxFind.EndUpdate();
                }
                comboBoxFind.SelectedIndex = 0;
            }
            items = _lastreplace;
            if (items != null && items.Length > 0)
            {
                comboBoxReplace.BeginUpdate();
                try
                {
                    foreach (object item in items)
                    {
                        comboBoxReplace.Items.Add(item);
                    }
                }
                finally
                {
                    comboBoxReplace.EndUpdate();
                }
                comboBoxReplace.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns true to show the replace controls.
        /// </summary>
        bool ShowReplace
        {
            get
            {
                return _showreplace;
            }
            set
            {
                // The body runs only on a real change. Since _showreplace starts true, the first
                // Show's switch to false still lays the dialog out in find mode.
                if (_showreplace != value)
                {
                    _showreplace = value;
                    if (_showreplace)
                    {
                        Text = Properties.Resources.Replace;
                        // Replace mode grows the client area to 206 pixels high to uncover the
                        // replace row; find mode shrinks it back to 141. The width is kept in both
                        // cases.
                        ClientSize = new Size(ClientSize.Width, 206);
                        buttonReplace.Text = Properties.Resources.AndReplace;
                        labelReplace.Show();
                        comboBoxReplace.Show();
                        buttonReplaceAll.Show();
                        comboBoxReplace.Focus();
                    }
                    else
                    {
                        Text = Properties.Resources.Find;
                        ClientSize = new Size(ClientSize.Width, 141);
                        buttonReplace.Text = Properties.Resources.AndReplaceDotDotDot;
                        labelReplace.Hide();
                        comboBoxReplace.Hide();
                        buttonReplaceAll.Hide();
                    }
                    // Refreshed because the replace button's enabled rule depends on the mode.
                    UpdateControls();
                }
            }
        }

        /// <summary>
        /// Updates the controls based on the current states.
        /// </summary>
        private void UpdateControls()
        {
            // Reads the find text once. Whole words is disabled for text containing a space, so
            // "foo bar" disables it while "foo" or empty text leaves it enabled.
            string searchtext = comboBoxFind.Text;
            // Set button enabled states.
            buttonFind.Enabled = !string.IsNullOrEmpty(searchtext);
            // In find mode the replace button only expands the dialog, so it stays enabled; in
            // replace mode it needs a current selection in the provider.
            buttonReplace.Enabled = !ShowReplace || _provider.HasSelection;
            buttonReplaceAll.Enabled = !string.IsNullOrEmpty(searchtext);
            // Can only search whole words if we have no spaces.
            checkBoxWholeWords.Enabled = string.IsNullOrEmpty(searchtext) || !searchtext.Contains(" ");
        }
        /// <summary>
        /// Close button handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Text changed handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void comboBoxFind_TextChanged(object sender, EventArgs e)
        {
            _findcount = 0;
            UpdateControls();
        }
        /// <summary>
        /// Text changed handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void comboBoxReplace_TextChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }
        /// <summary>
        /// Replace button click handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void buttonReplace_Click(object sender, EventArgs e)
        {
            // In find mode the first click only switches to replace mode; no replacement happens
            // until the button is clicked again.
            if (!ShowReplace)
            {
                ShowReplace = true;
                return;
            }
            if (!IsFinding)
            {
                BeginFind();
                try
                {
                    AddFindHistory();
                    AddReplaceHistory();
                    // A zero count means no match has been found since the last reset, so the
                    // provider is reset to begin from the start.
                    if (_findcount == 0)
                    {
                        // First replace.
                        _provider.Reset();
                    }
                    // False means nothing was left to replace: the finished message is shown and
                    // the count zeroed, so the next click starts over. Otherwise FindNext advances
                    // to the next match, nested inside this BeginFind.
                    if (!_provider.Replace(comboBoxFind.Text, comboBoxReplace.Text))
                    {
                        ShowFinishedMessage();
                        _findcount = 0;
                    }
                    else
                    {
                        FindNext();
                    }

                    SelectDefault();
                }
                finally
                {
                    EndFind();
                }
            }
        }

        private string _applicationname;
        /// <summary>
        /// Application name.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                // Resolved once from the entry assembly's name and cached for later messages.
                if (string.IsNullOrEmpty(_applicationname))
                {
                    System.Reflection.AssemblyName aname = AssemblyEx.GetEntryAssembly().GetName();
                    _applicationname = aname.Name;
                }
                return _applicationname;
            }
        }
        /// <summary>
        /// Show finished message.
        /// </summary>
        private void ShowFinishedMessage()
        {
            MessageBoxEx.ShowInformation(string.Format(CultureInfo.CurrentCulture, Zaldaren.Windows.Forms.Properties.Resources.XFindFinishedMessage, ApplicationName));
        }
        /// <summary>
        /// Show nothing found message.
        /// </summary>
        private void ShowNothingFoundMessage()
        {
            MessageBoxEx.ShowInformation(
string.Format(
    CultureInfo.CurrentCulture,
    Zaldaren.Windows.Forms.Properties.Resources.XNothingFoundMessage,
    ApplicationName));
        }
        /// <summary>
        /// Show replace all message.
        /// </summary>
        private void ShowReplaceAllMessage(int replaceCount)
        {
            string message;
            // A count of exactly 1 uses the singular message with only the application name. Any
            // other count, e.g. 3, uses the plural message with the count as its second argument.
            if (replaceCount == 1)
            {
                message = string.Format(
CultureInfo.CurrentCulture,
Zaldaren.Windows.Forms.Properties.Resources.XReplaceCountOne,
ApplicationName);
            }
            else
            {
                message = string.Format(
CultureInfo.CurrentCulture,
Zaldaren.Windows.Forms.Properties.Resources.XYReplaceCountMany,
ApplicationName,
replaceCount);
            }
            MessageBoxEx.ShowInformation(message);
        }
        /// <summary>
        /// Find button click handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void buttonFind_Click(object sender, EventArgs e)
        {
            // Unlike replace, this handler does not call BeginFind itself; FindNext brackets its
            // own work.
            if (!IsFinding)
            {
                AddFindHistory();
                FindNext();
                SelectDefault();
            }
        }
        /// <summary>
        /// Find next.
        /// </summary>
        private void FindNext()
        {
            BeginFind();
            try
            {
                if (_findcount == 0)
                {
                    // First search.
                    _provider.Reset();
                }
                // With two matches, clicks one and two succeed and raise the count to 2. Click
                // three fails, shows the finished message and zeroes the count. Click four resets
                // the provider and finds the first match again.
                if (!_provider.FindText(comboBoxFind.Text, checkBoxMatchCase.Checked, checkBoxWholeWords.Checked))
                {
                    // Set the enabled state for the replace control directly so that we don't mess with the text.
                    buttonReplace.Enabled = !ShowReplace;
                    // No more text.
                    if (_findcount == 0)
                    {
                        // Nothing found.
                        ShowNothingFoundMessage();
                    }
                    else
                    {
                        ShowFinishedMessage();
                        _findcount = 0;
                    }

                    SelectDefault();
                }
                else
                {
                    // After a match, replace is enabled directly rather than through
                    // UpdateControls.
                    buttonReplace.Enabled = true;
                    _findcount++;
                }
            }
            finally
            {
                EndFind();
            }
        }
        /// <summary>
        /// Add current find text to the history.
        /// </summary>
        private void AddFindHistory()
        {
            string findtext = comboBoxFind.Text;
            // Moves the text to the top of the history: with items [b, a] and text a, a is removed
            // and reinserted, giving [a, b]. Empty text, or text already at index 0, leaves the
            // list alone.
            if (!string.IsNullOrEmpty(findtext) && (comboBoxFind.Items.IndexOf(findtext) != 0))
            {
                comboBoxFind.Items.Remove(findtext);
                comboBoxFind.Items.Insert(0, findtext);
                comboBoxFind.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Add current replace text to the history.
        /// </summary>
        private void AddReplaceHistory()
        {
            string replacetext = comboBoxReplace.Text;
            // Same most-recent-first rule for the replace history.
            if (!string.IsNullOrEmpty(replacetext) && (comboBoxReplace.Items.IndexOf(replacetext) != 0))
            {
                comboBoxReplace.Items.Remove(comboBoxReplace.Text);
                comboBoxReplace.Items.Insert(0, comboBoxReplace.Text);
                comboBoxReplace.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Replace all button click handler.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void buttonReplaceAll_Click(object sender, EventArgs e)
        {
            if (!IsFinding)
            {
                BeginFind();
                try
                {
                    AddFindHistory();
                    AddReplaceHistory();
                    // Replace all always starts from a reset provider, whatever _findcount holds.
                    _provider.Reset();
                    int replaceCount = _provider.ReplaceAll(comboBoxFind.Text, comboBoxReplace.Text, checkBoxMatchCase.Checked, checkBoxWholeWords.Checked);
                    if (replaceCount == 0)
                    {
                        // Nothing found.
                        ShowNothingFoundMessage();
                    }
                    else
                    {
                        ShowReplaceAllMessage(replaceCount);
                        // The count is zeroed only after something was replaced; a fruitless
                        // replace all leaves its earlier value.
                        _findcount = 0;
                    }

                    SelectDefault();
                }
                finally
                {
                    EndFind();
                }
            }
        }

        /// <summary>
        /// Dispose of managed resources
        /// </summary>
        /// <param name="disposing"></param>
        /// <returns></returns>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when it has been created.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Zaldaren.Windows.Forms.FindDialog));
            this.labelFind = new MetroLabel();
            this.comboBoxFind = new MetroComboBox();
            this.checkBoxMatchCase = new MetroCheckBox();
            this.checkBoxWholeWords = new MetroCheckBox();
            this.buttonFind = new MetroButton();
            this.buttonClose = new MetroButton();
            this.buttonReplace = new MetroButton();
            this.buttonReplaceAll = new MetroButton();
            this.comboBoxReplace = new MetroComboBox();
            this.labelReplace = new MetroLabel();
            this.SuspendLayout();
            // 
            // labelFind
            // 
            resources.ApplyResources(this.labelFind, "labelFind");
            this.labelFind.Name = "labelFind";
            // 
            // comboBoxFind
            // 
            resources.ApplyResources(this.comboBoxFind, "comboBoxFind");
            this.comboBoxFind.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxFind.Name = "comboBoxFind";
            this.comboBoxFind.TextChanged += new System.EventHandler(this.comboBoxFind_TextChanged);
            // 
            // checkBoxMatchCase
            // 
            resources.ApplyResources(this.checkBoxMatchCase, "checkBoxMatchCase");
            this.checkBoxMatchCase.Name = "checkBoxMatchCase";
            this.checkBoxMatchCase.WordWrap = false;
            // 
            // checkBoxWholeWords
            // 
            resources.ApplyResources(this.checkBoxWholeWords, "checkBoxWholeWords");
            this.checkBoxWholeWords.Name = "checkBoxWholeWords";
            this.checkBoxWholeWords.WordWrap = false;
            // 
            // buttonFind
            // 
            resources.ApplyResources(this.buttonFind, "buttonFind");
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonReplace
            // 
            resources.ApplyResources(this.buttonReplace, "buttonReplace");
            this.buttonReplace.Name = "buttonReplace";
            this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
            // 
            // buttonReplaceAll
            // 
            resources.ApplyResources(this.buttonReplaceAll, "buttonReplaceAll");
            this.buttonReplaceAll.Name = "buttonReplaceAll";
            this.buttonReplaceAll.Click += new System.EventHandler(this.buttonReplaceAll_Click);
            // 
            // comboBoxReplace
            // 
            resources.ApplyResources(this.comboBoxReplace, "comboBoxReplace");
            this.comboBoxReplace.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxReplace.Name = "comboBoxReplace";
            this.comboBoxReplace.TextChanged += new System.EventHandler(this.comboBoxReplace_TextChanged);
            // 
            // labelReplace
            // 
            resources.ApplyResources(this.labelReplace, "labelReplace");
            this.labelReplace.Name = "labelReplace";
            // 
            // FindDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.buttonFind;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.comboBoxReplace);
            this.Controls.Add(this.labelReplace);
            this.Controls.Add(this.buttonReplaceAll);
            this.Controls.Add(this.buttonReplace);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonFind);
            this.Controls.Add(this.checkBoxWholeWords);
            this.Controls.Add(this.checkBoxMatchCase);
            this.Controls.Add(this.comboBoxFind);
            this.Controls.Add(this.labelFind);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FindDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        // Dialog.
        private static FindDialog _dialog = null;
        /// <summary>
        /// Starts true so that the ShowReplace = false in Show actually changes the mode and runs
        /// the find-mode layout.
        /// </summary>
        private bool _showreplace = true;
        /// <summary>
        /// Static, so the last position survives between dialog instances. Point.Empty means
        /// nothing saved yet and triggers centering; a dialog closed exactly at (0,0) is treated
        /// the same way.
        /// </summary>
        private static Point _lastLocation = Point.Empty;
        /// <summary>
        /// Set for the span of the outermost find so IsFocused stays true.
        /// </summary>
        private bool _focused;
        /// <summary>
        /// Nesting depth of BeginFind/EndFind; any value above zero means IsFinding.
        /// </summary>
        private int _updatecount;
        // Search provider.
        private IFindTextProvider _provider;
        // Find and replace history.
        private static object[] _lastfind = null;
        /// <summary>
        /// Both history arrays stay null until the first dialog closes.
        /// </summary>
        private static object[] _lastreplace = null;
        // Count of find text results
        private int _findcount = 0;
        #region Components
        private System.ComponentModel.IContainer components;
        private MetroLabel labelFind;
        private MetroComboBox comboBoxFind;
        private MetroCheckBox checkBoxMatchCase;
        private MetroCheckBox checkBoxWholeWords;
        private MetroComboBox comboBoxReplace;
        private MetroLabel labelReplace;
        private MetroButton buttonFind;
        private MetroButton buttonClose;
        private MetroButton buttonReplace;
        private MetroButton buttonReplaceAll;
        #endregion
    }
}
