/*
 * Reads the installer's settings from bootstrapper string variables once, in the constructor, and
 * exposes them as read-only properties. Single names are required values, semicolon-separated
 * lists become sequences, and the upgrade code is parsed into a Guid. Every read goes through
 * GetStringVariable and then GetEngineVariable, which decides whether a missing variable is
 * fetched anyway or replaced by a default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bootstrapper.Application
{
    #region Usings

    

    #endregion

    internal sealed class InstallProperties : IInstallProperties
    {
        #region Fields

        private const string ApplicationNameVariableName = "ApplicationName";
        private const string PackageFileNameVariableName = "PackageFileName";
        private const string ProcessNamesVariableName = "ProcessNames";
        private const string LaunchProcessInstallLocationRegistryKeysVariableName = "LaunchProcessInstallLocationRegistryKeys";
        private const string LaunchProcessNamesVariableName = "LaunchProcessNames";
        private const string PackageUpgradeCodeVariableName = "PackageUpgradeCode";
        private const char Separator = ';';
        private readonly string applicationName;
        private readonly string packageFileName;
        private readonly IEnumerable<string> processNames;
        private readonly IEnumerable<string> launchProcessInstallLocationRegistryKeys;
        private readonly IEnumerable<string> launchProcessNames;
        private readonly Guid packageUpgradeCode;
        private readonly IEngine engine;

        #endregion

        #region Properties

        public string ApplicationName => applicationName;

        public string PackageFileName => packageFileName;

        public Guid PackageUpgradeCode => packageUpgradeCode;

        public IEnumerable<string> ProcessNames => processNames;

        public IEnumerable<string> LaunchProcessInstallLocationRegistryKeys => launchProcessInstallLocationRegistryKeys;

        public IEnumerable<string> LaunchProcessNames => launchProcessNames;

        #endregion

        #region Constructors

        public InstallProperties(IEngine engine)
        {
            // The engine must be stored before any read below, because every helper reads
            // engine.StringVariables.
            this.engine = engine;
            applicationName = GetStringVariable(ApplicationNameVariableName);
            packageFileName = GetStringVariable(PackageFileNameVariableName);
            processNames = GetStringArrayVariable(ProcessNamesVariableName);
            launchProcessInstallLocationRegistryKeys = GetStringArrayVariable(LaunchProcessInstallLocationRegistryKeysVariableName);
            launchProcessNames = GetStringArrayVariable(LaunchProcessNamesVariableName);
            // An absent or empty upgrade code yields Guid.Empty. Otherwise the text is read again
            // as required, and Guid.Parse throws FormatException if it is not a GUID.
            packageUpgradeCode = string.IsNullOrEmpty(GetStringVariable(PackageUpgradeCodeVariableName, false)) 
                ? Guid.Empty : Guid.Parse(GetStringVariable(PackageUpgradeCodeVariableName));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Probes the variable as optional first, and only a non-empty value is read again and
        /// split on ';'. So "a.exe;b.exe" gives two names, "a.exe;" gives "a.exe" and an empty
        /// entry, and a missing variable gives an empty sequence.
        /// </summary>
        private IEnumerable<string> GetStringArrayVariable(string variableName)
        {
            return !string.IsNullOrEmpty(GetStringVariable(variableName, false))
                ? GetStringVariable(variableName).Split(Separator)
                : Enumerable.Empty<string>();
        }

        private string GetStringVariable(string variableName, bool required = true)
            => GetEngineVariable(engine.StringVariables, variableName, required);

        /// <summary>
        /// Returns the indexer's value when the name exists or required is set, so a missing
        /// required variable still goes to the indexer. A missing optional one yields default(T),
        /// which is null for strings.
        /// </summary>
        private static T GetEngineVariable<T>(IEngineVariables<T> engineVariables, string variableName, bool required)
        {
            return engineVariables.Contains(variableName) || required ? engineVariables[variableName] : default;
        }

        #endregion
    }
}
