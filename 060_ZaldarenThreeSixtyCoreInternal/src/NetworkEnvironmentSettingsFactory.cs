/*
 * Builds network environment settings from the caller's stage flag, taking the metrics address
 * from the injected API URIs through an explicit cast to Uri.
 */
using System;
using Zaldaren.ThreeSixty.Api;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core.Internal;

using Zaldaren.Configuration;

internal sealed class NetworkEnvironmentSettingsFactory : INetworkEnvironmentSettingsFactory
{
	private readonly IApiUris apiUris;

    public NetworkEnvironmentSettingsFactory(IApiUris apiUris) => this.apiUris = apiUris;

    public INetworkEnvironment CreateSettings(Boolean useStage) => new NetworkEnvironment { UseStage = useStage, Metrics = (Uri) this.apiUris.Metrics };
}
