using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Zaldaren.Bootstrapper.Application;

internal interface IEngine
{
    IEngineVariables<string> StringVariables { get; }

    IEngineVariables<long> NumericVariables { get; }

    void Plan(LaunchAction action);

    /// <summary>
    /// hWnd is the window that owns any engine UI raised during apply.
    /// </summary>
    void Apply(IntPtr hWnd);

    void Log(LogLevel logLevel, string message);

    /// <summary>
    /// Both values are percentages. The returned int is the engine's reply to the report.
    /// </summary>
    int SendEmbeddedProgress(int progressPercentage, int overallPercentage);
}
