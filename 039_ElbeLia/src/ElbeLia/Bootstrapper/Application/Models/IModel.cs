/*
 * Gives view models one view of the bundle run: the action, relation and display from the
 * bootstrapper command, application and package details, culture choices, and error texts. Detect,
 * PlanAction and ApplyAction drive the engine steps; FinalResult and Hwnd are settable state
 * shared with callers.
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.Bootstrapper.Application.Models;

internal interface IModel : IInstallOptions
{
    WixToolset.BootstrapperApplicationApi.LaunchAction DesiredAction { get; }

    WixToolset.BootstrapperApplicationApi.RelationType Relation { get; }

    string ApplicationName { get; }

    WixToolset.BootstrapperApplicationApi.Display Display { get; }

    IReadOnlyDictionary<uint, string> ErrorMessageDictionary { get; }

    int FinalResult { get; set; }

    /// <summary>
    /// Window handle passed to the engine by Detect and ApplyAction.
    /// </summary>
    IntPtr Hwnd { get; set; }

    ICultureInfo CurrentUiCultureInfo { get; }

    /// <summary>
    /// Write-only: setting it pushes the text into the engine rather than storing it.
    /// </summary>
    string InstallerServiceScheduledTaskDescription { set; }

    bool IsApplicationRunning { get; }

    string PackageFileName { get; }

    IEnumerable<ICultureInfo> SupportedCultures { get; }

    void Detect();

    void PlanAction(WixToolset.BootstrapperApplicationApi.LaunchAction action);

    void ApplyAction();
}
