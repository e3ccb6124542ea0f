using Zaldaren.Configuration.Internal;
using Zaldaren.UserSettings.Internal;
using Zaldaren.UserSettings.Persistence;
using Autofac;
using Microsoft.Extensions.Configuration;
using Serilog;

namespace Zaldaren.UserSettings;

/// <summary>
/// Registers the user settings: the configuration stack (legacy workspace and registry values,
/// the JSON settings file, unsaved changes, machine policy, environment, command line), one
/// IOptionsMonitor per registered settings type, and their persistence. With
/// alwaysPersistSettingsUpdates an ISettingsUpdater writes every update straight to the file;
/// otherwise none is registered and the settings users write through their legacy stores.
/// </summary>
internal sealed class SettingsStartUpModule(bool alwaysPersistSettingsUpdates) : Autofac.Module
{
    private readonly SettingsTypeRegistry typeRegistry = new();

    public ISettingsTypeRegistry TypeRegistry => typeRegistry;

    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<PendingUserChanges>()
            .As<IPendingUserChanges<string, string>>()
            .SingleInstance();

        builder.Register(context => new ConfigurationStackBuilder(
                    context.Resolve<IRegistryUtils>(),
                    context.Resolve<IWorkspaceSettingsAccessor>(),
                    context.Resolve<ILogger>(),
                    context.Resolve<IPendingUserChanges<string, string>>())
                .Build())
            .As<IConfigurationRoot>()
            .As<IConfiguration>()
            .SingleInstance();

        builder.RegisterInstance(typeRegistry).AsSelf();
        typeRegistry.Register(builder);

        builder.Register(context => new JsonSettingsFilePersister(ConfigurationStackBuilder.GetSettingsFilePath(), context.Resolve<ILogger>()))
            .As<ISettingsPersister>()
            .SingleInstance();

        builder.RegisterType<SettingsPersistence>()
            .As<ISettingsPersistence>()
            .SingleInstance();

        if (alwaysPersistSettingsUpdates)
        {
            builder.RegisterType<AlwaysPersistingSettingsUpdater>()
                .As<ISettingsUpdater>()
                .SingleInstance();
        }
    }
}
