using System;
using System.Collections.Generic;
using Microsoft.Extensions.Configuration;
using Serilog;

namespace Zaldaren.UserSettings.Internal
{
    /// <summary>
    /// The legacy workspace file's values, under the settings keys the key map gives them.
    /// </summary>
    internal sealed class WorkspaceXmlConfigurationSource : IConfigurationSource
    {
        private readonly IWorkspaceSettingsAccessor workspaceAccessor;
        private readonly IReadOnlyDictionary<string, string> keyMap;
        private readonly ILogger logger;

        public WorkspaceXmlConfigurationSource(IWorkspaceSettingsAccessor workspaceAccessor, IReadOnlyDictionary<string, string> keyMap, ILogger logger)
        {
            this.workspaceAccessor = workspaceAccessor;
            this.keyMap = keyMap;
            this.logger = logger;
        }

        public IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            return new WorkspaceXmlConfigurationProvider(workspaceAccessor, keyMap, logger);
        }
    }

    internal sealed class WorkspaceXmlConfigurationProvider : ConfigurationProvider
    {
        private readonly IWorkspaceSettingsAccessor workspaceAccessor;
        private readonly IReadOnlyDictionary<string, string> keyMap;
        private readonly ILogger logger;

        public WorkspaceXmlConfigurationProvider(IWorkspaceSettingsAccessor workspaceAccessor, IReadOnlyDictionary<string, string> keyMap, ILogger logger)
        {
            this.workspaceAccessor = workspaceAccessor;
            this.keyMap = keyMap;
            this.logger = logger;
        }

        public override void Load()
        {
            var data = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
            foreach (var keyMapEntry in keyMap)
            {
                try
                {
                    // A missing value adds no key, so lower sources keep theirs.
                    var value = workspaceAccessor.Read(keyMapEntry.Key);
                    if (value != null)
                    {
                        data[keyMapEntry.Value] = value;
                    }
                }
                catch (Exception e)
                {
                    logger.Warning(e, "Failed to read workspace value {WorkspaceKey}", keyMapEntry.Key);
                }
            }

            Data = data;
        }
    }
}
