using System;
using System.Collections.Generic;
using Autofac;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Zaldaren.UserSettings.Internal;

/// <summary>
/// Collects the settings types and their sections; each becomes an IOptionsMonitor bound to its
/// section of the settings configuration.
/// </summary>
internal sealed class SettingsTypeRegistry : ISettingsTypeRegistry
{
    private readonly Dictionary<Type, string> sectionPaths = new();
    private readonly List<Action<ContainerBuilder>> registrations = new();

    public void RegisterSettingsType<TSettings>(string sectionPath) where TSettings : class, new()
    {
        sectionPaths[typeof(TSettings)] = sectionPath;
        registrations.Add(builder => builder.Register(context => CreateMonitor<TSettings>(context.Resolve<IConfigurationRoot>().GetSection(sectionPath)))
            .As<IOptionsMonitor<TSettings>>()
            .SingleInstance());
    }

    /// <summary>The section a settings type was registered under.</summary>
    public string GetSectionPath(Type settingsType)
    {
        if (!sectionPaths.TryGetValue(settingsType, out var sectionPath))
        {
            throw new InvalidOperationException($"{settingsType.Name} is not a registered settings type");
        }

        return sectionPath;
    }

    public void Register(ContainerBuilder builder)
    {
        foreach (var registration in registrations)
        {
            registration(builder);
        }
    }

    private static IOptionsMonitor<TSettings> CreateMonitor<TSettings>(IConfigurationSection section) where TSettings : class, new()
    {
        var factory = new OptionsFactory<TSettings>(
            new IConfigureOptions<TSettings>[] { new ConfigureFromConfigurationOptions<TSettings>(section) },
            Array.Empty<IPostConfigureOptions<TSettings>>());
        return new OptionsMonitor<TSettings>(
            factory,
            new IOptionsChangeTokenSource<TSettings>[] { new ConfigurationChangeTokenSource<TSettings>(section) },
            new OptionsCache<TSettings>());
    }
}
