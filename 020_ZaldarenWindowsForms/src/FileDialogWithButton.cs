using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Base class around <see cref="IFileDialog"/> adding a custom push button next to the standard file dialog buttons.
    /// </summary>
    public abstract class FileDialogWithButton
    {
        private const uint ButtonControlId = 1;
        private const int SegmentsPerFileType = 2;

        private const string ButtonPadding = "   ";

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDialogWithButton"/> class.
        /// </summary>
        private protected FileDialogWithButton()
        {
        }

        /// <summary>
        /// Gets the options the dialog requires.
        /// </summary>
        /// <value>The <see cref="FileOpenDialogOptions"/> the dialog requires.</value>
        private protected abstract FileOpenDialogOptions RequiredOptions { get; }

        /// <summary>
        /// Defines the title of the dialog.
        /// </summary>
        /// <value>The title of the dialog.</value>
        public string? Title { get; set; }

        /// <summary>
        /// Defines the file types the dialog shows, as pairs of a type name and a file pattern separated by '|'.
        /// </summary>
        /// <value>The file types of the dialog.</value>
        public string? Filter { get; set; }

        /// <summary>
        /// Defines the 1-based index of the selected file type.
        /// </summary>
        /// <value>The 1-based index of the selected file type.</value>
        public int FilterIndex { get; set; } = 1;

        /// <summary>
        /// Defines the extension applied when the chosen file name has none.
        /// </summary>
        /// <value>The default extension.</value>
        public string? DefaultExtension { get; set; }

        /// <summary>
        /// Defines the folder the dialog opens in.
        /// </summary>
        /// <value>The initial folder of the dialog.</value>
        public string? InitialDirectory { get; set; }

        /// <summary>
        /// Defines the initial file name in the dialog.
        /// </summary>
        /// <value>The initial file name of the dialog, and the result once the dialog closes.</value>
        public string? FileName { get; set; }

        /// <summary>
        /// Defines the text of the custom button.
        /// </summary>
        /// <value>The text of the custom button. When empty, the button is not shown.</value>
        public string? ButtonText { get; set; }

        /// <summary>
        /// Defines whether the custom button is emphasized.
        /// </summary>
        /// <value><see langword="true"/> to emphasize the custom button; otherwise, <see langword="false"/>.</value>
        public bool IsButtonProminent { get; set; }

        /// <summary>
        /// Defines a callback validating the file name before the dialog accepts it.
        /// </summary>
        /// <value>The validator returning <see langword="true"/> for a valid file name.</value>
        public Func<string, bool>? FileNameValidator { get; set; }

        /// <summary>
        /// Creates the concrete <see cref="IFileDialog"/> implementing the dialog.
        /// </summary>
        /// <returns>The <see cref="IFileDialog"/> implementing the dialog.</returns>
        private protected abstract object CreateDialog();

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="owner">The window displaying the dialog.</param>
        /// <returns>The <see cref="FileDialogWithButtonResult"/>.</returns>
        public FileDialogWithButtonResult ShowDialog(IWin32Window? owner)
        {
            // Parsing the filter first means a malformed filter throws before any COM object is
            // created, so nothing needs releasing on that path.
            COMDLG_FILTERSPEC[] fileTypes = CreateFileTypes(Filter);
            object dialog = CreateDialog();

            IFileDialog fileDialog = (IFileDialog)dialog;
            // The events object holds the same dialog so its callbacks can read the typed name and
            // close the dialog while Show is still running.
            FileDialogWithButtonEvents events = new(fileDialog, ButtonControlId, FileNameValidator);

            // The cookie is only valid once Advise succeeded, so the advised flag guards Unadvise
            // in the finally block.
            uint cookie = 0;
            bool advised = false;
            try
            {
                Configure(fileDialog, fileTypes);
                // The cast to IFileDialogCustomize relies on the object from CreateDialog
                // implementing both interfaces; both concrete dialogs are cast this way.
                AddButton((IFileDialogCustomize)dialog);

                HResult hResult = fileDialog.Advise(events, out cookie);
                hResult.ThrowIfFailed();
                advised = true;

                // Show blocks until the dialog closes and returns its HRESULT; a closed owner
                // handle of 0 makes the dialog unowned.
                hResult = fileDialog.Show(owner is null ? 0 : owner.Handle);

                // A callback exception is swallowed inside the callback and the dialog closed as
                // cancelled, so it must be rethrown here before the cancelled result hides it.
                events.ThrowIfCallbackFailed();

                // The button closes the dialog with ErrorCancelled, so this check must come before
                // the cancelled check or a button click would read as a cancel.
                if (events.IsButtonClicked)
                {
                    // The typed name is kept even when it is empty or names no existing file,
                    // since the dialog never validated it.
                    FileName = events.TypedFileName;

                    return FileDialogWithButtonResult.ButtonClicked;
                }

                // Cancel is an expected outcome, not an error, so it is separated from other
                // failures before ThrowIfFailed.
                if (hResult == HResult.ErrorCancelled)
                {
                    return FileDialogWithButtonResult.Cancelled;
                }

                hResult.ThrowIfFailed();

                hResult = fileDialog.GetFileTypeIndex(out uint selectedIndex);
                hResult.ThrowIfFailed();

                // The dialog reports a 1-based type index, matching FilterIndex; with no filter
                // set it is still written back.
                FilterIndex = (int)selectedIndex;
                FileName = GetResultPath(fileDialog);

                return FileDialogWithButtonResult.FileChosen;
            }
            finally
            {
                if (advised)
                {
                    // Unadvise must run before the final release so the dialog drops its reference
                    // to the events object.
                    fileDialog.Unadvise(cookie);
                }

                // FinalReleaseComObject drops every runtime reference, so the dialog object must
                // not be used after ShowDialog returns.
                Marshal.FinalReleaseComObject(fileDialog);
            }
        }

        /// <summary>
        /// Parses a <see cref="Filter"/> string into the file types understood by the dialog.
        /// </summary>
        /// <param name="filter">The <see cref="Filter"/> string.</param>
        /// <returns>The file types; empty when there is no filter.</returns>
        internal static COMDLG_FILTERSPEC[] CreateFileTypes(string? filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                return [];
            }

            // Split keeps empty segments, so "Text|*.txt|" yields 3 segments and is rejected as
            // odd.
            string[] segments = filter!.Split('|');

            // An odd count means a name without a pattern; for example "Text|*.txt|All" has 3
            // segments.
            if (segments.Length % SegmentsPerFileType != 0)
            {
                throw new InvalidOperationException("Filter must be pairs of a name and a pattern, separated by '|'.");
            }

            // Two segments make one file type: "Text|*.txt|All|*.*" gives 4 segments and 2 types.
            COMDLG_FILTERSPEC[] fileTypes = new COMDLG_FILTERSPEC[segments.Length / SegmentsPerFileType];

            for (int index = 0; index < fileTypes.Length; index++)
            {
                fileTypes[index] = new COMDLG_FILTERSPEC
                {
                    pszName = segments[(index * SegmentsPerFileType)],
                    pszSpec = segments[(index * SegmentsPerFileType) + 1],
                };
            }

            return fileTypes;
        }

        /// <summary>
        /// Gets the result path from a dialog after the dialog has closed.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        /// <returns>The result path.</returns>
        private static string GetResultPath(IFileDialog dialog)
        {
            dialog.GetResult(out IShellItem result).ThrowIfFailed();

            try
            {
                // SIGDN_FILESYSPATH only yields a path for file system items, which
                // ForceFileSystem in both subclasses requires.
                result.GetDisplayName(SIGDN.SIGDN_FILESYSPATH, out string? path).ThrowIfFailed();

                return path!;
            }
            finally
            {
                Marshal.ReleaseComObject(result);
            }
        }

        /// <summary>
        /// Applies the configuration of the instance to a dialog.
        /// </summary>
        /// <param name="dialog">The dialog to configure.</param>
        /// <param name="fileTypes">The file types of the dialog.</param>
        private void Configure(IFileDialog dialog, COMDLG_FILTERSPEC[] fileTypes)
        {
            // Reading the current options first keeps the defaults each dialog kind already sets.
            FileOpenDialogOptions options = default;
            dialog.GetOptions(ref options).ThrowIfFailed();

            // NoValidate is cleared so the dialog still checks names itself, even if it was set by
            // default; the required options are always added on top.
            dialog.SetOptions(unchecked((options | RequiredOptions) & ~FileOpenDialogOptions.NoValidate)).ThrowIfFailed();

            if (!string.IsNullOrEmpty(Title))
            {
                dialog.SetTitle(Title!).ThrowIfFailed();
            }

            if (fileTypes.Length > 0)
            {
                dialog.SetFileTypes((uint)fileTypes.Length, fileTypes).ThrowIfFailed();
                // The index only applies alongside file types, so it is set just when there are
                // some; FilterIndex is passed unchecked, and a value of 0 or above the count is
                // left to the dialog.
                dialog.SetFileTypeIndex((uint)FilterIndex).ThrowIfFailed();
            }

            if (!string.IsNullOrEmpty(DefaultExtension))
            {
                // The dialog expects the extension without its leading dot, so ".txt" becomes
                // "txt".
                dialog.SetDefaultExtension(DefaultExtension!.TrimStart('.')).ThrowIfFailed();
            }

            // The folder is set before the file name so the name is shown within that folder.
            SetInitialFolder(dialog);

            if (!string.IsNullOrEmpty(FileName))
            {
                dialog.SetFileName(FileName!).ThrowIfFailed();
            }
        }

        /// <summary>
        /// Sets the initial folder of a dialog.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        private void SetInitialFolder(IFileDialog dialog)
        {
            if (string.IsNullOrEmpty(InitialDirectory))
            {
                return;
            }

            // A relative or nonexistent path makes this fail, and the failure is ignored below.
            HResult hResult = shell32.SHCreateItemFromParsingName(InitialDirectory!, out IShellItem? folder);

            // The folder can be missing; leave the dialog folder to Windows.
            if (hResult.Failed())
            {
                return;
            }

            try
            {
                dialog.SetFolder(folder!).ThrowIfFailed();
            }
            finally
            {
                Marshal.ReleaseComObject(folder!);
            }
        }

        /// <summary>
        /// Applies the custom button to a dialog.
        /// </summary>
        /// <param name="customize">The <see cref="IFileDialogCustomize"/> of the dialog.</param>
        private void AddButton(IFileDialogCustomize customize)
        {
            if (string.IsNullOrEmpty(ButtonText))
            {
                return;
            }

            // Button text with padding around it.
            customize.AddPushButton(ButtonControlId, ButtonPadding + ButtonText + ButtonPadding).ThrowIfFailed();

            if (IsButtonProminent)
            {
                // MakeProminent needs the control to exist, so it must follow AddPushButton.
                customize.MakeProminent(ButtonControlId).ThrowIfFailed();
            }
        }
    }

    /// <summary>
    /// <see cref="IFileDialogEvents"/> translating the native callbacks into the state of <see cref="FileDialogWithButton.ShowDialog"/>.
    /// </summary>
    internal sealed class FileDialogWithButtonEvents : IFileDialogEvents, IFileDialogControlEvents
    {
        /// <summary>
        /// Callbacks run inside the native modal loop, where an exception cannot cross back into
        /// the dialog, so failures are stored here and rethrown after Show returns.
        /// </summary>
        private ExceptionDispatchInfo? callbackFailure;

        private readonly IFileDialog dialog;

        private readonly uint buttonControlId;

        private readonly Func<string, bool>? fileNameValidator;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDialogWithButtonEvents"/> class.
        /// </summary>
        /// <param name="dialog">The <see cref="IFileDialog"/> the events are advised to.</param>
        /// <param name="buttonControlId">The identifier of the custom button.</param>
        /// <param name="fileNameValidator">The callback validating the file name before the dialog accepts it.</param>
        public FileDialogWithButtonEvents(IFileDialog dialog, uint buttonControlId, Func<string, bool>? fileNameValidator)
        {
            this.dialog = dialog;
            this.buttonControlId = buttonControlId;
            this.fileNameValidator = fileNameValidator;
        }

        /// <summary>
        /// Gets whether the custom button was clicked.
        /// </summary>
        /// <value><see langword="true"/> when the custom button was clicked; otherwise, <see langword="false"/>.</value>
        public bool IsButtonClicked { get; private set; }

        /// <summary>
        /// Gets the file name typed into the dialog when the custom button was clicked.
        /// </summary>
        /// <value>The file name typed into the dialog; <see langword="null"/> when the custom button was not clicked.</value>
        public string? TypedFileName { get; private set; }

        /// <summary>
        /// Rethrows a failure of a callback, if any occurred, preserving its original stack trace and exception type.
        /// </summary>
        public void ThrowIfCallbackFailed()
        {
            callbackFailure?.Throw();
        }

        /// <inheritdoc />
        public HResult OnFileOk(IFileDialog pfd)
        {
            if (fileNameValidator is null)
            {
                return HResult.Ok;
            }

            try
            {
                dialog.GetFileName(out string? fileName).ThrowIfFailed();

                // Returning S_FALSE keeps the dialog open so the user can correct the name.
                return fileNameValidator!(fileName!) ? HResult.Ok : HResult.False;
            }
            catch (Exception exception)
            {
                Fail(exception);

                // S_FALSE stops the dialog from accepting the name while Fail closes it as
                // cancelled.
                return HResult.False;
            }
        }

        /// <inheritdoc />
        public HResult OnButtonClicked(IFileDialogCustomize pfdc, uint dwIDCtl)
        {
            // Clicks on any other control are ignored; only the custom button closes the dialog.
            if (dwIDCtl != buttonControlId)
            {
                return HResult.Ok;
            }

            try
            {
                // The name is read before Close, since it is only available while the dialog is
                // still open.
                dialog.GetFileName(out string? fileName).ThrowIfFailed();
                dialog.Close(HResult.ErrorCancelled).ThrowIfFailed();

                // The state is set only after both calls succeed, so a failure leaves
                // IsButtonClicked false.
                TypedFileName = fileName;
                IsButtonClicked = true;
            }
            catch (Exception exception)
            {
                Fail(exception);
            }

            // S_OK is returned even after a failure, since the failure is reported through
            // ThrowIfCallbackFailed instead.
            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnFolderChanging(IFileDialog pfd, IShellItem psiFolder)
        {
            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnFolderChange(IFileDialog pfd)
        {
            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnSelectionChange(IFileDialog pfd)
        {
            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnShareViolation(IFileDialog pfd, IShellItem psi, out FileDialogShareViolationResponse pResponse)
        {
            pResponse = FileDialogShareViolationResponse.UseDefault;

            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnTypeChange(IFileDialog pfd)
        {
            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnOverwrite(IFileDialog pfd, IShellItem psi, out FileDialogOverwriteResponse pResponse)
        {
            pResponse = FileDialogOverwriteResponse.UseDefault;

            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnItemSelected(IFileDialogCustomize pfdc, uint dwIDCtl, uint dwIDItem)
        {
            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnCheckButtonToggled(IFileDialogCustomize pfdc, uint dwIDCtl, bool bChecked)
        {
            return HResult.Ok;
        }

        /// <inheritdoc />
        public HResult OnControlActivating(IFileDialogCustomize pfdc, uint dwIDCtl)
        {
            return HResult.Ok;
        }

        /// <summary>
        /// Records a failure of a callback and schedules the dialog to close.
        /// </summary>
        /// <param name="exception">The failure of the callback.</param>
        /// <remarks>
        /// The first failure wins, since it is the root cause; later failures are
        /// usually consequences of working with the failed state.
        /// </remarks>
        private void Fail(Exception exception)
        {
            // The Close result is not checked here, since throwing from this helper would lose the
            // stored failure.
            callbackFailure ??= ExceptionDispatchInfo.Capture(exception);

            // Schedules the shell modal loop to exit and the dialog to cancel.
            dialog.Close(HResult.ErrorCancelled);
        }
    }
}
