using System.Collections.Concurrent;
using Zaldaren.Configuration.Subscriptions;
using System;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Determines the status of API uri settings.
/// </summary>
internal sealed class ApiUriSettingsService : IApiUriSettingsService
{
    /// <summary>
    /// Stores a <see cref="IFileSystemApiUriOverrideParser"/> pointing to the API URI overrides config file.
    /// </summary>
    private readonly IFileSystemApiUriOverrideParser fileSystemApiUriOverrideParser;

    /// <summary>
    /// Stores a <see cref="IFileSystemDetailedApiLoggingParser"/> pointing to the API detailed logging config file.
    /// </summary>
    private readonly IFileSystemDetailedApiLoggingParser fileSystemDetailedApiLoggingParser;

    /// <summary>
    /// Stores a <see cref="ISubscriptionChannelInformation"/> that serves subscription channel information.
    /// </summary>
    private readonly ISubscriptionChannelInformation channelInformation;

    /// <summary>
    /// Keys ignore case, matching the case-insensitive lookups. A cached entry fixes the logger
    /// state for the life of this instance, so each name is read from disk and transitioned at most
    /// once.
    /// </summary>
    private readonly ConcurrentDictionary<string, DetailedApiLoggingState?> apiLoggerStateCache =
        new(StringComparer.InvariantCultureIgnoreCase);

    /// <summary>
    /// Initializes a new instance of the <see cref="ApiUriSettingsService"/> class.
    /// </summary>
    /// <param name="fileSystemApiUriOverrideParser">
    /// Stores a <see cref="IFileSystemApiUriOverrideParser"/> pointing to the API URI overrides config file.
    /// </param>
    /// <param name="fileSystemDetailedApiLoggingParser">
    /// Stores a <see cref="IFileSystemDetailedApiLoggingParser"/> pointing to the API detailed logging config file.
    /// </param>
    /// <param name="channelInformation">
    /// Stores a <see cref="ISubscriptionChannelInformation"/> that serves subscription channel information.
    /// </param>
    public ApiUriSettingsService(
        IFileSystemApiUriOverrideParser fileSystemApiUriOverrideParser,
        IFileSystemDetailedApiLoggingParser fileSystemDetailedApiLoggingParser,
        ISubscriptionChannelInformation channelInformation)
    {
        this.fileSystemApiUriOverrideParser = fileSystemApiUriOverrideParser;
        this.fileSystemDetailedApiLoggingParser = fileSystemDetailedApiLoggingParser;
        this.channelInformation = channelInformation;
    }

    /// <inheritdoc />
    public bool GetLoggerEnabled(string apiUriName)
    {
        // This reads the file directly, bypassing the cache and the production transition. It
        // therefore reports the stored state, not the state this session uses.
        DetailedApiLoggingState? state = this.fileSystemDetailedApiLoggingParser.GetEnabledState(apiUriName);
        return state switch
        {
            DetailedApiLoggingState.On => true,
            DetailedApiLoggingState.TemporarilyOn => true,
            DetailedApiLoggingState.Off => false,
            _ => false,
        };
    }

    /// <inheritdoc />
    public bool TryGetServiceOverride(string serviceName, out Uri? serviceUriOverride)
    {
        // Overrides apply only while internal diagnostic tools are available. Otherwise stored
        // overrides are ignored.
        if (FeatureExtensions.IsAvailable(Features.DiagnosticInternalTools) == false)
        {
            serviceUriOverride = null;
            return false;
        }

        return this.fileSystemApiUriOverrideParser.TryGetServiceValue(serviceName, out serviceUriOverride);
    }

    /// <inheritdoc />
    public void SetServiceOverride(string serviceName, Uri? serviceUriOverride)
    {
        // Writing is not gated by availability, so values can be stored even when they will not be
        // read.
        this.fileSystemApiUriOverrideParser.SetServiceValue(serviceName, serviceUriOverride);
    }

    /// <inheritdoc />
    public void SetLoggerEnabled(string apiUriName, bool enabled)
    {
        var state = enabled ? DetailedApiLoggingState.On : DetailedApiLoggingState.Off;
        this.fileSystemDetailedApiLoggingParser.SetEnabledState(apiUriName, state);
    }

    /// <inheritdoc />
    public bool IsLoggerEnabled(string apiUriName)
    {
        // A cached null does not count, so an entry with no value is read from the file again.
        if (this.apiLoggerStateCache.TryGetValue(apiUriName, out DetailedApiLoggingState? state) && state.HasValue)
        {
            return state is DetailedApiLoggingState.On or DetailedApiLoggingState.TemporarilyOn;
        }

        lock (this.apiLoggerStateCache)
        {
            if (this.apiLoggerStateCache.TryGetValue(apiUriName, out state) && state.HasValue)
            {
                return state is DetailedApiLoggingState.On or DetailedApiLoggingState.TemporarilyOn;
            }

            state = this.fileSystemDetailedApiLoggingParser.GetEnabledState(apiUriName);
            if (state is null)
            {
                // A missing setting is not cached and is treated as off.
                return false;
            }

            DetailedApiLoggingState? newState = state;
            // On production channels, On lasts a single session. The first read in a session stores
            // TemporarilyOn, and the next session's read stores Off. Calling SetLoggerEnabled(true)
            // re-arms it.
            if (ChannelIds.IsProductionChannel(this.channelInformation.ChannelId))
            {
                newState = state switch
                {
                    DetailedApiLoggingState.On => DetailedApiLoggingState.TemporarilyOn,
                    DetailedApiLoggingState.TemporarilyOn => DetailedApiLoggingState.Off,
                    DetailedApiLoggingState.Off => DetailedApiLoggingState.Off,
                    _ => DetailedApiLoggingState.Off,
                };
                // The state is persisted before it is cached, so a later process sees the advanced
                // state even if this one exits early.
                this.fileSystemDetailedApiLoggingParser.SetEnabledState(apiUriName, newState.Value);
            }

            this.apiLoggerStateCache[apiUriName] = newState;
            return newState is DetailedApiLoggingState.On or DetailedApiLoggingState.TemporarilyOn;
        }
    }
}
