using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application;

/// <summary>
/// Engine callbacks that the application subscribes to. Command carries the launch command of this
/// run.
/// </summary>
internal interface IBootstrapperApplication
{
    event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
    event EventHandler<DetectCompleteEventArgs> DetectComplete;
    event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;
    event EventHandler<ResolveSourceEventArgs> ResolveSource;
    event EventHandler<PlanCompleteEventArgs> PlanComplete;
    event EventHandler<ApplyBeginEventArgs> ApplyBegin;
    event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
    event EventHandler<ExecutePackageBeginEventArgs> ExecutePackageBegin;
    event EventHandler<ExecutePackageCompleteEventArgs> ExecutePackageComplete;
    event EventHandler<PlanBeginEventArgs> PlanBegin;
    event EventHandler<ExecuteMsiMessageEventArgs> ExecuteMsiMessage;
    event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress;
    event EventHandler<CacheCompleteEventArgs> CacheComplete;
    event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
    event EventHandler<ProgressEventArgs> Progress;

    Command Command { get; }
}
