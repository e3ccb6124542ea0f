/*
 * Fetches subscription team users. The constructor builds one versioned endpoint for the
 * SubscriptionTeam URI, and GetUsersAsync sends a GET with the given parameters and returns the
 * response's Value string unparsed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class Team : ITeam
{
    private readonly IVersionedApiEndpoint _subscriptionTeamClient;

    public Team(IApiUris apiUris, Func<VersionedUri, IVersionedApiEndpoint> versionedEndpointFactory)
    {
        _subscriptionTeamClient = versionedEndpointFactory(apiUris.SubscriptionTeam);
    }

    public async Task<string> GetUsersAsync(IDictionary<string, string> parameters)
    {
        var response = await _subscriptionTeamClient.GetAsync(null, parameters: parameters).ConfigureAwait(false);
        return response.Value;
    }
}
