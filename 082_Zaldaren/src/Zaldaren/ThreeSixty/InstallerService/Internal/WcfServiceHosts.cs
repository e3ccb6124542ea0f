/*
 * Hosts WCF services for the installer service process and signals when they are open.
 * InitializeBootstapperServiceHost builds a named-pipe ServiceHost for the bootstrapper contract
 * and queues it with a ManualResetEvent that its Opened event sets. OpenServicesAsync must follow
 * registration: it opens every queued host, then waits in the background for their events before
 * signalling the caller's handle.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Doubles.Threading;
using Zaldaren.ThreeSixty.Model.InstallerService;
using Serilog;

internal class WcfServiceHosts : IDisposable
{
    private static readonly TimeSpan DefaultBindingPropertyTimeout = TimeSpan.FromMinutes(120);

    private static ILogger Logger => _logger ??= Log.ForContext<WcfServiceHosts>();
    private static ILogger? _logger;

    /// <summary>
    /// Each host is paired with the event set when it opens; OpenServicesAsync and Dispose both
    /// walk this list.
    /// </summary>
    private readonly List<(ServiceHost, ManualResetEvent)> services = new();

    public void Dispose()
    {
        foreach (var (serviceHost, serviceHostManualResetEvent) in services)
        {
            ((IDisposable)serviceHost)?.Dispose();
            serviceHostManualResetEvent?.Dispose();
        }
    }

    /// <summary>
    /// Only registers the host; nothing listens until OpenServicesAsync opens it. The endpoint
    /// serves the global contract over a named pipe with security mode None.
    /// </summary>
    public void InitializeBootstapperServiceHost(IBootstrapperService bootstrapperService)
    {
        Logger.Information("Installer Service process initializing the IBootstrapperService WCF service host");
        var bootstrapperServiceWaitHandle = new ManualResetEvent(false);
        var bootstrapperServiceHost = new ServiceHost(bootstrapperService);
        bootstrapperServiceHost.AddServiceEndpoint(
            typeof(global::IBootstrapperService),
            new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
            {
                ReceiveTimeout = DefaultBindingPropertyTimeout,
                SendTimeout = DefaultBindingPropertyTimeout,
            },
            Endpoints.Bootstrapper);

        bootstrapperServiceHost.Opening += (_, _) => Logger.Information("Installer Service process opening IBootstrapper service host");
        bootstrapperServiceHost.Closing += (_, _) => Logger.Information("Installer Service process closing IBootstrapper service host");
        bootstrapperServiceHost.Closed += (_, _) => Logger.Information("Installer Service process closed IBootstrapper service host");
        bootstrapperServiceHost.Faulted += (_, _) => Logger.Error("Installer Service process faulted IBootstrapper service host");
        bootstrapperServiceHost.Opened += (_, _) =>
        {
            Logger.Information("Installer Service process opened IBootstrapper service host");
            bootstrapperServiceWaitHandle.Set();
        };

        this.services.Add((bootstrapperServiceHost, bootstrapperServiceWaitHandle));
    }

    public Task OpenServicesAsync(IWaitHandle signalHandle)
    {
        Logger.Information("Installer Service process opening service hosts");
        this.services.ForEach(kvp =>
        {
            var (serviceHost, _) = kvp;
            // Open runs synchronously on the calling thread, so an exception from any host
            // propagates before a task is returned.
            serviceHost.Open();
        });

        return Task.Run(() =>
        {
            Logger.Information("Installer Service process waiting for service hosts");
            // WaitAll's result is ignored, so after 30 seconds signalHandle is set even if some
            // event never fired.
            WaitHandle.WaitAll(this.services.Select(kvp => kvp.Item2).Cast<WaitHandle>().ToArray(), TimeSpan.FromSeconds(30));
            Logger.Information("Installer Service process successfully opened service hosts, signalling wait handle");
            signalHandle.Set();
        });
    }
}
