/*
 * Declares contracts for API URI overrides and logging toggles, culture, error context, user and
 * installation identity, product version data, proxy settings, settings storage, network
 * environment, OIDC sign-in configuration, and feature flags that carry a LaunchDarkly flag name
 * and a SnapshotScope. Only interfaces and enums appear here, so this code fixes no shared state
 * or call order. ISettings extends IReadOnlySettings with writes and deletes. Reads and existence
 * checks can take a PreferredRegistry that chooses between CurrentUser and LocalMachine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Security;
namespace Zaldaren.Configuration
{
	public interface IApiUriSettingsService
	{
		bool GetLoggerEnabled(string apiUriName);

		/// <summary>
		/// Follows the Try pattern: the bool says whether an override exists for serviceName, and
		/// the out parameter carries it.
		/// </summary>
		bool TryGetServiceOverride(string serviceName, out Uri serviceUriOverride);

		void SetServiceOverride(string serviceName, Uri serviceUriOverride);

		void SetLoggerEnabled(string apiUriName, bool enabled);

		bool IsLoggerEnabled(string apiUriName);
	}
	public interface ICultureSetting
	{
		CultureInfo Culture { get; set; }
		bool IsEnglish { get; }
	}
	public interface IErrorContextSource
	{
		Dictionary<string, string> GetErrorContext();
	}
	public interface IIdentification
	{
		string AnonymousId { get; }

		string EmailAddress { get; }

		string HardwareId { get; }

		string InstallationId { get; }

		bool IsInternal { get; }

		string SessionId { get; }

		string SubscriptionRegion { get; }

		string UserId { get; }

		string SubscriptionId { get; }

		void ClearEmailAddress();

		void Update(string emailAddress, string userId, string hardwareId, string subscriptionId, string region);
	}
	public interface IMetricsUri { Uri Metrics { get; } }
	public interface IProductInformationBase
	{
		Version AssemblyVersion { get; }

		int BuildConfigurationMajorVersion { get; }

		string ChannelVersionedPathSegment { get; }

		string InformationalVersion { get; }

		string ProductEnumAsString { get; }

		string ProductName { get; }

		string VersionedPathSegment { get; }
	}
	public interface IProxyProvider
	{
		bool IsEnabled { get; }

		IWebProxy GetProxy();
	}
	public interface IProxySettings
	{
		void Enable(string username, SecureString password);

		void Disable();

		string GetCurrentUsername();
	}
	/// <summary>
	/// Code that only reads can take the narrower IReadOnlySettings; this interface adds Write and
	/// Delete.
	/// </summary>
	public interface ISettings : IReadOnlySettings
	{
		void Write(string settingName, object value);

		void Delete(string settingName);
	}
	public interface IReadOnlySettings
	{
		bool Exists(string settingName);

		bool Exists(string settingName, PreferredRegistry preferred);

		/// <summary>
		/// Without a PreferredRegistry, the store to read from is left to the implementation;
		/// defaultValue falls back to null.
		/// </summary>
		object Read(string settingName, object defaultValue = null);

		object Read(string settingName, object defaultValue, PreferredRegistry preferred);

		IEnumerable<string> ReadAllValues(string folderName, PreferredRegistry preferredRegistry);
	}
	public interface INetworkEnvironment
	{
		bool UseStage { get; }
	}
	/// <summary>
	/// Unlike INetworkEnvironment, this source lets UseStage be set, and Reload re-reads it.
	/// </summary>
	public interface INetworkEnvironmentSettingsSource
	{
		bool UseStage { get; set; }

		/// <summary>
		/// Reload network environment from first source.
		/// </summary>
		void Reload();
	}
	public interface IOidcConfig
	{
		void UpdateConfig();

		event EventHandler Updated;

		string CustomSchemeResponseFormat { get; }

		string CustomSchemeRedirectUri { get; }

		int CustomUrlResponseMode { get; }

		int RelevantCallbackArg { get; }

		int BasePort { get; }

		int HttpListenerResponseMode { get; }

		string LoopbackRedirectUriFormat { get; }

		string SuccessUri { get; }

		HashSet<string> AdditionalEndpointAddresses { get; }

		string Authority { get; }

		string ClientId { get; }

		string DefaultTokenEndpoint { get; }

		string IntrospectEndpoint { get; }

		int ResponseMode { get; set; }

		string RevokeEndpoint { get; }

		string Scope { get; }

		int TimeoutMs { get; }
	}
	public enum PreferredRegistry { CurrentUser, LocalMachine }
	public interface IThreeSixtyEnvironmentSettings
	{
		string EndpointName { get; set; }
	}

	/// <summary>
	/// None is declared first, so a default-initialized SnapshotScope is None.
	/// </summary>
	public enum SnapshotScope
	{
		None,
		Project,
		Global,
		Startup
	}

	/// <summary>
	/// A dynamic flag is a flag and a prerequisite typed with Dynamic, and also the untyped
	/// IFeatureFlag, so it can be passed wherever either form is expected.
	/// </summary>
	public interface IDynamicFeatureFlag : IFeatureFlag<Dynamic>, IFeaturePrerequisite<Dynamic>, IFeatureFlag
	{
		string LaunchDarklyFlagName { get; }
		SnapshotScope SnapshotScope { get; }
	}


	/// <summary>
	/// Variant flags carry a typed DefaultValue instead of a bool and do not extend IFeatureFlag.
	/// </summary>
	public interface IVariantFeatureFlag<TValue>
	{
		string FlagName { get; }
		string FlagDescription { get; }
		string LaunchDarklyFlagName { get; }
		SnapshotScope SnapshotScope { get; }
		TValue DefaultValue { get; }
	}
}
