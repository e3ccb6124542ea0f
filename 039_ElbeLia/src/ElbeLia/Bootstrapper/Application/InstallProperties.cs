/*
 * Reads fixed bundle settings from engine variables once, at construction, and exposes them as
 * read-only properties. Three semicolon-separated variables are split by GetStringArrayVariable
 * and paired by index into LaunchProcess records, each of which is logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed class InstallProperties : IInstallProperties
    {
        private const string ApplicationNameVariableName = "ApplicationName";
        private const string PackageFileNameVariableName = "PackageFileName";
        private const string ProcessNamesVariableName = "ProcessNames";
        private const string LaunchProcessInstallLocationRegistryKeysVariableName = "LaunchProcessInstallLocationRegistryKeys";
        private const string LaunchProcessInstallLocationRegistryNamesVariableName = "LaunchProcessInstallLocationRegistryNames";
        private const string LaunchProcessNamesVariableName = "LaunchProcessNames";
        private const char Separator = ';';
        private readonly IEngine engine;
        public string ApplicationName { get; }
        public string PackageFileName { get; }
        public IEnumerable<string> ProcessNames { get; }

        public IEnumerable<LaunchProcess> LaunchProcesses { get; }

        public InstallProperties(IEngine engine, ILogger logger)
        {
            this.engine = engine;
            ApplicationName = engine.GetVariableString(ApplicationNameVariableName);
            PackageFileName = engine.GetVariableString(PackageFileNameVariableName);

            ProcessNames = GetStringArrayVariable(ProcessNamesVariableName);

            string[] installLocationRegistryKeys = GetStringArrayVariable(LaunchProcessInstallLocationRegistryKeysVariableName);
            string[] installLocationRegistryNames = GetStringArrayVariable(LaunchProcessInstallLocationRegistryNamesVariableName);
            string[] launchProcessNames = GetStringArrayVariable(LaunchProcessNamesVariableName);

            // The three lists are paired by position only up to the shortest one; for example, 3
            // keys, 2 names and 3 process names give 2 launch processes, and the third key and
            // third process name are dropped.
            var launchProcessesCount = Math.Min(installLocationRegistryKeys.Length, Math.Min(installLocationRegistryNames.Length, launchProcessNames.Length));
            var launchProcesses = new List<LaunchProcess>();
            for (var i = 0; i < launchProcessesCount; i++)
            {
                var process = new LaunchProcess(installLocationRegistryKeys[i], installLocationRegistryNames[i], launchProcessNames[i]);
                launchProcesses.Add(process);
                logger.Log("Launch process tuple: {0}|{1}|{2}", process.InstallLocationRegistryKeyPath, process.InstallLocationRegistryKeyName, process.ProcessName);
            }

            LaunchProcesses = launchProcesses;
        }
        private string[] GetStringArrayVariable(string variableName)
        {
            // A missing or empty variable yields an empty array, which makes the launch count 0.
            // Split keeps empty entries, so "a;;b" gives three items with an empty middle one.
            if (!engine.TryGetStringVariable(variableName, out var processNamesString) || string.IsNullOrEmpty(processNamesString))
            {
                return Array.Empty<string>();
            }

            return processNamesString.Split(Separator);
        }
    }
}
