/*
 * Adapts the WiX bootstrapper command and engine, plus install properties and options, into the
 * IModel the view models use. Most getters forward directly: action, relation and display come
 * from the command, names from the install properties, and Culture reads and writes through the
 * install options. The engine calls go through Detect, PlanAction and ApplyAction, with Detect and
 * Apply taking the Hwnd set at call time. IsApplicationRunning asks the process factory for each
 * configured name on every read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixt = WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application.Models;

internal sealed class Model : IModel
{
    private readonly Ixt.IBootstrapperCommand _bootstrapperCommand;
    private readonly Ixt.IEngine _engine;
    private readonly IInstallOptions _installOptions;
    private readonly IInstallProperties _installProperties;
    private readonly IProcessFactory _processFactory;

    public Model(
        Ixt.IBootstrapperCommand bootstrapperCommand,
        Ixt.IEngine engine,
        IInstallProperties installProperties,
        IProcessFactory processFactory,
        IEnumerable<ICultureInfo> supportedCultures,
        IReadOnlyDictionary<uint, string> errorMessageDictionary,
        IInstallOptions installOptions)
    {
        _bootstrapperCommand = bootstrapperCommand;
        _engine = engine;
        _installProperties = installProperties;
        _processFactory = processFactory;
        SupportedCultures = supportedCultures;
        ErrorMessageDictionary = errorMessageDictionary;
        _installOptions = installOptions;

        // Detect and ApplyAction pass the value current at call time, so the engine sees zero
        // until a caller assigns a window.
        Hwnd = IntPtr.Zero;
    }

    public Ixt.LaunchAction DesiredAction => _bootstrapperCommand.Action;

    public Ixt.RelationType Relation => _bootstrapperCommand.Relation;

    public string ApplicationName => _installProperties.ApplicationName;

    public string Culture
    {
        get => _installOptions.Culture;
        set => _installOptions.Culture = value;
    }

    public Ixt.Display Display => _bootstrapperCommand.Display;
    public IReadOnlyDictionary<uint, string> ErrorMessageDictionary { get; }
    public int FinalResult { get; set; }
    public IntPtr Hwnd { get; set; }

    /// <summary>
    /// A new wrapper is built on each read from the thread's current UI culture, so a culture
    /// change after construction shows up on the next read.
    /// </summary>
    public ICultureInfo CurrentUiCultureInfo => new CultureInfoWrapper(CultureInfo.CurrentUICulture);

    public string InstallerServiceScheduledTaskDescription
    {
        // Stored as an engine variable; the false argument marks the value as not formatted, so
        // the engine keeps the text as given.
        set => _engine.SetVariableString("InstallerServiceScheduledTaskDescription", value, false);
    }

    public bool IsApplicationRunning
    {
        get
        {
            // The current process is fetched so the installer itself is not counted when it shares
            // a listed name; the using releases it when the getter returns.
            using var process = _processFactory.GetCurrentProcess();

            // Any stops at the first name with a match. For example, with names App and AppHelper
            // and one App process of id 42 other than the current id, it returns true without
            // querying AppHelper; an empty name list gives false.
            return _installProperties.ProcessNames.Any(processName =>
            {
                var applicationProcesses = _processFactory.GetProcessesByName(processName)
                    .Where(p => p.Id != process.Id)
                    .ToList();

                // The count is read before the loop so each returned process can be disposed
                // before the result is given back.
                var count = applicationProcesses.Count;

                foreach (var applicationProcess in applicationProcesses)
                {
                    applicationProcess.Dispose();
                }

                return count > 0;
            });
        }
    }

    public string PackageFileName => _installProperties.PackageFileName;

    public IEnumerable<ICultureInfo> SupportedCultures { get; }

    public void Detect() => _engine.Detect(Hwnd);

    /// <summary>
    /// Planning takes only the action; no window handle is passed here.
    /// </summary>
    public void PlanAction(Ixt.LaunchAction action) => _engine.Plan(action);

    public void ApplyAction() => _engine.Apply(Hwnd);
}
