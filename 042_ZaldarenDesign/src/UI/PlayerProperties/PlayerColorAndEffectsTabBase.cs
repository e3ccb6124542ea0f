/*
 * Provides the player-properties UI pieces around page colour, fonts and the player glossary. The
 * abstract tab base reads the page background colour from a picker supplied by a derived tab. It
 * pushes font, text-size and preview changes to an optional preview tab and raises a
 * background-colour event. A small modal editor edits one glossary term, and two dialog flows move
 * glossary terms to and from CSV. Export runs in a fixed order: pick a path, check the file is
 * writable, write it, open it, then record analytics. Import picks and loads a file, counts
 * current terms absent from it, asks whether to keep or delete them, and returns the merged list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;
using Metro = Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    [Obsolete]
    public abstract class PlayerColorAndEffectsTabBase : BasePlayerPropertiesTab
    {
        /// <summary>
        /// Both constructors resolve this from the global container, so the container must be built
        /// before any tab is constructed.
        /// </summary>
        protected readonly Microsoft.VisualStudio.Threading.JoinableTaskFactory jtf;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Supplied by each derived tab; PageBackgroundColor reads all of its colour state from
        /// this picker.
        /// </summary>
        protected abstract Design.Controls.MetroColorPickerButton PageBgColorPicker { get; }

        /// <summary>
        /// Raised only through NotifyBackgroundColorChange.
        /// </summary>
        public event EventHandler<ColorChangeEventArgs> OnBackgroundColorChange;

        //Required for the designer.
        protected PlayerColorAndEffectsTabBase()
        {
            jtf = Configuration.ContainerFactoryBase.Container.Resolve<Microsoft.VisualStudio.Threading.JoinableTaskFactory>();
            //Required for Windows Form Designer support
            InitializeComponent();
        }

        protected PlayerColorAndEffectsTabBase(Design.Publish.Player.IPlayersFactory factory)
            : base(factory)
        {
            jtf = Configuration.ContainerFactoryBase.Container.Resolve<Microsoft.VisualStudio.Threading.JoinableTaskFactory>();

            //Required for Windows Form Designer support
            InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// Chooses among three outcomes. With themes supported and ThemeColors set, the picker
        /// colour is resolved against the theme colours and scheme. With themes unsupported, the
        /// raw colour is returned. With themes supported but ThemeColors null, neither branch runs
        /// and Color.Empty is returned.
        /// </summary>
        public Color PageBackgroundColor()
        {
            var bKColor = Color.Empty;
            
            if (PageBgColorPicker.ThemeColors != null && PageBgColorPicker.SupportThemes)
            {
                bKColor = PageBgColorPicker.Color.ToColor(PageBgColorPicker.ThemeColors, PageBgColorPicker.ColorScheme);
            }
            else if (!PageBgColorPicker.SupportThemes)
            {
                bKColor = PageBgColorPicker.Color.Color;
            }

            return bKColor;
        }

        /// <summary>
        /// Does nothing when no preview tab is attached. ConfigureAwait(true) keeps callers
        /// continuing on the captured UI context, where they can touch controls.
        /// </summary>
        protected async System.Threading.Tasks.Task UpdatePreviewAsync()
        {
            if (PreviewTab != null)
            {
                await PlayerData.UpdatePreviewAsync(PreviewTab).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Builds a layout carrying only the layout name and the font, and renders it as a CSS font
        /// declaration. It dereferences PreviewTab directly, so callers must have a preview
        /// attached.
        /// </summary>
        protected async System.Threading.Tasks.Task UpdatePreviewFontAsync(string fontName)
        {
            var layout = new Bridgewater.Frame.bwLayout(PlayerData.PlayerLayoutName, "", "", "", fontName, true);

            // Unified styling needs both the "unified" player type and the CssColorVariables
            // feature; either one alone yields false.
            bool isUnifiedPlayer = PlayerData.PlayerType == "unified" && Configuration.Features.CssColorVariables.IsAvailable();
            var fontDecl = new Bridgewater.Serialization.Css.CssFontDeclarationRule(layout, isUnifiedPlayer);
            await PreviewTab.SetFontAsync(fontDecl.ToString()).ConfigureAwait(true);
        }

        /// <summary>
        /// A null or empty selection is ignored, and so is a selection equal to the current font.
        /// The comparison is ordinal and case-sensitive, so "Arial" to "arial" counts as a change.
        /// On a change the font is applied first; only when a preview exists is it refreshed. For
        /// example, current "Arial" and selected "Verdana" calls updateFontAction("Verdana") and
        /// then the optional preview action with "Verdana".
        /// </summary>
        protected async System.Threading.Tasks.Task UpdateFontAsync(
            string currentFontName,
            string selectedFontName,
            Action<string> updateFontAction,
            Func<string, System.Threading.Tasks.Task> updateFontPreviewAction = null)
        {
            if (string.IsNullOrEmpty(selectedFontName))
            {
                return;
            }

            if (currentFontName != selectedFontName)
            {
                updateFontAction(selectedFontName);

                if (PreviewTab != null)
                {
                    // Hands the preview the tab's PlayerData before the preview action runs, so
                    // the preview works from the same data the update action just changed.
                    PreviewTab.PlayerData = PlayerData;
                    if (updateFontPreviewAction != null)
                    {
                        await updateFontPreviewAction(selectedFontName).ConfigureAwait(true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns before storing anything when no preview exists, so FontScalingPercentage only
        /// changes while a preview is attached. The size is stored and sent as given, with no range
        /// check.
        /// </summary>
        protected async System.Threading.Tasks.Task UpdateTextSizeAsync(int size)
        {
            if (PreviewTab == null)
            {
                return;
            }

            PlayerData.FontScalingPercentage = size;
            await PreviewTab.SetFontScalingSizeAsync(size).ConfigureAwait(true);
        }

        protected void NotifyBackgroundColorChange(Color color)
        {
            // The null-conditional call lets this run safely with no subscribers.
            OnBackgroundColorChange?.Invoke(this, new ColorChangeEventArgs(color));
        }
        #endregion

        #region Component Designer support code

        /// <summary>
        /// Disposes the designer container first, then lets the base class release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }

    [Obsolete]
    public sealed class PlayerColorChangeEventArgs : EventArgs
    {
        public Zaldaren.Player.IPlayerColorSchemeColor PlayerColor { get; }

        public PlayerColorChangeEventArgs(Zaldaren.Player.IPlayerColorSchemeColor playerColor) => PlayerColor = playerColor;
    }

    /// <summary>
    /// Carries one player's data to event handlers.
    /// </summary>
    public sealed class PlayerEventArgs : EventArgs
    {
        public Design.Publish.Player.IPlayerData Player { get; }

        public PlayerEventArgs(Design.Publish.Player.IPlayerData playerData) => Player = playerData;
    }

    /// <summary>
    /// Modal editor for a single glossary term; the OK button is enabled only while both fields
    /// hold non-blank text.
    /// </summary>
    [global::System.ComponentModel.ToolboxItem(false)]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1812:AvoidUninstantiatedInternalClasses")]
    public sealed class PlayerGlossaryEditor : BaseDialogForm
    {
        #region Fields

        private Metro.MetroLabel labelTerm;
        private Metro.MetroLabel labelDefinition;
        private Metro.MetroTextBox textBoxTerm;
        private Metro.MetroTextBox textBoxDefinition;

        #endregion

        #region Constructors

        public PlayerGlossaryEditor()
        {
            // Handlers and anchors are set after InitializeComponent, because the text boxes do
            // not exist before it runs.
            InitializeComponent();

            textBoxTerm.TextChanged += textBoxTerm_TextChanged;
            textBoxTerm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            textBoxDefinition.TextChanged += textBoxDefinition_TextChanged;
            // The definition box stretches in both directions as the dialog is resized, while the
            // term box stretches only horizontally.
            textBoxDefinition.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;
            textBoxDefinition.Multiline = true;
            // AcceptsReturn lets Enter insert a line break in the definition instead of being
            // taken by the form.
            textBoxDefinition.AcceptsReturn = true;

            FormBorderStyle = FormBorderStyle.Sizable;

            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            // Set after InitializeComponent, so it takes precedence over any size applied from
            // resources.
            Size = new Size(500, 320);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Many controls here, such as bottomPanel and okButton, come from the base dialog. Each
        /// SetChildIndex(…, 0) moves that control to the front, so the last call,
        /// textBoxDefinition, ends frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(PlayerGlossaryEditor));
            labelTerm = new Metro.MetroLabel();
            labelDefinition = new Metro.MetroLabel();
            textBoxTerm = new Metro.MetroTextBox();
            textBoxDefinition = new Metro.MetroTextBox();
            bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
            // 
            // labelTerm
            // 
            resources.ApplyResources(labelTerm, "labelTerm");
            labelTerm.Name = "labelTerm";
            // 
            // labelDefinition
            // 
            resources.ApplyResources(labelDefinition, "labelDefinition");
            labelDefinition.Name = "labelDefinition";
            // 
            // textBoxTerm
            // 
            resources.ApplyResources(textBoxTerm, "textBoxTerm");
            textBoxTerm.Name = "textBoxTerm";
            // 
            // textBoxDefinition
            // 
            resources.ApplyResources(textBoxDefinition, "textBoxDefinition");
            textBoxDefinition.Name = "textBoxDefinition";
            // 
            // PlayerGlossaryEditor
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(textBoxDefinition);
            Controls.Add(textBoxTerm);
            Controls.Add(labelTerm);
            Controls.Add(labelDefinition);
            Name = "PlayerGlossaryEditor";
            Controls.SetChildIndex(labelDefinition, 0);
            Controls.SetChildIndex(bottomPanel, 0);
            Controls.SetChildIndex(labelTerm, 0);
            Controls.SetChildIndex(textBoxTerm, 0);
            Controls.SetChildIndex(textBoxDefinition, 0);
            bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }

        /// <summary>
        /// Copies the term into the form, shows it modally, and writes the edited text back only on
        /// OK, returning true. Any other result leaves the term untouched and returns false. The
        /// form is disposed when the using block ends.
        /// </summary>
        public static bool Show(Design.Publish.Player.PlayerGlossaryTerm term, IWin32Window owner)
        {
            using (var form = new PlayerGlossaryEditor())
            {
                form.textBoxTerm.Text = term.Term;
                form.textBoxDefinition.Text = term.Definition;

                // An explicit call is needed because assigning Text that does not change the value
                // raises no TextChanged. Without it, an empty term would keep the OK button in its
                // designer state.
                form.UpdateControls();

                if (form.ShowDialog(owner) == DialogResult.OK)
                {
                    term.Term = form.textBoxTerm.Text;
                    term.Definition = form.textBoxDefinition.Text;

                    return true;
                }

                return false;
            }
        }

        private void textBoxTerm_TextChanged(object sender, EventArgs e) => UpdateControls();

        /// <summary>
        /// Whitespace-only text counts as empty; a term of "   " disables OK even when a definition
        /// is present.
        /// </summary>
        private void UpdateControls()
        {
            okButton.Enabled =
                !string.IsNullOrEmpty(textBoxTerm.Text.Trim()) &&
                !string.IsNullOrEmpty(textBoxDefinition.Text.Trim());
        }

        private void textBoxDefinition_TextChanged(object sender, EventArgs e) => UpdateControls();

        #endregion
    }

    internal sealed class PlayerGlossaryExportDialog
    {
        #region Fields

        /// <summary>
        /// Native error codes from opening the exported file; they produce a message instead of an
        /// exception.
        /// </summary>
        private const int Win32ErrorBadExeFormat = 193;
        private const int Win32ErrorNoApplicationFound = unchecked((int)0x800401F5);

        /// <summary>
        /// Set only by GetSavePath, which must succeed before IsValidToSave or
        /// SaveGlossaryTermsToFile read it.
        /// </summary>
        private string path;
        private readonly IList<Design.Publish.Player.PlayerGlossaryTerm> terms;

        #endregion

        #region Constructors

        public PlayerGlossaryExportDialog(IList<Design.Publish.Player.PlayerGlossaryTerm> terms)
            => this.terms = terms;

        #endregion

        #region Methods

        /// <summary>
        /// Each check can end the flow early. Analytics is recorded only after the save returns
        /// normally, so a rethrown open error skips it.
        /// </summary>
        internal void Show()
        {

            if (!GetSavePath())
            {
                return;
            }

            if (!IsValidToSave())
            {
                return;
            }

            SaveGlossaryTermsToFile();

            TrackAnalytics();
        }

        private bool GetSavePath()
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                // Default name comes from the current project's file name without extension,
                // formatted with the CSV extension; this needs an open project file.
                saveFileDialog.FileName = string.Format(Properties.Resources.ExportPlayerGlossaryDefaultFileName, Path.GetFileNameWithoutExtension(ProjectFile.Current.FileName), Globalization.Internal.UI.FileDialogExtensionProvider.CsvFile);
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(ProjectFile.Current.FileName);
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.AddExtension = true;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.Filter = Properties.Resources.CsvFileTypeForFileDialog + " (*.csv)|*.csv";
                saveFileDialog.Title = Properties.Resources.SelectAFile;

                if (Windows.Forms.VisualStyles.Dialog.ShowDialog(saveFileDialog) != DialogResult.OK)
                {
                    return false;
                }

                // The path is stored only on OK; a cancelled dialog leaves it unchanged and stops
                // the export.
                path = saveFileDialog.FileName;
                return true;
            }
        }

        private bool IsValidToSave()
        {
            if (IsFileLocked())
            {
                MessageBoxEx.ShowWarning(Properties.Resources.ExportPlayerGlossaryFailed);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The target counts as unusable when it is either in use or read-only.
        /// </summary>
        private bool IsFileLocked()
            => IO.FileHelper.IsFileInUse(path) || IO.FileHelper.IsFileReadOnly(path);

        private void SaveGlossaryTermsToFile()
        {
            // The wait cursor covers only the write; it is restored before the file is opened.
            using (new Windows.Forms.WaitCursor())
            {
                var exporter = new Design.Publish.Player.CsvPlayerGlossaryTermExporter(path);
                exporter.Export(terms);
            }

            try
            {
                // Asks the system to open the exported file.
                Process.Start(path);
            }
            catch (Win32Exception ex)
            {
                // Either known code means no program could open the file, so the user is told and
                // the export still counts as done. Any other Win32Exception is rethrown with
                // `throw;`, which keeps its stack trace.
                if (ex.NativeErrorCode == Win32ErrorBadExeFormat ||
                    ex.NativeErrorCode == Win32ErrorNoApplicationFound)
                {
                    MessageBoxEx.Show(Properties.Resources.ExportPlayerGlossaryNoCsvAssociation);
                    return;
                }

                throw;
            }
        }

        /// <summary>
        /// Records how many terms were exported.
        /// </summary>
        private void TrackAnalytics() =>
            Zaldaren.Instances.Analytics.Track("glossary-export",
                new Dictionary<string, object>()
                {
                    { "glossary-total-exported-items", terms.Count },
                }
            );
        #endregion
    }

    internal static class PlayerGlossaryImportDialog
    {
        #region Methods

        /// <summary>
        /// Returns null at any stop: no file chosen, a failed or invalid import, or a cancelled
        /// prompt. Otherwise it returns the merged list. The cast requires the merger to return a
        /// List.
        /// </summary>
        internal static List<Design.Publish.Player.PlayerGlossaryTerm> Show(IList<Design.Publish.Player.PlayerGlossaryTerm> currentTerms)
        {
            var path = GetImportFilePath();

            if (path == null)
            {
                return null;
            }

            var importedTerms = LoadPlayerGlossaryTermsFromFile(path);

            if (importedTerms == null)
            {
                return null;
            }

            if (!GetImportReplaceMode(GetMissingTermCount(currentTerms, importedTerms), path, out var replaceMode))
            {
                return null;
            }

            var mergedTerms = (List<Design.Publish.Player.PlayerGlossaryTerm>)((Design.Publish.Player.IPlayerGlossaryTermListMerger)new Design.Publish.Player.PlayerGlossaryTermListMerger(replaceMode))
                .Merge(currentTerms, importedTerms);

            TrackAnalytics(importedTerms);

            return mergedTerms;
        }

        private static string GetImportFilePath()
        {
            string path = null;

            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = Path.GetDirectoryName(Design.ProjectFile.Current.FileName);
                openFileDialog.CheckFileExists = true;
                openFileDialog.Multiselect = false;
                openFileDialog.CheckPathExists = true;
                openFileDialog.Filter = Properties.Resources.CsvFileTypeForFileDialog + " (*.csv)|*.csv";
                openFileDialog.Title = Properties.Resources.SelectAFile;

                if (Windows.Forms.VisualStyles.Dialog.ShowDialog(openFileDialog) != DialogResult.OK)
                {
                    return null;
                }

                // Only in-use is checked here; read-only files are fine for reading.
                if (IO.FileHelper.IsFileInUse(openFileDialog.FileName))
                {
                    MessageBoxEx.ShowWarning(Properties.Resources.ImportPlayerGlossaryFileLocked);
                    return null;
                }

                path = openFileDialog.FileName;
            }

            return path;
        }

        /// <summary>
        /// BadData and ImportFailed each show their own error and return null; any other status
        /// returns the imported terms. The message boxes appear while the wait cursor is still
        /// active.
        /// </summary>
        private static IList<Design.Publish.Player.PlayerGlossaryTerm> LoadPlayerGlossaryTermsFromFile(string path)
        {
            using (new Windows.Forms.WaitCursor())
            {
                var importer = new Design.Publish.Player.CsvPlayerGlossaryTermImporter(path);
                var importResult = importer.Import();

                if (importResult.StatusCode == Design.Publish.Player.PlayerGlossaryImportStatusCode.BadData)
                {
                    MessageBoxEx.ShowError(Properties.Resources.ImportPlayerGlossaryInvalidData);
                    return null;
                }

                if (importResult.StatusCode == Design.Publish.Player.PlayerGlossaryImportStatusCode.ImportFailed)
                {
                    MessageBoxEx.ShowError(Properties.Resources.ImportPlayerGlossaryFailed);
                    return null;
                }

                return importResult.ImportedTerms;
            }
        }

        /// <summary>
        /// Counts current terms that have no imported term with the same trimmed text, compared
        /// case-insensitively. For example, current ["Api ", "Cache"] against imported ["API"]
        /// gives 1, since only "Cache" is absent. Duplicate current terms are each counted.
        /// </summary>
        private static int GetMissingTermCount(
            IList<Design.Publish.Player.PlayerGlossaryTerm> currentTerms,
            IList<Design.Publish.Player.PlayerGlossaryTerm> importedTerms)
        {
            int numMissingTerms = 0;

            foreach (var term in currentTerms)
            {
                var importedTerm = importedTerms.FirstOrDefault(t =>
                    string.Equals(t.Term.Trim(), term.Term.Trim(), StringComparison.InvariantCultureIgnoreCase));

                if (importedTerm == null)
                {
                    numMissingTerms++;
                }
            }

            return numMissingTerms;
        }

        private static bool GetImportReplaceMode(
            int missingTerms,
            string path,
            out Design.Publish.Player.PlayerGlossaryTermMergeReplaceMode replaceMode)
        {
            // Append is the default and is kept when nothing would be lost, so no prompt appears.
            replaceMode = Design.Publish.Player.PlayerGlossaryTermMergeReplaceMode.Append;

            if (missingTerms > 0)
            {
                string message;

                if (missingTerms == 1)
                {
                    // The file name is followed by two line breaks; the plural message also
                    // receives the count as a second argument.
                    message = string.Format(Properties.Resources.ImportPlayerGlossaryMissingOneTerm, Path.GetFileName(path) + Environment.NewLine + Environment.NewLine);
                }
                else
                {
                    message = string.Format(Properties.Resources.ImportPlayerGlossaryMissingTerms, Path.GetFileName(path) + Environment.NewLine + Environment.NewLine, missingTerms);
                }

                // The Yes and No buttons are relabelled Keep and Delete. Keep leaves Append in
                // place, Delete switches to ReplaceAll, and Cancel abandons the import.
                switch (MessageBoxEx.Show(
                    message: message,
                    caption: Properties.Resources.ImportPlayerGlossary,
                    buttons: MessageBoxButtons.YesNoCancel,
                    icon: MessageBoxIcon.None,
                    buttonText: [Properties.Resources.Keep, Properties.Resources.Delete]))
                {
                    case DialogResult.Cancel:
                        return false;
                    case DialogResult.No:
                        replaceMode = Design.Publish.Player.PlayerGlossaryTermMergeReplaceMode.ReplaceAll;
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Records how many terms the file supplied, not the merged total.
        /// </summary>
        private static void TrackAnalytics(IList<Design.Publish.Player.PlayerGlossaryTerm> importedTerms) =>
            Zaldaren.Instances.Analytics.Track("glossary-import",
                new Dictionary<string, object>()
                {
                    { "glossary-total-imported-items", importedTerms.Count },
                }
            );

        #endregion
    }

    /// <summary>
    /// Text box for in-place editing of glossary cells.
    /// </summary>
    internal sealed class PlayerGlossaryInlineEditTextBox : Metro.MetroTextBox
    {
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Masking with KeyCode drops modifiers, so Shift+Enter and Ctrl+Escape are caught as
            // well.
            var keyCode = keyData & Keys.KeyCode;

            if (keyCode == Keys.Escape || keyCode == Keys.Enter)
            {
                // Returning true marks Escape and Enter as handled, so the form's own dialog-key
                // handling never receives them.
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }
    }
}
