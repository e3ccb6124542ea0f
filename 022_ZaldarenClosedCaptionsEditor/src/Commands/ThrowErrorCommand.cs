/*
 * Debug-only command whose execution always throws a NotImplementedException with a fixed message;
 * CanExecute reports false outside debug builds.
 */
using System;
using static Zaldaren.Configuration.Instances;

namespace Zaldaren.ClosedCaptionsEditor.Commands;

public sealed class ThrowErrorCommand : BaseCommand
{
    public ThrowErrorCommand(MediaLoadingState mediaLoadingState) 
        : base(mediaLoadingState)
    {
    }

    protected override bool CanExecute() => BuildConfiguration.IsDebug;

    protected override void OnExecute(object parameter) => throw new NotImplementedException("Test error from Closed Captions Editor");
}
