/*
 * Gathers the bootstrapper's launch command, engine, install properties and install options behind
 * one object that the view models read and drive. Most members are pass-throughs: launch details
 * come from the command, names come from the install properties, and folder and culture settings
 * are forwarded to the wrapped options, so a write here lands in that object. Two members compute
 * fresh on each read: the running-application check queries live processes, and the progress
 * endpoint re-parses the command line. The window handle is held until ApplyAction hands it to the
 * engine, so SetWindowHandle must come first or the engine receives a zero handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bootstrapper.Application.Models
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    internal sealed class Model : IModel, IInstallOptions
    {
        /// <summary>
        /// The prefix is built from the shared argument name and delimiter, and its length is what
        /// gets cut off to leave only the URI text.
        /// </summary>
        private const string ProgressServiceEndpointArgument = SharedInstallerArguments.ProgressServiceEndpointArgumentName + SharedInstallerArguments.ArgumentValueDelimiter;
        /// <summary>
        /// Zero until SetWindowHandle runs; this is the value engine.Apply receives.
        /// </summary>
        private IntPtr hWnd;
        private readonly IBootstrapperCommand bootstrapperCommand;
        private readonly IEngine engine;
        private readonly IReadOnlyDictionary<uint, string> errorMessageDictionary;
        /// <summary>
        /// Backing object for the IInstallOptions members this class implements by forwarding.
        /// </summary>
        private readonly IInstallOptions installOptions;
        private readonly IInstallProperties installProperties;
        private readonly IProcessFactory processFactory;
        private readonly IEnumerable<ICultureInfo> supportedCultures;

        public LaunchAction DesiredAction => bootstrapperCommand.Action;

        public RelationType Relation => bootstrapperCommand.Relation;

        public string ApplicationName => installProperties.ApplicationName;

        public bool CheckUpdates => installOptions.CheckUpdates;

        public string Culture
        {
            get => installOptions.Culture;
            set => installOptions.Culture = value;
        }

        public Display Display => bootstrapperCommand.Display;

        public IReadOnlyDictionary<uint, string> ErrorMessageDictionary => errorMessageDictionary;

        public int FinalResult { get; set; }

        /// <summary>
        /// Wraps whatever the UI culture is at read time, creating a new wrapper on each get.
        /// </summary>
        public ICultureInfo CurrentUiCultureInfo => new CultureInfoWrapper(System.Globalization.CultureInfo.CurrentUICulture);

        public string InstallerServiceScheduledTaskDescription
        {
            set
            {
                // Stored as an engine string variable under the property's own name; there is no
                // getter, so the value lives only in the engine.
                engine.StringVariables[nameof(InstallerServiceScheduledTaskDescription)] = value;
            }
        }

        public bool IsApplicationRunning
        {
            get
            {
                // The current process is excluded below by Id, so the bootstrapper itself does not
                // count as running if it shares a listed name.
                using (IProcess currentProcess = processFactory.GetCurrentProcess())
                {
                    // Any stops at the first name with a match, so later names are not queried
                    // once one is found.
                    return installProperties.ProcessNames.Any(processName =>
                    {
                        List<IProcess> installProcesses = processFactory
                            .GetProcessesByName(processName)
                            .Where(process => process.Id != currentProcess.Id)
                            .ToList();

                        // The count is taken before the handles are disposed, and every process
                        // found is released in the loop.
                        int processCount = installProcesses.Count;

                        foreach (IProcess process in installProcesses)
                        {
                            process.Dispose();
                        }

                        return processCount > 0;
                    });
                }
            }
        }

        public string PackageFileName => installProperties.PackageFileName;

        public string InstallFolder
        {
            get => installOptions.InstallFolder;
            set => installOptions.InstallFolder = value;
        }

        public bool SupportsCustomInstallLocation => installOptions.SupportsCustomInstallLocation;

        public bool IsEulaRequired => false;

        /// <summary>
        /// Re-parses the command line on each read; false when no argument yields an absolute URI.
        /// </summary>
        public bool CanReportProgress => ProgressServiceEndpoint != null;

        /// <summary>
        /// From the last "ProgressServiceEndpoint=" argument that holds an absolute URI; null when
        /// there is none.
        /// </summary>
        public Uri ProgressServiceEndpoint => bootstrapperCommand.GetCommandLineArgs()
            .Where(argument => argument.StartsWith(ProgressServiceEndpointArgument, StringComparison.OrdinalIgnoreCase))
            .Select(argument => Uri.TryCreate(argument.Substring(ProgressServiceEndpointArgument.Length), UriKind.Absolute, out var uri) ? uri : null)
            .LastOrDefault(uri => uri != null);

        public IEnumerable<ICultureInfo> SupportedCultures => supportedCultures;

        public Model(
            IBootstrapperCommand bootstrapperCommand,
            IEngine engine,
            IInstallProperties installProperties,
            IProcessFactory processFactory,
            IEnumerable<ICultureInfo> supportedCultures,
            IReadOnlyDictionary<uint, string> errorMessageDictionary,
            IInstallOptions installOptions)
        {
            this.installProperties = installProperties;
            this.processFactory = processFactory;
            this.engine = engine;
            this.supportedCultures = supportedCultures;
            this.errorMessageDictionary = errorMessageDictionary;
            this.bootstrapperCommand = bootstrapperCommand;
            this.installOptions = installOptions;

            hWnd = IntPtr.Zero;
        }

        public void SetWindowHandle(IntPtr handle)
        {
            hWnd = handle;
        }

        public void PlanAction(LaunchAction action)
        {
            engine.Plan(action);
        }

        public void ApplyAction()
        {
            engine.Apply(hWnd);
        }
    }
}
