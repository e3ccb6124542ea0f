using System;
using System.Collections.Generic;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application.Models;

/// <summary>
/// DesiredAction, Relation and Display describe the current run. PlanAction must be followed by
/// ApplyAction.
/// </summary>
internal interface IModel : IInstallOptions
{
    LaunchAction DesiredAction { get; }

    RelationType Relation { get; }

    string ApplicationName { get; }

    Display Display { get; }

    IReadOnlyDictionary<uint, string> ErrorMessageDictionary { get; }

    int FinalResult { get; set; }

    ICultureInfo CurrentUiCultureInfo { get; }

    /// <summary>
    /// Write-only: consumers set it and the model never exposes it.
    /// </summary>
    string InstallerServiceScheduledTaskDescription { set; }

    bool IsApplicationRunning { get; }

    string PackageFileName { get; }

    bool IsEulaRequired { get; }

    /// <summary>
    /// True when the command line names the endpoint of a service to report progress to.
    /// </summary>
    bool CanReportProgress { get; }

    Uri ProgressServiceEndpoint { get; }

    IEnumerable<ICultureInfo> SupportedCultures { get; }

    void SetWindowHandle(IntPtr handle);

    void PlanAction(LaunchAction action);

    void ApplyAction();
}
