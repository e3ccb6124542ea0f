/*
 * Debug-only command: CanExecute returns true only when the build configuration is debug, and
 * executing it asks the injected media playback to show its developer tools.
 */
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using static Zaldaren.Configuration.Instances;

namespace Zaldaren.ClosedCaptionsEditor.Commands;

public sealed class ShowDevToolsCommand: BaseCommand 
{
    private readonly IMediaPlayback mediaPlayback;

    public ShowDevToolsCommand(MediaLoadingState mediaLoadingState, IMediaPlayback mediaPlayback) 
        : base(mediaLoadingState) => this.mediaPlayback = mediaPlayback;

    protected override bool CanExecute() => BuildConfiguration.IsDebug;

    protected override void OnExecute(object parameter) => this.mediaPlayback.ShowDevTools();
}
