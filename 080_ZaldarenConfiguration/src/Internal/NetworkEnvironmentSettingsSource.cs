namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Whether the services' stage environment is used instead of production, kept in the common
/// settings and read again on Reload.
/// </summary>
internal sealed class NetworkEnvironmentSettingsSource : INetworkEnvironmentSettingsSource
{
    private const string UseStageSetting = "UseStage";

    private readonly ICommonSettings settings;
    private bool useStage;

    public NetworkEnvironmentSettingsSource(ICommonSettings settings)
    {
        this.settings = settings;
        Reload();
    }

    public bool UseStage
    {
        get => useStage;
        set
        {
            useStage = value;
            settings.Write(UseStageSetting, value.ToString());
        }
    }

    public void Reload()
    {
        useStage = bool.TryParse(settings.Read(UseStageSetting, bool.FalseString)?.ToString(), out var value) && value;
    }
}
