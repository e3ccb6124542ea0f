/*
 * Builds the JSON-RPC configuration for the current install: the default configuration when the
 * desktop service is bundled with the app, otherwise one carrying the stream name for the channel.
 * Selection uses the same bundled check and lowercased channel switch as
 * DesktopServiceWaitHandleFactory.
 */
namespace Zaldaren.ThreeSixty.Common.Service
{
	using System;
	using Zaldaren.Configuration.Subscriptions;
	using Zaldaren.ThreeSixty.Remoting.Model;
	using Zaldaren.ThreeSixty.Remoting.Model.Json;
	using JetBrains.Annotations;

	[PublicAPI]
	public sealed class StorylineJsonRpcConfigurationFactory : IJsonRpcConfigurationFactory
	{
		private readonly IDesktopServiceConfiguration desktopServiceConfiguration;
		private readonly ISubscriptionChannelInformation subscriptionChannelInformation;

		public StorylineJsonRpcConfigurationFactory([NotNull] IDesktopServiceConfiguration desktopServiceConfiguration, [NotNull] ISubscriptionChannelInformation subscriptionChannelInformation)
		{
			this.desktopServiceConfiguration = desktopServiceConfiguration;
			this.subscriptionChannelInformation = subscriptionChannelInformation;
		}

		public IJsonRpcConfiguration Create()
		{
			if (desktopServiceConfiguration.IsBundledWithThreeSixtyApp)
			{
				// The bundled case uses the parameterless configuration and never consults the
				// channel.
				return new JsonRpcConfiguration();
			}

			// Channel ids are lowercased first, so "Stable" and "stable" pick the same stream.
			switch (subscriptionChannelInformation.RawChannelId.ToLowerInvariant())
			{
				#region Storyline Subscriptions

				case "local":
				{
					return new JsonRpcConfiguration(JsonRpcConfiguration.StorylineLocalStreamName);
				}

				case "canary":
				{
					return new JsonRpcConfiguration(JsonRpcConfiguration.StorylineCanaryStreamName);
				}

				case "dev":
				{
					return new JsonRpcConfiguration(JsonRpcConfiguration.StorylineDevStreamName);
				}

				case "beta":
				{
					return new JsonRpcConfiguration(JsonRpcConfiguration.StorylineBetaStreamName);
				}

				case "stable":
				{
					return new JsonRpcConfiguration(JsonRpcConfiguration.StorylineStableStreamName);
				}

					#endregion
			}

			// Unrecognized channel ids throw NotSupportedException instead of falling back to a
			// default stream.
			throw new NotSupportedException();
		}
	}
}
