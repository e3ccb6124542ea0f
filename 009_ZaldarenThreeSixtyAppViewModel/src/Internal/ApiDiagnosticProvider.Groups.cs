namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using System;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.ThreeSixty.Model;
using DesignDiagnostics = Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using IApiDiagnosticGroup = Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel.IApiDiagnosticGroup;

/// <summary>
/// The groups of the diagnostics page: one for each group definition, each with its service's
/// connection check and the desktop service's calls of that service. Signed out, only the groups
/// that need no account are tested.
/// </summary>
internal sealed partial class ApiDiagnosticProvider
{
    private void Initialize()
    {
        ApiDiagnosticGroups = CreateGroups();
        foreach (var apiDiagnosticGroup in ApiDiagnosticGroups)
        {
            GroupInitialize(apiDiagnosticGroup);
        }

        UpdateTestProgress();
    }

    private IApiDiagnosticGroup CreateGroup(DesignDiagnostics.ApiGroupDefinition definition)
    {
        var name = definition.GroupFriendlyName;
        switch (definition.GroupId)
        {
            case DesignDiagnostics.ApiGroupDefinitionIds.UserAuthentication:
                return apiDiagnosticGroupFactory(name, connection.CheckZaldarenIdStatusAsync,
                    [CreateApiDiagnostic("Authentication", diagnostics.GetAuthAsync)]);
            case DesignDiagnostics.ApiGroupDefinitionIds.DesktopAppsAndUpdates:
                return apiDiagnosticGroupFactory(name, connection.CheckProductsStatusAsync,
                    [CreateApiDiagnostic("Products", diagnostics.GetProductsAsync),
                     CreateApiDiagnostic("Stable products", diagnostics.GetProductsStableAsync),
                     CreateApiDiagnostic("Synchronization", SynchronizeDiagnosticsAsync)]);
            case DesignDiagnostics.ApiGroupDefinitionIds.RemoteFeatures:
                return apiDiagnosticGroupFactory(name, () => Task.FromResult(ConnectionStatus.Connected),
                    [CreateApiDiagnostic("Remote features", diagnostics.GetRemoteFeaturesAsync)]);
        }

        if (!isSignedIn)
        {
            return null;
        }

        return definition.GroupId switch
        {
            DesignDiagnostics.ApiGroupDefinitionIds.ContentLibraryCharacters => apiDiagnosticGroupFactory(name, connection.CheckContentLibraryCharactersStatusAsync,
                [CreateApiDiagnostic("Characters", diagnostics.GetContentLibraryCharactersAsync)]),
            DesignDiagnostics.ApiGroupDefinitionIds.ContentLibraryMedia => apiDiagnosticGroupFactory(name, connection.CheckStockMediaStatusAsync,
                [CreateApiDiagnostic("Stock media", diagnostics.GetStockMediaAsync)]),
            DesignDiagnostics.ApiGroupDefinitionIds.ContentLibraryTemplates => apiDiagnosticGroupFactory(name, connection.CheckContentLibraryTemplatesStatusAsync,
                [CreateApiDiagnostic("Templates", diagnostics.GetContentLibraryTemplatesAsync)]),
            DesignDiagnostics.ApiGroupDefinitionIds.TeamSlides => apiDiagnosticGroupFactory(name, connection.CheckTeamSlidesStatusAsync,
                [CreateApiDiagnostic("Team templates", diagnostics.GetTeamTemplatesAsync),
                 CreateApiDiagnostic("Team folders", diagnostics.GetTeamFoldersAsync),
                 CreateApiDiagnostic("Team media folders", diagnostics.GetTeamMediaFoldersAsync)]),
            DesignDiagnostics.ApiGroupDefinitionIds.PublishToZaldarenThreeSixty => apiDiagnosticGroupFactory(name, connection.CheckReviewStatusAsync,
                [CreateApiDiagnostic("Review items", diagnostics.GetReviewItemsAsync)]),
            DesignDiagnostics.ApiGroupDefinitionIds.PublishToReachThreeSixty => apiDiagnosticGroupFactory(name, connection.CheckReachStatusAsync,
                [CreateApiDiagnostic("Reach courses", diagnostics.GetReachCoursesAsync)]),
            DesignDiagnostics.ApiGroupDefinitionIds.Notifications => apiDiagnosticGroupFactory(name, connection.CheckZaldarenIdStatusAsync,
                [CreateApiDiagnostic("Notifications", diagnostics.GetNotificationsAsync)]),
            _ => null
        };
    }
}
