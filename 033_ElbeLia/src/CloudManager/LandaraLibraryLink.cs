/*
 * Opens an in-product help article and picks one of two article ids by whether the network
 * environment uses stage. The setting is read on each Open call, not at construction.
 */
using Zaldaren.Configuration;
using Zaldaren;

namespace ElbeLia.CloudManager;

internal sealed class LandaraLibraryLink
{
    private readonly IInProductContent inProductContent;
    private readonly INetworkEnvironmentSettingsSource networkEnvironmentSettings;

    public LandaraLibraryLink(
        IInProductContent inProductContent,
        INetworkEnvironmentSettingsSource networkEnvironmentSettings)
    {
        this.inProductContent = inProductContent;
        this.networkEnvironmentSettings = networkEnvironmentSettings;
    }

    public void Open() => inProductContent.OpenHelpLink(GetContentId(networkEnvironmentSettings.UseStage));

    internal static InProductContentId GetContentId(bool useStage) =>
        useStage ? InProductContentId.Article25866 : InProductContentId.Article25740;
}
