/*
 * Windows Installer custom actions that run against the installer Session.
 * CreateRegistryValuesAction reads CustomActionData properties and uses RegistrySettingsLocation
 * to pick one registry key; only HKEY_LOCAL_MACHINE paths get through NonVirtualizedRegistry. It
 * then writes the UI culture and, on a first install for a channel that allows it, the
 * automatic-updates flag. DeleteScheduledTaskAction removes the installer task through the shared
 * TaskScheduler instance. Both public actions log to the session and turn any exception into
 * ActionResult.Failure instead of letting it escape.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;

namespace Zaldaren.Bootstrapper.Application
{
    public sealed class CustomActions
    {
        /// <summary>
        /// Read-only view over the session's CustomActionData key/value pairs; each value read is
        /// also written to the installer log.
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
        /// Binds every read and write to one key path and routes them through
        /// NonVirtualizedRegistry. As a result, a 64-bit OS is accessed through its 64-bit view
        /// even from a 32-bit process.
        /// </summary>
        private sealed class CustomActionRegistry
        {
            private readonly Session session;
            private readonly string registrySettingsLocation;
            private readonly INonVirtualizedRegistry nonVirtualizedRegistry;

            internal CustomActionRegistry(Session session, string registrySettingsLocation)
            {
                this.session = session;
                this.registrySettingsLocation = registrySettingsLocation;
                // Concrete environment and registry wrappers are built here; nothing is injected
                // into this class.
                this.nonVirtualizedRegistry = new NonVirtualizedRegistry(new EnvironmentWrapper(), new RegistryBase());
            }

            public void Set(string valueName, object value)
            {
                this.session.Log($"Setting {valueName} to {value} under {registrySettingsLocation}");
                this.nonVirtualizedRegistry.SetValue(this.registrySettingsLocation, valueName, value);
            }

            public string Get(string valueName, string defaultValue)
            {
                this.session.Log("Retrieving " + valueName + " from " + this.registrySettingsLocation);
                // The result is cast to string, so the stored value must be a string; a null
                // default passes through as null.
                return (string)this.nonVirtualizedRegistry.GetValue(this.registrySettingsLocation, valueName, defaultValue);
            }
        }

        /// <summary>
        /// Shared by all actions in this class; it manages the task folder of that name under the
        /// Task Scheduler root.
        /// </summary>
        private static readonly TaskScheduler ZaldarenTaskScheduler = 
            new TaskScheduler("Zaldaren");

        private const string LandaraTaskFolderName = "Zaldaren";

        private const string LandaraInstallerTaskName = "LandaraInstallerTask";

        /// <summary>
        /// CurrentCultureValueName serves both as a CustomActionData key and as a registry value
        /// name; IsAutomaticUpdatesEnabledValueName is only used as a registry value name.
        /// </summary>
        private const string RegistrySettingsLocationValueName = "RegistrySettingsLocation";

        private const string CurrentCultureValueName = "CurrentUICulture";
        
        private const string DisableNonAdminInstallsValueName = "DisableNonAdminInstalls";

        private const string IsAutomaticUpdatesEnabledValueName = "IsAutomaticUpdatesEnabled";

        private const string ChannelIdValueName = "ChannelId";

        /// <summary>
        /// When the user chooses a supported Culture, set registry value the core app can 
        /// read and respond to.
        /// 
        /// If the installation is a new install, i.e. there was 
        /// no CurrentUICulture registry value under the registry settings location, 
        /// enable automatic updates when the release channel supports them.
        /// </summary>
        [CustomAction]
        public static ActionResult CreateRegistryValuesAction(Session session)
        {
            try
            {
                session.Log("CreateRegistryValuesAction(...) started.");

                var properties = new CustomActionProperties(session);
                // Every later read and write goes to the key named by this property.
                // NonVirtualizedRegistry splits it at the first backslash into hive and subkey.
                var registry = new CustomActionRegistry(session, properties.Get(RegistrySettingsLocationValueName));

                // Without a ChannelId property the new-install check is skipped, and the
                // automatic-updates value is left untouched.
                if (properties.Exists(ChannelIdValueName))
                {
                    // A missing CurrentUICulture value is taken as a first install. This read must
                    // come before the culture is written further down, or every run would look
                    // like an upgrade.
                    var isNewInstall = registry.Get(CurrentCultureValueName, null) == null;

                    if (isNewInstall)
                    {
                        session.Log("Detected a new installation.");

                        // A blank ChannelId counts as the stable channel, e.g. "" maps to STABLE
                        // and yields true.
                        var automaticUpdatesSupported = ChannelSupportsAutomaticUpdates(properties.Get(ChannelIdValueName));

                        session.Log($"Setting automatic updates supported to {automaticUpdatesSupported}");

                        // Only true is ever written; for other channels the value stays absent
                        // rather than being set to false.
                        if (automaticUpdatesSupported)
                        {
                            registry.Set(IsAutomaticUpdatesEnabledValueName, true);
                        }
                    }
                    else
                    {
                        session.Log("Detected a previous installation.");
                    }
                }

                // Read without an Exists check, unlike ChannelId.
                var currentCulture = properties.Get(CurrentCultureValueName);

                // A blank culture skips validation and writes nothing, so a later run still finds
                // no culture value and again treats itself as a new install.
                if (!string.IsNullOrWhiteSpace(currentCulture))
                {
                    // List.Contains compares names ordinally and case-sensitively, so "fr-FR"
                    // passes while "fr-fr" or "fr" fails.
                    var supportedCultures = SupportedCultures
                        .All
                        .Select(c => c.Name)
                        .ToList();

                    if (!supportedCultures.Contains(currentCulture))
                    {
                        session.Log(
                            $"Culture {currentCulture} is not supported. " +
                            $"Supported cultures are: {string.Join(", ", supportedCultures)}"
                        );

                        // Returning here leaves any IsAutomaticUpdatesEnabled value already
                        // written above in place.
                        return ActionResult.Failure;
                    }

                    registry.Set(CurrentCultureValueName, currentCulture);
                }

                session.Log("CreateRegistryValuesAction(...) finished.");

                return ActionResult.Success;
            }
            catch (Exception e)
            {
                // Registry, parsing and lookup errors all end here and are reported as Failure
                // rather than propagating to the installer.
                session.Log($"Exception in {nameof(CreateRegistryValuesAction)}: {e}");
                return ActionResult.Failure;
            }
        }

        /// <summary>
        /// This custom action exists to support non-administrator installs of Zaldaren software 
        /// and to uninstall the scheduled task that supports that functionality.
        /// </summary>
        [CustomAction]
        public static ActionResult DeleteScheduledTaskAction(Session session)
        {
            try
            {
                session.Log("DeleteScheduledTaskAction(...) started.");

                session.Log("Removing the scheduled task for non-admin installs.");
                // TaskScheduler does nothing when its folder is missing, and it removes the folder
                // once no tasks remain in it.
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

        /// <summary>
        /// Uses the ScheduledTaskDescription property when it has visible text; otherwise it falls
        /// back to the built-in English description.
        /// </summary>
        private static string GetLocalizedScheduleTaskDescriptionOrDefault(CustomActionProperties properties)
        {
            var taskDescription = properties.Get("ScheduledTaskDescription");

            if (!string.IsNullOrWhiteSpace(taskDescription))
            {
                return taskDescription;
            }

            return 
                "Allows non-admin installation or updates of " +
                "Zaldaren 360 software. If this task is disabled or stopped, " + 
                "installing or updating Zaldaren 360 software will require admin " + 
                "privileges. This task uninstalls itself when Zaldaren 360 is " + 
                "uninstalled.";
        }

        /// <summary>
        /// Maps a blank id to STABLE, then matches case-insensitively against the list. For
        /// example, "beta" returns true, while an unlisted id such as "X" returns false.
        /// </summary>
        private static bool ChannelSupportsAutomaticUpdates(string channelId)
        {
            if (IsStableChannel(channelId))
            {
                channelId = "STABLE";
            }

            return new[]
            {
                "LOCAL",
                "CANARY",
                "DEV",
                "BETA",
                "STABLE"
            }
            .Contains(
                channelId, 
                StringComparer.InvariantCultureIgnoreCase
            );
        }

        /// <summary>
        /// Applies the same blank-to-STABLE mapping and the same case-insensitive list as
        /// ChannelSupportsAutomaticUpdates.
        /// </summary>
        private static bool ChannelSupportsNonAdminInstalls(string channelId)
        {
            if (IsStableChannel(channelId))
            {
                channelId = "STABLE";
            }

            return new[]
            {
                "LOCAL",
                "CANARY",
                "DEV",
                "BETA",
                "STABLE"
            }
            .Contains(
                channelId,
                StringComparer.InvariantCultureIgnoreCase
            );
        }

        /// <summary>
        /// Null, empty and whitespace-only ids all count as stable.
        /// </summary>
        private static bool IsStableChannel(string channelId)
        {
            // The stable channel doesn't have an identifier.
            return string.IsNullOrWhiteSpace(channelId);
        }

        /// <summary>
        /// Path.Combine returns the file name alone when it is already rooted, discarding the
        /// directory.
        /// </summary>
        private static string GetInstallerServiceFilePath(
            string installLocationFilePath, string installerTaskFileName)
        {
            return Path.Combine(installLocationFilePath, installerTaskFileName);
        }
    }
}
