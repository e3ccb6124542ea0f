// Stand-in for the WiX v5 bootstrapper application API (WixToolset.BootstrapperApplicationApi), which
// no registry here serves. Only the types and members the installer UI (039) uses: the launch enums,
// the engine and command interfaces, the engine callbacks' event arguments, and the base class that
// raises the callbacks as events. The Burn engine itself is a host program: StandInEngine (beside this
// file) plays it.
using System;
using System.Collections.Generic;

namespace WixToolset.BootstrapperApplicationApi
{
    public enum LaunchAction
    {
        Unknown,
        Help,
        Layout,
        UnsafeUninstall,
        Uninstall,
        Cache,
        Install,
        Modify,
        Repair,
        UpdateReplace,
        UpdateReplaceEmbedded
    }

    public enum Display
    {
        Unknown,
        Embedded,
        None,
        Passive,
        Full
    }

    public enum RelationType
    {
        None,
        Detect,
        Upgrade,
        Addon,
        Patch,
        DependentAddon,
        DependentPatch,
        Update,
        ChainPackage
    }

    public enum PackageState
    {
        Unknown,
        Obsolete,
        Absent,
        Present,
        Superseded
    }

    public enum RequestState
    {
        None,
        ForceAbsent,
        Absent,
        Cache,
        Present,
        ForcePresent,
        Repair
    }

    public enum LogLevel
    {
        None,
        Standard,
        Verbose,
        Debug,
        Error
    }

    public enum Result
    {
        Error = -1,
        None,
        Ok,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
        Close,
        Help,
        TryAgain,
        Continue
    }

    /// <summary>The engine's variables and actions, as the application calls them.</summary>
    public interface IEngine
    {
        bool ContainsVariable(string name);

        string GetVariableString(string name);

        bool TryGetStringVariable(string name, out string value);

        string GetVariableVersion(string name);

        void SetVariableString(string name, string value, bool formatted);

        int CompareVersions(string version1, string version2);

        void Detect(IntPtr hwndParent);

        void Plan(LaunchAction action);

        void Apply(IntPtr hwndParent);

        void Log(LogLevel level, string message);

        int SendEmbeddedProgress(int progressPercentage, int overallPercentage);

        void Quit(int exitCode);
    }

    /// <summary>The command line the engine was started with.</summary>
    public interface IBootstrapperCommand
    {
        LaunchAction Action { get; }

        Display Display { get; }

        RelationType Relation { get; }

        string CommandLine { get; }

        IMbaCommand ParseCommandLine();
    }

    /// <summary>The command line split into variables (name=value) and the rest.</summary>
    public interface IMbaCommand
    {
        string[] UnknownCommandLineArgs { get; }

        KeyValuePair<string, string>[] Variables { get; }
    }

    public abstract class HResultEventArgs : EventArgs
    {
        public int HResult { get; set; }
    }

    public abstract class CancellableHResultEventArgs : HResultEventArgs
    {
        public bool Cancel { get; set; }
    }

    public abstract class StatusEventArgs : HResultEventArgs
    {
        protected StatusEventArgs(int status) => Status = status;

        public int Status { get; }
    }

    public abstract class ResultEventArgs : HResultEventArgs
    {
        public Result Result { get; set; }
    }

    public abstract class CacheProgressBaseEventArgs : CancellableHResultEventArgs
    {
        protected CacheProgressBaseEventArgs(int overallPercentage) => OverallPercentage = overallPercentage;

        public int OverallPercentage { get; }
    }

    public sealed class CreateEventArgs : HResultEventArgs
    {
        public CreateEventArgs(IEngine engine, IBootstrapperCommand command)
        {
            Engine = engine;
            Command = command;
        }

        public IEngine Engine { get; }

        public IBootstrapperCommand Command { get; }
    }

    public sealed class DetectBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class DetectRelatedBundleEventArgs : CancellableHResultEventArgs
    {
        public DetectRelatedBundleEventArgs(string productCode, RelationType relationType, string version)
        {
            ProductCode = productCode;
            RelationType = relationType;
            Version = version;
        }

        public string ProductCode { get; }

        public RelationType RelationType { get; }

        public string Version { get; }
    }

    public sealed class DetectPackageCompleteEventArgs : StatusEventArgs
    {
        public DetectPackageCompleteEventArgs(string packageId, int status, PackageState state) : base(status)
        {
            PackageId = packageId;
            State = state;
        }

        public string PackageId { get; }

        public PackageState State { get; }
    }

    public sealed class DetectCompleteEventArgs : StatusEventArgs
    {
        public DetectCompleteEventArgs(int status) : base(status) { }
    }

    public sealed class PlanBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class PlanRelatedBundleEventArgs : CancellableHResultEventArgs
    {
        public PlanRelatedBundleEventArgs(string bundleCode, RequestState recommendedState)
        {
            BundleCode = bundleCode;
            State = recommendedState;
        }

        public string BundleCode { get; }

        public RequestState State { get; set; }
    }

    public sealed class PlanRollbackBoundaryEventArgs : CancellableHResultEventArgs { }

    public sealed class PlanPackageBeginEventArgs : CancellableHResultEventArgs
    {
        public PlanPackageBeginEventArgs(string packageId) => PackageId = packageId;

        public string PackageId { get; }
    }

    public sealed class PlanMsiPackageEventArgs : CancellableHResultEventArgs { }

    public sealed class PlanCompleteEventArgs : StatusEventArgs
    {
        public PlanCompleteEventArgs(int status) : base(status) { }
    }

    public sealed class ElevateBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class ElevateCompleteEventArgs : StatusEventArgs
    {
        public ElevateCompleteEventArgs(int status) : base(status) { }
    }

    public sealed class ProgressEventArgs : CancellableHResultEventArgs { }

    public sealed class ApplyBeginEventArgs : CancellableHResultEventArgs
    {
        public ApplyBeginEventArgs(int phaseCount) => PhaseCount = phaseCount;

        public int PhaseCount { get; }
    }

    public sealed class RegisterBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class CacheBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class CachePackageBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class CacheAcquireBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class CacheAcquireResolvingEventArgs : CancellableHResultEventArgs { }

    public sealed class CacheVerifyBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class CacheContainerOrPayloadVerifyBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class CachePayloadExtractBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class CacheAcquireProgressEventArgs : CacheProgressBaseEventArgs
    {
        public CacheAcquireProgressEventArgs(int overallPercentage) : base(overallPercentage) { }
    }

    public sealed class CacheVerifyProgressEventArgs : CacheProgressBaseEventArgs
    {
        public CacheVerifyProgressEventArgs(int overallPercentage) : base(overallPercentage) { }
    }

    public sealed class CacheContainerOrPayloadVerifyProgressEventArgs : CacheProgressBaseEventArgs
    {
        public CacheContainerOrPayloadVerifyProgressEventArgs(int overallPercentage) : base(overallPercentage) { }
    }

    public sealed class CachePayloadExtractProgressEventArgs : CacheProgressBaseEventArgs
    {
        public CachePayloadExtractProgressEventArgs(int overallPercentage) : base(overallPercentage) { }
    }

    public sealed class CacheCompleteEventArgs : StatusEventArgs
    {
        public CacheCompleteEventArgs(int status) : base(status) { }
    }

    public sealed class ExecuteBeginEventArgs : CancellableHResultEventArgs { }

    public sealed class ExecutePackageBeginEventArgs : CancellableHResultEventArgs
    {
        public ExecutePackageBeginEventArgs(string packageId) => PackageId = packageId;

        public string PackageId { get; }
    }

    public sealed class ExecuteProgressEventArgs : CancellableHResultEventArgs
    {
        public ExecuteProgressEventArgs(string packageId, int overallPercentage)
        {
            PackageId = packageId;
            OverallPercentage = overallPercentage;
        }

        public string PackageId { get; }

        public int OverallPercentage { get; }
    }

    public sealed class ExecuteFilesInUseEventArgs : ResultEventArgs { }

    public sealed class ExecuteMsiMessageEventArgs : ResultEventArgs { }

    public sealed class ApplyCompleteEventArgs : StatusEventArgs
    {
        public ApplyCompleteEventArgs(int status) : base(status) { }
    }

    /// <summary>The engine's callbacks, as events.</summary>
    public interface IDefaultBootstrapperApplication
    {
        event EventHandler<DetectBeginEventArgs> DetectBegin;
        event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;
        event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;
        event EventHandler<DetectCompleteEventArgs> DetectComplete;
        event EventHandler<PlanBeginEventArgs> PlanBegin;
        event EventHandler<PlanRelatedBundleEventArgs> PlanRelatedBundle;
        event EventHandler<PlanRollbackBoundaryEventArgs> PlanRollbackBoundary;
        event EventHandler<PlanPackageBeginEventArgs> PlanPackageBegin;
        event EventHandler<PlanMsiPackageEventArgs> PlanMsiPackage;
        event EventHandler<PlanCompleteEventArgs> PlanComplete;
        event EventHandler<ElevateBeginEventArgs> ElevateBegin;
        event EventHandler<ElevateCompleteEventArgs> ElevateComplete;
        event EventHandler<ProgressEventArgs> Progress;
        event EventHandler<ApplyBeginEventArgs> ApplyBegin;
        event EventHandler<RegisterBeginEventArgs> RegisterBegin;
        event EventHandler<CacheBeginEventArgs> CacheBegin;
        event EventHandler<CachePackageBeginEventArgs> CachePackageBegin;
        event EventHandler<CacheAcquireBeginEventArgs> CacheAcquireBegin;
        event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress;
        event EventHandler<CacheAcquireResolvingEventArgs> CacheAcquireResolving;
        event EventHandler<CacheVerifyBeginEventArgs> CacheVerifyBegin;
        event EventHandler<CacheVerifyProgressEventArgs> CacheVerifyProgress;
        event EventHandler<CacheContainerOrPayloadVerifyBeginEventArgs> CacheContainerOrPayloadVerifyBegin;
        event EventHandler<CacheContainerOrPayloadVerifyProgressEventArgs> CacheContainerOrPayloadVerifyProgress;
        event EventHandler<CachePayloadExtractBeginEventArgs> CachePayloadExtractBegin;
        event EventHandler<CachePayloadExtractProgressEventArgs> CachePayloadExtractProgress;
        event EventHandler<CacheCompleteEventArgs> CacheComplete;
        event EventHandler<ExecuteBeginEventArgs> ExecuteBegin;
        event EventHandler<ExecutePackageBeginEventArgs> ExecutePackageBegin;
        event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;
        event EventHandler<ExecuteFilesInUseEventArgs> ExecuteFilesInUse;
        event EventHandler<ExecuteMsiMessageEventArgs> ExecuteMsiMessage;
        event EventHandler<ApplyCompleteEventArgs> ApplyComplete;
    }

    /// <summary>What the engine hands the application: creation, then the run.</summary>
    public interface IBootstrapperApplication
    {
        void Create(IEngine engine, IBootstrapperCommand command);

        void Run();
    }

    /// <summary>
    /// Base of a bootstrapper application: the engine's callbacks arrive through Raise and go out as
    /// the events; each event has its own argument type.
    /// </summary>
    public abstract class BootstrapperApplication : IBootstrapperApplication, IDefaultBootstrapperApplication
    {
        private readonly Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();

        void IBootstrapperApplication.Create(IEngine engine, IBootstrapperCommand command) => OnCreate(new CreateEventArgs(engine, command));

        void IBootstrapperApplication.Run() => Run();

        protected virtual void OnCreate(CreateEventArgs args) { }

        protected abstract void Run();

        /// <summary>Called by the engine for each callback; the handlers of its event run in order.</summary>
        internal void Raise<T>(T args) where T : EventArgs
        {
            Delegate handler;
            lock (handlers)
            {
                handlers.TryGetValue(typeof(T), out handler);
            }

            ((EventHandler<T>)handler)?.Invoke(this, args);
        }

        private void Add<T>(EventHandler<T> value)
        {
            lock (handlers)
            {
                handlers.TryGetValue(typeof(T), out var existing);
                handlers[typeof(T)] = Delegate.Combine(existing, value);
            }
        }

        private void Remove<T>(EventHandler<T> value)
        {
            lock (handlers)
            {
                handlers.TryGetValue(typeof(T), out var existing);
                handlers[typeof(T)] = Delegate.Remove(existing, value);
            }
        }

        public event EventHandler<DetectBeginEventArgs> DetectBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle { add => Add(value); remove => Remove(value); }
        public event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete { add => Add(value); remove => Remove(value); }
        public event EventHandler<DetectCompleteEventArgs> DetectComplete { add => Add(value); remove => Remove(value); }
        public event EventHandler<PlanBeginEventArgs> PlanBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<PlanRelatedBundleEventArgs> PlanRelatedBundle { add => Add(value); remove => Remove(value); }
        public event EventHandler<PlanRollbackBoundaryEventArgs> PlanRollbackBoundary { add => Add(value); remove => Remove(value); }
        public event EventHandler<PlanPackageBeginEventArgs> PlanPackageBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<PlanMsiPackageEventArgs> PlanMsiPackage { add => Add(value); remove => Remove(value); }
        public event EventHandler<PlanCompleteEventArgs> PlanComplete { add => Add(value); remove => Remove(value); }
        public event EventHandler<ElevateBeginEventArgs> ElevateBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<ElevateCompleteEventArgs> ElevateComplete { add => Add(value); remove => Remove(value); }
        public event EventHandler<ProgressEventArgs> Progress { add => Add(value); remove => Remove(value); }
        public event EventHandler<ApplyBeginEventArgs> ApplyBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<RegisterBeginEventArgs> RegisterBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheBeginEventArgs> CacheBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<CachePackageBeginEventArgs> CachePackageBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheAcquireBeginEventArgs> CacheAcquireBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheAcquireProgressEventArgs> CacheAcquireProgress { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheAcquireResolvingEventArgs> CacheAcquireResolving { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheVerifyBeginEventArgs> CacheVerifyBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheVerifyProgressEventArgs> CacheVerifyProgress { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheContainerOrPayloadVerifyBeginEventArgs> CacheContainerOrPayloadVerifyBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheContainerOrPayloadVerifyProgressEventArgs> CacheContainerOrPayloadVerifyProgress { add => Add(value); remove => Remove(value); }
        public event EventHandler<CachePayloadExtractBeginEventArgs> CachePayloadExtractBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<CachePayloadExtractProgressEventArgs> CachePayloadExtractProgress { add => Add(value); remove => Remove(value); }
        public event EventHandler<CacheCompleteEventArgs> CacheComplete { add => Add(value); remove => Remove(value); }
        public event EventHandler<ExecuteBeginEventArgs> ExecuteBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<ExecutePackageBeginEventArgs> ExecutePackageBegin { add => Add(value); remove => Remove(value); }
        public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress { add => Add(value); remove => Remove(value); }
        public event EventHandler<ExecuteFilesInUseEventArgs> ExecuteFilesInUse { add => Add(value); remove => Remove(value); }
        public event EventHandler<ExecuteMsiMessageEventArgs> ExecuteMsiMessage { add => Add(value); remove => Remove(value); }
        public event EventHandler<ApplyCompleteEventArgs> ApplyComplete { add => Add(value); remove => Remove(value); }
    }
}
