/*
 * Supplies the two names the base WaitHandleFactory is built with, one for the first instance and
 * one for activation. Both follow the same rules: a fixed name when the desktop service is bundled
 * with the app, otherwise a per-channel name chosen by the lowercased raw channel id with the
 * JSON-RPC name suffix appended. The names are computed inside the base constructor call, so an
 * unsupported channel makes construction throw.
 */
namespace Zaldaren.ThreeSixty.Common.Service
{
	using System;
	using Zaldaren.Configuration.Subscriptions;
	using Zaldaren.ThreeSixty.Remoting.Model;
	using Zaldaren.ThreeSixty.Remoting.Model.Json;
	using JetBrains.Annotations;

	[PublicAPI]
	public sealed class DesktopServiceWaitHandleFactory : WaitHandleFactory, IDesktopServiceWaitHandleFactory
	{
		public DesktopServiceWaitHandleFactory([NotNull] IDesktopServiceConfiguration desktopServiceConfiguration, [NotNull] ISubscriptionChannelInformation subscriptionChannelInformation)
			: base(GetFirstInstanceName(desktopServiceConfiguration, subscriptionChannelInformation), GetActivationName(desktopServiceConfiguration, subscriptionChannelInformation))
		{
		}

		private static string GetFirstInstanceName(IDesktopServiceConfiguration desktopServiceConfiguration, ISubscriptionChannelInformation subscriptionChannelInformation)
		{
			// The bundled case returns before the channel is read and gets no suffix.
			if (desktopServiceConfiguration.IsBundledWithThreeSixtyApp)
			{
				return "4997CFB4E19A4C54A62C99329E7EA7A2";
			}

			// Matching is case-insensitive through ToLowerInvariant; for example a channel id of
			// "Beta" selects the beta entry.
			switch (subscriptionChannelInformation.RawChannelId.ToLowerInvariant())
			{
				#region Storyline Subscriptions

				case "local":
				{
					return "AD85312FF999448BA202C3E754E2B61E" + JsonRpcConfiguration.NameSuffix;
				}

				case "canary":
				{
					return "688037476E294D808BE4DF228173D9F0" + JsonRpcConfiguration.NameSuffix;
				}

				case "dev":
				{
					return "05EF27B7CF0245BDBE76FCE8AC97101A" + JsonRpcConfiguration.NameSuffix;
				}

				case "beta":
				{
					return "CB078BE20CD54C85B4C9B9FA7551C79C" + JsonRpcConfiguration.NameSuffix;
				}

				case "stable":
				{
					return "779F9BEEEDDA48A4A67E19DA529EC343" + JsonRpcConfiguration.NameSuffix;
				}

					#endregion
			}

			// Any channel id other than local, canary, dev, beta or stable throws
			// NotSupportedException.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Follows the same branch order and failure rule as GetFirstInstanceName but returns a
		/// separate set of names.
		/// </summary>
		private static string GetActivationName(IDesktopServiceConfiguration desktopServiceConfiguration, ISubscriptionChannelInformation subscriptionChannelInformation)
		{
			if (desktopServiceConfiguration.IsBundledWithThreeSixtyApp)
			{
				return "A96C100C309344EEAEB5755BB7E1FA2C";
			}

			switch (subscriptionChannelInformation.RawChannelId.ToLowerInvariant())
			{
				#region Storyline Subscriptions

				case "local":
				{
					return "6050BEA63D5940AC887F365FDCF77BE1" + JsonRpcConfiguration.NameSuffix;
				}

				case "canary":
				{
					return "66577578105E4D9ABA0FC09701E803EF" + JsonRpcConfiguration.NameSuffix;
				}

				case "dev":
				{
					return "59D1E3ABADBE4E758091B0AD10E52096" + JsonRpcConfiguration.NameSuffix;
				}

				case "beta":
				{
					return "03D58205595D4D239C19F0231C360866" + JsonRpcConfiguration.NameSuffix;
				}

				case "stable":
				{
					return "E2C7957F2729423F853524BC6505AD7C" + JsonRpcConfiguration.NameSuffix;
				}

					#endregion
			}

			throw new NotSupportedException();
		}
	}
}
