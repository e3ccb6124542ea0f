/*
 * Windows Installer custom actions, each called with a Session: one fills in missing machine-wide
 * registry values for the desktop app and service on upgrade, one stores the chosen UI culture,
 * and one removes the installer's scheduled task. Each action reads its inputs through
 * CustomActionProperties, which takes them from the session's CustomActionData and logs every key
 * and value it returns. Registry reads and writes go through NonVirtualizedRegistry, so every key
 * must be a full HKEY_LOCAL_MACHINE path. Each action catches every exception, logs it to the
 * session and reports Failure instead of letting it escape.
 */
using Microsoft.Deployment.WindowsInstaller;
using System;
using System.Linq;

namespace Zaldaren.CustomActions
{
    public sealed class CustomActions
    {
        /// <summary>
        /// The folder and task name together identify the task that DeleteScheduledTaskAction looks
        /// up, so a task registered under other names is not found or removed by it.
        /// </summary>
        private const string LandaraTaskFolderName = "Zaldaren";
        private const string LandaraInstallerTaskName = "LandaraInstallerTask";

        /// <summary>
        /// One shared instance for the process, bound to the "Zaldaren" task folder.
        /// </summary>
        private static readonly TaskScheduler ZaldarenTaskScheduler = new TaskScheduler(LandaraTaskFolderName);

        /// <summary>
        /// These are keys looked up in CustomActionData; CurrentUICulture is also used as the
        /// registry value name written under RegistrySettingsLocation.
        /// </summary>
        private const string RegistrySettingsLocationValueName = "RegistrySettingsLocation";
        private const string CurrentCultureValueName = "CurrentUICulture";
        private const string DisableNonAdminInstallsValueName = "DisableNonAdminInstalls";
        private const string ChannelIdValueName = "ChannelId";
        private const string AppPathSuffixValueName = "AppPathSuffix";
        private const string DesktopAppInstallFolderValueName = "DesktopAppInstallFolder";
        private const string DesktopServiceInstallFolderValueName = "DesktopServiceInstallFolder";

        /// <summary>
        /// Recreates the App Paths entry and the two Run entries only where a value is absent, so
        /// values already present, even with different data, are left as they are.
        /// </summary>
        [CustomAction]
        public static ActionResult RepairRegistryKeysOnUpgrade(Session session)
        {
            try
            {
                session.Log("RepairRegistryKeysOnUpgrade(...) started.");

                var properties = new CustomActionProperties(session);
                var registryRepairer = new CustomActionRegistryRepairer(session);

                var appPathSuffix = properties.Get(AppPathSuffixValueName);
                var desktopAppInstallFolder = properties.Get(DesktopAppInstallFolderValueName);

                // Both install folders are checked before any write, so an empty folder fails the
                // action without touching the registry.
                if (string.IsNullOrWhiteSpace(desktopAppInstallFolder))
                {
                    session.Log("DesktopAppInstallFolder unexpectedly empty - returning failure");
                    return ActionResult.Failure;
                }

                var desktopServiceInstallFolder = properties.Get(DesktopServiceInstallFolderValueName);

                if (string.IsNullOrWhiteSpace(desktopServiceInstallFolder))
                {
                    session.Log("DesktopServiceInstallFolder unexpectedly empty - returning failure");
                    return ActionResult.Failure;
                }

                // The app path value always ends in ".exe"; an empty suffix gives
                // "Landara.exe", and a suffix such as "Beta" gives "LandaraBeta.exe".
                var key =
                    $"HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\Landara{appPathSuffix}.exe";
                // The folder is joined with no separator, so DesktopAppInstallFolder must end in a
                // backslash; for example "C:\Apps\" gives "C:\Apps\Zaldaren 360 Desktop App.lnk".
                registryRepairer.SetValueIfMissing(key, "", $@"{desktopAppInstallFolder}Zaldaren 360 Desktop App.lnk");
                // "Path" holds the install folder exactly as passed, trailing backslash included.
                registryRepairer.SetValueIfMissing(key, "Path", desktopAppInstallFolder ?? "");

                // The shortcut path is quoted so spaces in it stay part of one argument, and
                // "hidden" follows it, giving for example "C:\Apps\Zaldaren 360 Desktop App.lnk"
                // hidden.
                registryRepairer.SetValueIfMissing(
                    @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run",
                    "Zaldaren 360 Desktop Application",
                    $@"""{desktopAppInstallFolder}Zaldaren 360 Desktop App.lnk"" hidden");

                // The service entry is quoted the same way but takes no extra argument.
                registryRepairer.SetValueIfMissing(
                    @"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run",
                    "Zaldaren 360 Desktop Service", $@"""{desktopServiceInstallFolder}Zaldaren 360 Desktop Service.lnk""");

                session.Log("RepairRegistryKeysOnUpgrade(...) finished.");
                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log($"Exception in {nameof(RepairRegistryKeysOnUpgrade)}: {e}");
                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// Writes CurrentUICulture under the key named by RegistrySettingsLocation when a culture
        /// was passed; an empty or whitespace culture writes nothing and still returns Success.
        /// </summary>
        [CustomAction]
        public static ActionResult CreateRegistryValuesAction(Session session)
        {
            try
            {
                session.Log("CreateRegistryValuesAction(...) started.");

                var properties = new CustomActionProperties(session);
                var registry = new CustomActionRegistry(session, properties.Get(RegistrySettingsLocationValueName));

                var currentCulture = properties.Get(CurrentCultureValueName);

                if (!string.IsNullOrWhiteSpace(currentCulture))
                {
                    // Contains on a list of strings compares ordinally, so the culture must match
                    // a name exactly, case included: "fr-FR" passes, while "fr-fr" and "fr" fail.
                    var supportedCultures = SupportedCultures.All.Select(c => c.Name).ToList();

                    // An unsupported culture fails the action before anything is written.
                    if (!supportedCultures.Contains(currentCulture))
                    {
                        session.Log($"Culture {currentCulture} is not supported. Supported cultures are: {string.Join(", ", supportedCultures)}");
                        return ActionResult.Failure;
                    }

                    registry.Set(CurrentCultureValueName, currentCulture);
                }

                session.Log("CreateRegistryValuesAction(...) finished.");
                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log($"Exception in {nameof(CreateRegistryValuesAction)}: {e}");
                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// Removes LandaraInstallerTask through the shared scheduler; a missing folder or task
        /// still counts as Success, and the folder itself is deleted once it holds no tasks.
        /// </summary>
        [CustomAction]
        public static ActionResult DeleteScheduledTaskAction(Session session)
        {
            try
            {
                session.Log("DeleteScheduledTaskAction(...) started.");
                session.Log($"Removing the scheduled task for non-admin installs.");
                ZaldarenTaskScheduler.DeleteScheduledTask(LandaraInstallerTaskName);
                session.Log("DeleteScheduledTaskAction(...) finished.");
                return ActionResult.Success;
            }
            catch (Exception e)
            {
                session.Log($"Exception in {nameof(DeleteScheduledTaskAction)}: {e}");
                return ActionResult.Failure;
            }
        }

        private static string GetLocalizedScheduleTaskDescriptionOrDefault(CustomActionProperties properties)
        {
            var taskDescription = properties.Get("ScheduledTaskDescription");
            if (!string.IsNullOrWhiteSpace(taskDescription))
            {
                return taskDescription;
            }

            return
                @"Allows non-admin installation or updates of Zaldaren 360 software. If this task is disabled or stopped, installing or updating Zaldaren 360 software will require admin privileges. This task uninstalls itself when Zaldaren 360 is uninstalled.";
        }

        private static bool ChannelSupportsNonAdminInstalls(string channelId)
        {
            if (IsStableChannel(channelId))
            {
                channelId = "STABLE";
            }

            string[] channelsWithNonAdminInstalls = { "LOCAL", "CANARY", "DEV", "BETA", "STABLE" };

            return channelsWithNonAdminInstalls.Contains(channelId, StringComparer.InvariantCultureIgnoreCase);
        }

        private static bool IsStableChannel(string channelId)
        {
            return string.IsNullOrWhiteSpace(channelId);
        }

        private static string GetInstallerServiceFilePath(string installLocationFilePath, string installerTaskFileName)
        {
            return System.IO.Path.Combine(installLocationFilePath, installerTaskFileName);
        }

        /// <summary>
        /// Every Get writes the key and its value to the installer log, so any value passed through
        /// CustomActionData appears there in plain text.
        /// </summary>
        private sealed class CustomActionProperties
        {
            private readonly Session session;

            internal CustomActionProperties(Session session)
            {
                this.session = session;
            }

            public string Get(string key)
            {
                var value = session.CustomActionData[key];
                session.Log($"CustomActionProperties.Get({key}) = {value}");
                return value;
            }

            public bool Exists(string key)
            {
                return session.CustomActionData.ContainsKey(key);
            }
        }

        /// <summary>
        /// Sets various Windows Registry values as part of the installation.
        /// </summary>
        private sealed class CustomActionRegistry
        {
            private readonly Session session;
            private readonly string registrySettingsLocation;
            private readonly NonVirtualizedRegistry nonVirtualizedRegistry;

            /// <summary>
            /// registrySettingsLocation must be a fully qualified key such as
            /// "HKEY_LOCAL_MACHINE\SOFTWARE\..."; an HKEY_CURRENT_USER path makes every Set throw
            /// ArgumentException.
            /// </summary>
            internal CustomActionRegistry(Session session, string registrySettingsLocation)
            {
                this.session = session;
                this.registrySettingsLocation = registrySettingsLocation;
                nonVirtualizedRegistry = new NonVirtualizedRegistry(new EnvironmentWrapper(), new RegistryBase());
            }

            /// <summary>
            /// The key is created if absent and any existing value of that name is overwritten.
            /// </summary>
            public void Set(string valueName, object value)
            {
                session.Log($"Setting {valueName} to {value} under {registrySettingsLocation}");
                nonVirtualizedRegistry.SetValue(registrySettingsLocation, valueName, value);
            }

            public string Get(string valueName, string defaultValue)
            {
                session.Log($"Retrieving {valueName} from {registrySettingsLocation}");
                return (string)nonVirtualizedRegistry.GetValue(registrySettingsLocation, valueName, defaultValue);
            }
        }

        /// <summary>
        /// Repairs broken registry keys in our app installer.
        /// </summary>
        private sealed class CustomActionRegistryRepairer
        {
            private readonly Session session;
            private readonly NonVirtualizedRegistry nonVirtualizedRegistry;

            public CustomActionRegistryRepairer(Session session)
            {
                this.session = session;
                nonVirtualizedRegistry = new NonVirtualizedRegistry(new EnvironmentWrapper(), new RegistryBase());
            }

            public void SetValueIfMissing(string keyName, string valueName, object value)
            {
                session.Log($"Checking for existence key - KeyName: {keyName}, ValueName: {valueName}");

                // The read returns null when either the key or the value is absent; an existing
                // value, even an empty string, is not null and is never overwritten.
                var currentValue = nonVirtualizedRegistry.GetValue(keyName, valueName, null);

                if (currentValue == null)
                {
                    session.Log($"Replacing missing registry key/value, KeyName: {keyName}, ValueName: {valueName}, Value: {value}");
                    nonVirtualizedRegistry.SetValue(keyName, valueName, value);
                }
            }
        }
    }
}
