using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.VisualStudio.Threading;
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.ClosedCaptionsEditor.Commands;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.ClosedCaptions;

namespace Zaldaren.ClosedCaptionsEditor;

/// <summary>
/// The closed captions editor's window, written from its callers: it holds the editor, the
/// loading state and focus manager that the editor's parts reach statically, and the window's
/// commands; it is shown as a dialog of the authoring program's window and keeps the code it
/// closed with.
/// </summary>
public sealed partial class MainWindow : Window
{
    public MainWindow(
        IClosedCaptionsFormat defaultCaptionsFileFormat,
        ICaptionFileCreator fileCreator,
        ICaptionFileCreator variantFileCreator,
        IEnvironmentSettings environmentSettings,
        IAiCaptionGeneratorManager aiCaptionGeneratorManager)
    {
        LoadingState = new MediaLoadingState(true);
        FocusManager = new WindowFocusManager(this);

        InitializeComponent();
        Editor = EditorControl;
        Editor.AiCaptionGeneratorManager = aiCaptionGeneratorManager;

        SaveAndCloseCommand = new SaveAndCloseCommand(LoadingState, Editor, fileCreator, variantFileCreator, this);
        ExportCaptionsCommand = new ExportCaptionsCommand(LoadingState, Editor, variantFileCreator, defaultCaptionsFileFormat, environmentSettings);
        ImportCaptionsCommand = new ImportCaptionsCommand(LoadingState, Editor, environmentSettings, this);
        DeleteAllCaptionsCommand = new DeleteAllCaptionsCommand(LoadingState, Editor, this);
        InsertCaptionCommand = new InsertCaptionCommand(LoadingState, Editor);
        ChangeCultureCommand = new ChangeCultureCommand(LoadingState, Editor);
        ShowDevToolsCommand = new ShowDevToolsCommand(LoadingState, Editor.MediaPlayback);
        ThrowErrorCommand = new ThrowErrorCommand(LoadingState);
        CancelCommand = new ActionCommand("Cancel", () => CloseWindow(ClosedCaptionsEditorReturnCode.Cancel), () => true);

        DataContext = this;
        Loaded += (_, _) => Editor.LoadMediaAsync().Forget();
        Closing += OnClosing;
        Closed += (_, _) => Editor.Dispose();
    }

    /// <summary>
    /// The editor of the open window.
    /// </summary>
    public static View.Editor Editor { get; private set; }

    /// <summary>
    /// Whether media is being loaded; commands are disabled while it is.
    /// </summary>
    public static MediaLoadingState LoadingState { get; private set; } = new MediaLoadingState(false);

    public static IWindowFocusManager FocusManager { get; private set; }

    /// <summary>
    /// The editor is multi-language when it is given more than one language, as the launcher
    /// picks the multi-language caption file creator.
    /// </summary>
    public static bool IsMultiLanguage => Instances.EditorArguments?.Languages?.Length > 1;

    public static bool IsShiftPressed() => (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

    /// <summary>
    /// The code this window closed with; null while it is open or when it was closed without one.
    /// </summary>
    public ClosedCaptionsEditorReturnCode? ReturnCode { get; private set; }

    /// <summary>
    /// The window as the owner of Windows Forms message boxes.
    /// </summary>
    public System.Windows.Forms.IWin32Window Win32Window => new Win32WindowHandle(new WindowInteropHelper(this).Handle);

    public SaveAndCloseCommand SaveAndCloseCommand { get; }

    public ExportCaptionsCommand ExportCaptionsCommand { get; }

    public ImportCaptionsCommand ImportCaptionsCommand { get; }

    public DeleteAllCaptionsCommand DeleteAllCaptionsCommand { get; }

    public InsertCaptionCommand InsertCaptionCommand { get; }

    public ChangeCultureCommand ChangeCultureCommand { get; }

    public ShowDevToolsCommand ShowDevToolsCommand { get; }

    public ThrowErrorCommand ThrowErrorCommand { get; }

    public ActionCommand CancelCommand { get; }

    /// <summary>
    /// Shows the window modally, centred over the given parent window.
    /// </summary>
    public bool? ShowCenteredDialog(nint parentWindowHandle)
    {
        new WindowInteropHelper(this).Owner = parentWindowHandle;
        WindowStartupLocation = parentWindowHandle != 0 ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen;
        return ShowDialog();
    }

    public void CloseWindow(ClosedCaptionsEditorReturnCode returnCode)
    {
        ReturnCode = returnCode;
        Close();
    }

    private void OnClosing(object sender, CancelEventArgs e)
    {
        // A window closed by its frame ends without saving.
        ReturnCode ??= ClosedCaptionsEditorReturnCode.Cancel;
    }

    private sealed class Win32WindowHandle : System.Windows.Forms.IWin32Window
    {
        public Win32WindowHandle(IntPtr handle) => Handle = handle;

        public IntPtr Handle { get; }
    }
}
