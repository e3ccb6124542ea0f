/*
 * Checks the editor arguments, then builds the captions editor, shows it as a dialog over the
 * calling window and returns its result code. Every file must have both a media input path and a
 * captions output path. If any file lacks one, each bad file is logged, a silent error report is
 * sent and InvalidArguments is returned without opening anything. With valid input, the arguments
 * are published through Instances.EditorArguments and the editor's services are resolved from the
 * shared container, keyed by language support.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Zaldaren.Configuration;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Runtime.InteropServices;
using Autofac;
using Serilog;
using ClosedCaptionsEditorArguments = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorArguments;
using ClosedCaptionsEditorFile = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorFile;
using ClosedCaptionsEditorReturnCode = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorReturnCode;
using System;
using System.Linq;

namespace Zaldaren.ClosedCaptionsEditor;

public sealed class ClosedCaptionsEditorLauncher : IClosedCaptionsEditorLauncher
{
    private readonly ILogger logger;

    public ClosedCaptionsEditorLauncher(ILogger logger) => this.logger = logger;

    public ClosedCaptionsEditorReturnCode Launch(
        nint parentWindowHandle,
        ClosedCaptionsEditorArguments arguments)
    {
        var invalidFiles = arguments.Files
            .Where(f => string.IsNullOrEmpty(f.MediaInputPath) || string.IsNullOrEmpty(f.ClosedCaptionsOutputPath))
            .ToArray();

        if (invalidFiles.Length > 0)
        {
            // When both paths are missing, the log names only MediaInputPath, because that path is
            // checked first.
            foreach (var invalidFile in invalidFiles)
            {
                logger.Warning(
                    "Closed captions editor cannot launch: missing {MissingField} for media asset {OriginalMediaFileName}",
                    string.IsNullOrEmpty(invalidFile.MediaInputPath) ? nameof(ClosedCaptionsEditorFile.MediaInputPath) : nameof(ClosedCaptionsEditorFile.ClosedCaptionsOutputPath),
                    invalidFile.OriginalMediaFileName);
            }

            // The exception is only reported, never thrown; its Data holds the total count and
            // describes the first invalid file.
            var exception = new InvalidOperationException("'mediaInputPath' and 'closedCaptionsOutputPath' must be provided")
            {
                Data =
                {
                    ["InvalidFileCount"] = invalidFiles.Length,
                    ["FirstMissingField"] = string.IsNullOrEmpty(invalidFiles[0].MediaInputPath)
                        ? nameof(ClosedCaptionsEditorFile.MediaInputPath)
                        : nameof(ClosedCaptionsEditorFile.ClosedCaptionsOutputPath),
                    ["FirstOriginalMediaFileName"] = invalidFiles[0].OriginalMediaFileName
                }
            };
            // Forget leaves the report running without waiting for it, so the method returns
            // InvalidArguments straight away.
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(exception).Forget();

            return ClosedCaptionsEditorReturnCode.InvalidArguments;
        }

        var scope = Zaldaren.Configuration.ContainerFactoryBase.Container;

        Instances.EditorArguments = arguments;

        // The key stays at the enum default unless more than one language is requested, in which
        // case the multi-language file creator is chosen.
        ClosedCaptionsLanguageSupport languageSupportType = default;
        if (arguments.Languages?.Length > 1)
        {
            languageSupportType = ClosedCaptionsLanguageSupport.MultiLanguage;
        }

        var registerCoordinatorFactory = scope.ResolveKeyed<ICaptionFileCreator>(languageSupportType);
        // A single-language creator and format are resolved whatever the language count, and both
        // are passed to the window as well.
        var registerCoordinator = scope.ResolveKeyed<ICaptionFileCreator>(ClosedCaptionsLanguageSupport.Single);
        var fileNamingFormat = scope.ResolveKeyed<Zaldaren.ClosedCaptions.Formats.IClosedCaptionsFormat>(ClosedCaptionsLanguageSupport.Single);

        var window = new MainWindow(fileNamingFormat, registerCoordinatorFactory, registerCoordinator, scope.Resolve<IEnvironmentSettings>(), scope.Resolve<Design.Ai.Captions.IAiCaptionGeneratorManager>());
        window.ShowCenteredDialog(parentWindowHandle);
        // After the dialog call, focus is handed back to the parent window.
        user32.SetForegroundWindow(parentWindowHandle);

        // If the window set no return code, the enum's default value is returned.
        return window.ReturnCode.GetValueOrDefault();
    }
}
