/*
 * Reads installer options from the bootstrapper command line into engine variables, then adjusts
 * them from saved settings. The constructor maps each recognised argument name to a handler. Every
 * handler passes the raw value through ProcessCommandLineArgument, which drops blank or rejected
 * values before the handler writes an engine variable. After the command line, LoadSavedSettings
 * checks the saved UI culture in the registry, and then the install folder is rewritten when an
 * installer service version variable is present. Culture and InstallFolder are views over engine
 * variables, so the engine, not this object, holds the state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.CustomActions;
using Zaldaren.IO;
using WixToolset.BootstrapperApplicationApi;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed partial class InstallOptions : IInstallOptions
    {
        private const string CultureArgumentName = "Culture";
        private const string CultureVariableName = "CurrentUICulture";
        private const string InstallFolderArgumentName = "InstallFolder";
        private const string InstallFolderVariableName = "InstallFolder";
        private const string InstallerServiceVersionArgumentName = "InstallerServiceVersion";
        private const string InstallerServiceVersionVariableName = "InstallerServiceVersion";
        private const string RegistrySettingsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Zaldaren\Common\Settings";
        private const string RegistryValueCurrentUiCulture = "CurrentUICulture";
        private const string WixFailWhenDeferredArgumentName = "WixFailWhenDeferred";
        private const string WixFailWhenDeferredVariableName = "WixFailWhenDeferred";
        private readonly IEngine engine;
        private readonly IEnvironment environment;
        /// <summary>
        /// Used both to validate the Culture argument and to check the culture saved in the
        /// registry.
        /// </summary>
        private readonly IEnumerable<ICultureInfo> supportedCultureInfos;

        public string Culture
        {
            // Returns null when the engine has no such variable; the setter passes false so the
            // value is stored as given rather than as a formatted string.
            get => engine.TryGetStringVariable(CultureVariableName, out var cultureVariable) ? cultureVariable : null;
            set => engine.SetVariableString(CultureVariableName, value, false);
        }

        /// <summary>
        /// Private view over the same engine variable that the InstallFolder argument writes;
        /// ValidateInstallFolder reads and rewrites it through here.
        /// </summary>
        private string InstallFolder
        {
            get => engine.TryGetStringVariable(InstallFolderVariableName, out var installerFolderVariable) ? installerFolderVariable : null;
            set => engine.SetVariableString(InstallFolderVariableName, value, false);
        }

        public InstallOptions(IBootstrapperCommand bootstrapperCommand,
                              IEnvironment environment,
                              IEnumerable<ICultureInfo> supportedCultureInfos,
                              IEngine engine,
                              INonVirtualizedRegistry nonVirtualizedRegistry)
        {
            this.supportedCultureInfos = supportedCultureInfos;
            this.engine = engine;
            this.environment = environment;

            // Keys compare ignoring case, so Culture=, culture= and CULTURE= all reach the same
            // handler; each handler wraps its engine write in ProcessCommandLineArgument with its
            // own validator.
            var argumentValueProcessors = new Dictionary<string, Action<string>>(StringComparer.InvariantCultureIgnoreCase)
                                          {
                                              {
                                                  CultureArgumentName, argumentValue => ProcessCommandLineArgument(argumentValue, IsValidCulture, argValue =>
                                                                                                                                                 {
                                                                                                                                                     Culture = argValue;
                                                                                                                                                 })
                                              },
                                              {
                                                  InstallFolderArgumentName, argumentValue => ProcessCommandLineArgument(argumentValue, IsValidFolder, argValue =>
                                                                                                                                                         {
                                                                                                                                                             // The folder is combined with the current directory
                                                                                                                                                             // at parse time, so the engine variable already
                                                                                                                                                             // holds the resolved path.
                                                                                                                                                             InstallFolder = ResolveFolder(argValue);
                                                                                                                                                         })
                                              },
                                              {
                                                  InstallerServiceVersionArgumentName, argumentValue => ProcessCommandLineArgument(argumentValue, IsValidString, argValue =>
                                                                                                                                                          {
                                                                                                                                                              // The value is trimmed before it is stored, and the
                                                                                                                                                              // WixFailWhenDeferred handler below does the same.
                                                                                                                                                              engine.SetVariableString(InstallerServiceVersionVariableName, argValue.Trim(), false);
                                                                                                                                                          })
                                              },
                                              {
                                                  WixFailWhenDeferredArgumentName, argumentValue => ProcessCommandLineArgument(argumentValue, IsValidString, argValue =>
                                                                                                                                                             {
                                                                                                                                                                 engine.SetVariableString(WixFailWhenDeferredVariableName, argValue.Trim(), false);
                                                                                                                                                             })
                                              }
                                          };

            var arguments = bootstrapperCommand.ParseCommandLine();
            // Names without a handler are skipped without any log entry.
            foreach (var keyValuePair in arguments.Variables)
            {
                var argumentName = keyValuePair.Key;
                if (argumentValueProcessors.ContainsKey(argumentName))
                {
                    var argumentValue = keyValuePair.Value;
                    argumentValueProcessors[argumentName]
                        .Invoke(argumentValue);
                }
            }

            // Runs after the command line, so when the saved culture is unsupported the default it
            // writes replaces any culture given as an argument.
            LoadSavedSettings(nonVirtualizedRegistry);

            // The variable may come from the InstallerServiceVersion argument above or may already
            // exist in the engine; the folder suffix is rewritten only in that case.
            if (engine.ContainsVariable(InstallerServiceVersionVariableName))
            {
                ValidateInstallFolder();
            }
        }

        /// <summary>
        /// Acts only on a non-blank saved value that matches no supported culture name; an empty
        /// value, a null one (kept null by ?.ToString()) or a supported one leaves Culture
        /// untouched.
        /// </summary>
        private void LoadSavedSettings(INonVirtualizedRegistry nonVirtualizedRegistry)
        {
            var cultureSetting = nonVirtualizedRegistry.GetValue(RegistrySettingsKey, RegistryValueCurrentUiCulture, string.Empty)?.ToString();
            // All is true for an empty sequence, so with no supported cultures any non-blank saved
            // value falls back to the default.
            if (!string.IsNullOrWhiteSpace(cultureSetting) && supportedCultureInfos.All(cultureInfo => cultureInfo.Name != cultureSetting))
            {
                //saved setting wasn't supported, so just go back to default and persist it
                cultureSetting = SupportedCultures.DefaultCulture.Name;
                Culture = cultureSetting;
            }

        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so a culture name that differs only in case
        /// is rejected and the argument is ignored.
        /// </summary>
        private bool IsValidCulture(string testValue) => supportedCultureInfos.Any(supportedCultureInfo => supportedCultureInfo.Name.Equals(testValue, StringComparison.Ordinal));


        /// <summary>
        /// Example: C:\Apps\Tool x64 ends with " x64" (checked ignoring case), so its last four
        /// characters are dropped and " 64-bit" is appended, giving C:\Apps\Tool 64-bit; null or
        /// any other ending leaves the folder as it is.
        /// </summary>
        private void ValidateInstallFolder()
        {
            // Check if InstallFolderVariable exists and ends with " x64"
            var installFolderValue = InstallFolder;
            if (installFolderValue == null || !installFolderValue.EndsWith(" x64", StringComparison.OrdinalIgnoreCase))
            {
                return; // Nothing to do
            }

            // Replace " x64" with " 64-bit"
            InstallFolder = installFolderValue.Substring(0, installFolderValue.Length - " x64".Length) + " 64-bit";
        }

        /// <summary>
        /// Path.Combine returns the second path unchanged when it is rooted, so D:\Tool is kept as
        /// is while Tool becomes the current directory plus \Tool.
        /// </summary>
        private string ResolveFolder(string relativeFolder) => Path.Combine(environment.CurrentDirectory, relativeFolder);
        private static bool IsValidString(string testValue) => !string.IsNullOrWhiteSpace(testValue);

        /// <summary>
        /// Shared gate for every argument handler: blank values are dropped before the validator
        /// runs, and the success action gets the original untrimmed value only when the validator
        /// returns true; rejected values are ignored without logging or errors.
        /// </summary>
        private static void ProcessCommandLineArgument(string argumentValue, Func<string, bool> valueValidator, Action<string> successAction)
        {
            if (string.IsNullOrWhiteSpace(argumentValue))
            {
                return;
            }

            if (!valueValidator.Invoke(argumentValue))
            {
                return;
            }
            successAction.Invoke(argumentValue);
        }
    }
}
