/*
 * Wraps the process-wide LaunchDarkly client so the app can read boolean and typed variant flags,
 * send tracking events, and change the evaluation context as the user signs in, signs out or
 * shares Labs opt-ins. The constructor starts client startup on the joinable task factory.
 * Identity and environment changes first join that startup task and then serialize through a
 * one-slot semaphore. A client generation counter goes up whenever the user key changes or the
 * client is rebuilt, so callers and the variant cache can tell stale results from current ones.
 * Variant values are cached per flag name and flushed after startup and on flag, data source or
 * user changes, after which FlagsChanged is raised.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Doubles;
using LaunchDarkly.Logging;
using LaunchDarkly.Sdk;
using LaunchDarkly.Sdk.Client;
using LaunchDarkly.Sdk.Client.Integrations;
using LaunchDarkly.Sdk.Client.Interfaces;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Serilog;
using Serilog.Extensions.Logging;
using ILogger = Serilog.ILogger;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// This registry provides a way to access feature flags that may come from LaunchDarkly.
///
/// Also this type needs to handle it if we just didn't get data from LaunchDarkly, in that case
/// default values should be used.
/// </summary>
internal sealed class LaunchDarklyFeatureFlagRegistry : ILaunchDarklyFeatureFlagRegistry, IDisposable
{
    /// <summary>
    /// Holds a cached variant value with the scope, project epoch and client generation it was read
    /// under. An entry is reused only while the generation still matches and, for project-scoped
    /// flags, while the epoch also matches.
    /// </summary>
    private readonly record struct VariantCacheEntry(object Value, SnapshotScope SnapshotScope, long ProjectEpoch, long ClientGeneration);

    /// <summary>
    /// Picks the stage or production mobile key in InitializeAsync. UpdateNetworkSettingsAsync
    /// compares it with incoming settings to decide whether to rebuild the client.
    /// </summary>
    private bool useStage;
    /// <summary>
    /// Only read and changed through Interlocked, so ClientGeneration stays consistent across
    /// threads.
    /// </summary>
    private long clientGeneration;
    /// <summary>
    /// Allows one identify or client rebuild at a time; each async caller waits its turn.
    /// </summary>
    private readonly AsyncSemaphore semaphore = new AsyncSemaphore(1);
    private readonly ConcurrentDictionary<string, VariantCacheEntry> variantFlagCache = new ConcurrentDictionary<string, VariantCacheEntry>();
    /// <summary>
    /// Variant lookups share the read lock; FlushVariantCache takes the write lock, so no lookup
    /// runs while entries are being evicted.
    /// </summary>
    private readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

    /// <summary>
    /// Current client startup. It is replaced when the environment changes, and every identity
    /// change awaits it first.
    /// </summary>
    private JoinableTask? initializationTask;
    /// <summary>
    /// Last context given to the client. It is null until InitializeAsync creates an anonymous one,
    /// and it is kept across rebuilds so a new client starts as the same user.
    /// </summary>
    private Context? context;
    /// <summary>
    /// Accumulated identity that contexts are built from; session and shared Labs changes are
    /// layered onto it.
    /// </summary>
    private LaunchDarklyIdentity identity = LaunchDarklyIdentity.SignedOut;
    private readonly ILogger logger;
    private readonly IProxyProvider proxyProvider;
    private readonly IProductInformationBase productInfo;
    private readonly IProjectScopeCoordinator projectScopeCoordinator;
    private readonly JoinableTaskFactory jtf;
    private readonly ILogAdapter logAdapter;

    /// <inheritdoc />
    public event EventHandler? FlagsChanged;

    /// <inheritdoc />
    public long ClientGeneration => Interlocked.Read(ref clientGeneration);

    public LaunchDarklyFeatureFlagRegistry(ILogger logger, IProxyProvider proxyProvider, INetworkEnvironmentSettingsSource networkSettings, IProductInformationBase productInfo, IProjectScopeCoordinator projectScopeCoordinator, JoinableTaskFactory jtf)
    {
        this.logger = logger;
        this.proxyProvider = proxyProvider;
        this.productInfo = productInfo;
        this.projectScopeCoordinator = projectScopeCoordinator;
        this.jtf = jtf;
        useStage = networkSettings.UseStage;
        // Sends LaunchDarkly SDK logs to the same Serilog logger through a
        // Microsoft.Extensions.Logging factory; false leaves disposal of the Serilog logger to its
        // owner.
        logAdapter = LdMicrosoftLogging.Adapter(
            ((ILoggerFactory)new LoggerFactory())
               .AddSerilog(logger, false)
        );

        // Startup begins at once but is not awaited here, which is why the evaluation methods
        // check Initialized instead of waiting.
        initializationTask = jtf.RunAsync(InitializeAsync);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Limits the wait for a pending startup to five seconds so Dispose cannot block
        // indefinitely.
        var cts = new CancellationTokenSource(TimeSpan.FromSeconds(5));
        try
        {
            // Joins startup so handlers are detached from the client it actually created. If the
            // token fires, Join throws and the exception leaves Dispose after the finally block
            // disposes the token source.
            initializationTask?.Join(cts.Token);
            if (LdClient.Instance is {} client0)
                client0.FlagTracker.FlagValueChanged -= OnFlagTrackerOnFlagValueChanged;
            if (LdClient.Instance is {} client1)
                client1.DataSourceStatusProvider.StatusChanged -= OnDataSourceStatusProviderOnStatusChanged;
            LdClient.Instance?.Dispose();
            semaphore.Dispose();
            cacheLock.Dispose();
        }
        finally
        {
            cts?.Dispose();
        }
    }

    /// <inheritdoc />
    public LaunchDarklyFeatureFlagEvaluation Evaluate(IFeatureFlag<IMutability> flag)
    {
        // Captured before the lookup and compared afterwards to detect a context switch or rebuild
        // during the call.
        long generation = ClientGeneration;
        var ldClient = LdClient.Instance;
        // Returns an evaluation with neither value nor generation for non-dynamic flags, flags
        // without an LD name, or a missing or uninitialized client, so the caller falls back to
        // its own default.
        if (flag is not IDynamicFeatureFlag dyn || string.IsNullOrEmpty(dyn.LaunchDarklyFlagName) || ldClient == null || !ldClient.Initialized)
            return new LaunchDarklyFeatureFlagEvaluation(null, null);

        logger.Debug("Trying to look up flag {flag} in LaunchDarkly", dyn.LaunchDarklyFlagName);
        // The false default only fills the parameter; IsDefaultValue below is what separates a
        // served false from a missing result.
        var result = ldClient.BoolVariationDetail(dyn.LaunchDarklyFlagName, false);
        bool? value;
        // Reports a null value when the SDK fell back to the supplied default instead of serving a
        // variation, rather than passing that default off as real data.
        if (result.IsDefaultValue)
        {
            logger.Warning("Attempted to find {flag} in LaunchDarkly but got the default value", dyn.LaunchDarklyFlagName);
            value = null;
        }
        else
        {
            logger.Debug("Got value {@det} for flag {flag}", result.Value, dyn.LaunchDarklyFlagName);
            value = result.Value;
        }

        // Attaches the generation only if nothing changed during the lookup: same counter, same
        // client singleton, still initialized. For example, if an identify moves the counter from
        // 3 to 4 mid-call, the value comes back with a null generation.
        long? outGeneration = generation != ClientGeneration || ldClient != LdClient.Instance || !ldClient.Initialized
            ? null
            : generation;

        return new LaunchDarklyFeatureFlagEvaluation(value, outGeneration);
    }

    /// <summary>
    /// Each Track overload does nothing while no client exists. Overloads taking data send
    /// LdValue.Null in place of a null argument.
    /// </summary>
    public void Track(string eventName)
    {
        LdClient.Instance?.Track(eventName);
    }

    public void Track(string eventName, LdValue? data)
    {
        LdClient.Instance?.Track(eventName, data ?? LdValue.Null);
    }

    public void Track(string eventName, double metricValue)
    {
        LdClient.Instance?.Track(eventName, LdValue.Null, metricValue);
    }

    public void Track(string eventName, LdValue? data, double metricValue)
    {
        LdClient.Instance?.Track(eventName, data ?? LdValue.Null, metricValue);
    }

    /// <inheritdoc />
    public TValue GetVariantValue<TValue>(IVariantFeatureFlag<TValue> flag)
    {
        // Uses the flag's default when LaunchDarkly is unusable. Otherwise it returns a matching
        // cache entry or queries the client by TValue's kind, caching whatever it returns,
        // including defaults from failed parses.
        var client = LdClient.Instance;
        
        // Check if LaunchDarkly is available and initialized
        if (string.IsNullOrEmpty(flag.LaunchDarklyFlagName) || client == null || !client.Initialized)
        {
            logger.Debug("Returning default value for variant flag {Flag} (LD not available)", flag.FlagName);
            return flag.DefaultValue;
        }

        // Many lookups can hold this lock at once; the ConcurrentDictionary handles their
        // concurrent writes. It blocks only while FlushVariantCache holds the write lock.
        cacheLock.EnterReadLock();
        try 
        {
            // Read inside the lock so a new entry records the epoch and generation the lookup
            // actually ran under.
            var projectEpoch = projectScopeCoordinator.ProjectEpoch;
            long generation = ClientGeneration;

            // Check cache first
            if (variantFlagCache.TryGetValue(flag.FlagName, out var cachedEntry)
                && cachedEntry.ClientGeneration == generation
                && (cachedEntry.SnapshotScope != SnapshotScope.Project || cachedEntry.ProjectEpoch == projectEpoch))
            {
                logger.Debug("Returning cached value for variant flag {Flag}", flag.FlagName);
                return (TValue)cachedEntry.Value;
            }

            // Look up value in LaunchDarkly based on type
            logger.Debug("Looking up variant flag {Flag} in LaunchDarkly as {LdFlag}", flag.FlagName, flag.LaunchDarklyFlagName);
            
// Branches on TValue. Each branch casts through object, which is valid because the branch has
// already proven the runtime type.
TValue result;
if (typeof(TValue) == typeof(string))
{
    // Handle string variants
    var stringValue = client.StringVariation(flag.LaunchDarklyFlagName, (string)(object)flag.DefaultValue!);
    logger.Debug("Got string value {Value} for variant flag {Flag}", stringValue, flag.FlagName);
    variantFlagCache[flag.FlagName] = new VariantCacheEntry(stringValue, flag.SnapshotScope, projectEpoch, generation);
    result = (TValue)(object)stringValue;
}
else if (typeof(TValue).IsEnum)
{
    // Handle enum variants
    var enumDefault = flag.DefaultValue;
    // Sends the enum default as its name. With a default of Mode.Fast the SDK receives "Fast", and
    // a served "fast" still parses to Mode.Fast because the parse ignores case.
    var defaultValueString = enumDefault?.ToString() ?? string.Empty;
    var enumStringValue = client.StringVariation(flag.LaunchDarklyFlagName, defaultValueString);
    try
    {
        var enumValue = (TValue)Enum.Parse(typeof(TValue), enumStringValue, ignoreCase: true);
        logger.Debug("Got enum value {Value} for variant flag {Flag}", enumValue, flag.FlagName);
        variantFlagCache[flag.FlagName] = new VariantCacheEntry((object)enumValue, flag.SnapshotScope, projectEpoch, generation);
        result = enumValue;
    }
    catch (ArgumentException)
    {
        // An unparsable name raises ArgumentException. Caching the default means the bad value is
        // not parsed again until the next flush.
        logger.Warning("Failed to parse enum value {Value} for variant flag {Flag}, using default", enumStringValue, flag.FlagName);
        variantFlagCache[flag.FlagName] = new VariantCacheEntry(flag.DefaultValue!, flag.SnapshotScope, projectEpoch, generation);
        result = flag.DefaultValue;
    }
}
else if (typeof(TValue) == typeof(int))
{
    // Handle int variants
    var intValue = client.IntVariation(flag.LaunchDarklyFlagName, (int)(object)flag.DefaultValue!);
    logger.Debug("Got int value {Value} for variant flag {Flag}", intValue, flag.FlagName);
    variantFlagCache[flag.FlagName] = new VariantCacheEntry((object)intValue, flag.SnapshotScope, projectEpoch, generation);
    result = (TValue)(object)intValue;
}
else if (typeof(TValue) == typeof(float))
{
    // Handle float variants
    var floatValue = client.FloatVariation(flag.LaunchDarklyFlagName, (float)(object)flag.DefaultValue!);
    logger.Debug("Got float value {Value} for variant flag {Flag}", floatValue, flag.FlagName);
    variantFlagCache[flag.FlagName] = new VariantCacheEntry((object)floatValue, flag.SnapshotScope, projectEpoch, generation);
    result = (TValue)(object)floatValue;
}
else if (typeof(TValue) == typeof(double))
{
    // Handle double variants
    var doubleValue = client.DoubleVariation(flag.LaunchDarklyFlagName, (double)(object)flag.DefaultValue!);
    logger.Debug("Got double value {Value} for variant flag {Flag}", doubleValue, flag.FlagName);
    variantFlagCache[flag.FlagName] = new VariantCacheEntry((object)doubleValue, flag.SnapshotScope, projectEpoch, generation);
    result = (TValue)(object)doubleValue;
}
else
{
    // Handle complex objects via JSON
    logger.Warning("Using JSON fallback for variant flag {Flag} of type {Type}", flag.FlagName, typeof(TValue).Name);
    // Sends the default's ToString text as a JSON string default. Only a served value readable as
    // a string is deserialized into TValue; a null result or a JsonException yields the default.
    var jsonValue = client.JsonVariation(flag.LaunchDarklyFlagName, LdValue.Of(flag.DefaultValue?.ToString()));
    try
    {
        result = jsonValue.AsString is { } jsonText
            ? Newtonsoft.Json.JsonConvert.DeserializeObject<TValue>(jsonText) ?? flag.DefaultValue
            : flag.DefaultValue;
    }
    catch (Newtonsoft.Json.JsonException)
    {
        logger.Warning("Failed to parse JSON value for variant flag {Flag}, using default", flag.FlagName);
        result = flag.DefaultValue;
    }
    // Caches the final result, whether deserialized or the default.
    variantFlagCache[flag.FlagName] = new VariantCacheEntry(result!, flag.SnapshotScope, projectEpoch, generation);
}

        return result;
        }
        finally
        {
            cacheLock.ExitReadLock();
        }
    }

    /// <summary>
    /// Updates the session data after the user has logged in.
    /// </summary>
    /// <param name="userId">The users ID.</param>
    /// <param name="subscriptionId">The users paid subscription ID.</param>
    /// <param name="region">The cloudstorage region</param>
    public async Task UpdateSessionDataAsync(string userId, string? subscriptionId, string? region)
    {
        // Waits for startup so the identify goes to the live client, then takes the semaphore so
        // identity changes apply one at a time.
        await initializationTask!.JoinAsync().ConfigureAwait(false);
        using (await semaphore.EnterAsync().ConfigureAwait(false))
        {
            identity = identity.WithSession(userId, subscriptionId, region);
            logger.Debug("Potentially reidentifying as logged in user. Old context: {context}", LdClient.Instance.Context);
            await IdentifyIfChangedAsync(LaunchDarklyContextFactory.Create(identity)).ConfigureAwait(false);
        }
    }

    public async Task ClearSessionDataAsync()
    {
        await initializationTask!.JoinAsync().ConfigureAwait(false);
        using (await semaphore.EnterAsync().ConfigureAwait(false))
        {
            logger.Debug("Reidentifying as anonymous");
            // Drops the session from the identity; other parts of it stay as they were.
            identity = identity.WithoutSession();
            await IdentifyIfChangedAsync(LaunchDarklyContextFactory.Create(identity)).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Bounds the shared Labs identify by the timeout and the cancellation token.
    /// </summary>
    public Task<bool> IdentifyWithSharedLabsAsync(SharedLabsState state, TimeSpan timeout, CancellationToken cancellationToken) => WaitForIdentifyAsync(() => SendSharedLabsAsync(state), timeout, cancellationToken);

    /// <summary>
    /// Races identify against a delay. If identify takes 3 s with a 2 s timeout, the result is
    /// false while identify keeps running. A cancelled token ends the delay, and the method then
    /// throws.
    /// </summary>
    internal static async Task<bool> WaitForIdentifyAsync(Func<Task<bool>> identify, TimeSpan timeout, CancellationToken cancellationToken)
    {
        var identifying = identify();

        var completedTask = await Task.WhenAny(identifying, Task.Delay(timeout, cancellationToken)).ConfigureAwait(false);
        cancellationToken.ThrowIfCancellationRequested();

        // Awaits the identify task only if it finished first, so its result, or its exception,
        // matters only when it beat the timeout.
        return completedTask == identifying && await identifying.ConfigureAwait(false);
    }

    private async Task<bool> SendSharedLabsAsync(SharedLabsState state)
    {
        try
        {
            await initializationTask!.JoinAsync().ConfigureAwait(false);
            using (await semaphore.EnterAsync().ConfigureAwait(false))
            {
                // The new identity is stored before the user check below, so it remains even when
                // false is returned.
                identity = identity.WithSharedLabs(state, Features.Flags.OfType<ISharedLabsFeatureFlag>());

                // Sends no identify when the signed-in user differs from the state's user.
                if (!identity.IsSignedInAs(state.UserId))
                    return false;

                await IdentifyIfChangedAsync(LaunchDarklyContextFactory.Create(identity)).ConfigureAwait(false);
                // Returns true only if the client has flag data after the identify.
                return LdClient.Instance.Initialized;
            }
        }
        catch (Exception ex)
        {
            logger.Warning(ex, "Could not identify with shared Labs opt-ins");
            return false;
        }
    }

    private async Task IdentifyIfChangedAsync(Context newContext)
    {
        // Equal contexts skip the identify; callers hold the semaphore, so context cannot change
        // underneath.
        if (newContext.Equals(context))
            return;

        logger.Debug("Updating context to {newContext}", newContext);
        // Only a change of fully qualified key counts as another user. Attribute changes for the
        // same key re-identify without bumping the generation.
        var isAnotherUser = context?.FullyQualifiedKey != newContext.FullyQualifiedKey;
        // Set before the await so a later comparison sees the context already requested.
        context = newContext;
        var isInitialized = await LdClient.Instance.IdentifyAsync(newContext).ConfigureAwait(false);
        logger.Debug("Done identifying, new context is {ctx}; got flags? {HasFlags}", LdClient.Instance.Context, isInitialized);

        if (isAnotherUser)
        {
            // Invalidates cached variants and in-flight evaluations tied to the previous user.
            Interlocked.Increment(ref clientGeneration);
            OnFlagsChanged();
        }
    }

    /// <summary>
    /// Starts the LaunchDarkly client if we are not already running or if our desired environment changed.
    /// </summary>
    /// <param name="environment">The desired LaunchDarkly environment.</param>
    public async Task UpdateNetworkSettingsAsync(INetworkEnvironment environment)
    {
        // Returns without any change when the stage setting matches.
        if (useStage != environment.UseStage)
        {
            await initializationTask!.JoinAsync().ConfigureAwait(false);
            // Updated before the rebuild so InitializeAsync picks the new key.
            useStage = environment.UseStage;
            using (await semaphore.EnterAsync().ConfigureAwait(false))
            {
                // Bumped before disposal so evaluations running against the old client lose their
                // generation.
                Interlocked.Increment(ref clientGeneration);
                if (LdClient.Instance is not null)
                {
                    // Detaches handlers first so the old client cannot raise events into this
                    // registry after disposal.
                    LdClient.Instance.FlagTracker.FlagValueChanged -= OnFlagTrackerOnFlagValueChanged;
                    LdClient.Instance.DataSourceStatusProvider.StatusChanged -= OnDataSourceStatusProviderOnStatusChanged;

                    LdClient.Instance.Dispose();
                }

                // Stored while holding the semaphore so a waiting identify joins the new startup,
                // not the finished one.
                initializationTask = jtf.RunAsync(InitializeAsync);
            }
        }
    }

    private async Task InitializeAsync()
    {
        var config = LaunchDarkly.Sdk.Client.Configuration.Builder(
            useStage
                ? "YOUR_LAUNCHDARKLY_STAGE_MOBILE_KEY"
                : "YOUR_LAUNCHDARKLY_MOBILE_KEY",
            ConfigurationBuilder.AutoEnvAttributes.Enabled
        )
          .ApplicationInfo(
               new ApplicationInfoBuilder()
                  .ApplicationName(productInfo.ProductName)
                  .ApplicationId(productInfo.InformationalVersion)
                  .ApplicationVersion(new Version(productInfo.AssemblyVersion.Minor, productInfo.AssemblyVersion.Build, productInfo.AssemblyVersion.Revision).ToString())
           )
         .Logging(logAdapter)
           ;

        // Routes the client's HTTP through the configured proxy only when one is enabled.
        if (proxyProvider.IsEnabled)
            config = config.Http(new HttpConfigurationBuilder().Proxy(proxyProvider.GetProxy()));

        // Keeps any existing context so a rebuilt client starts as the current user.
        context ??= LaunchDarklyContextFactory.CreateAnonymous();

        // Waits up to five seconds for flags. The client may still be uninitialized afterwards,
        // which the evaluation methods handle by checking Initialized.
        await LdClient.InitAsync(config.Build(), context.Value, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
        logger.Debug("LaunchDarkly client has initialized? {bool}", LdClient.Instance.Initialized);

        LdClient.Instance.FlagTracker.FlagValueChanged += OnFlagTrackerOnFlagValueChanged;
        LdClient.Instance.DataSourceStatusProvider.StatusChanged += OnDataSourceStatusProviderOnStatusChanged;
        // Flushes the cache and notifies listeners because served values may now differ from the
        // defaults used during startup.
        OnFlagsChanged();
    }

    [SuppressMessage(
        "ReSharper",
        "UnusedParameter.Local",
        Justification = "We need the parameter to subscribe to an event"
    )]
    private void OnDataSourceStatusProviderOnStatusChanged(object? o, DataSourceStatus dataSourceStatus)
    {
        // Any data source status change is treated as a possible flag change.
        OnFlagsChanged();
    }

    [SuppressMessage(
        "ReSharper",
        "UnusedParameter.Local",
        Justification = "We need the parameter to subscribe to an event"
    )]
    private void OnFlagTrackerOnFlagValueChanged(object? o, FlagValueChangeEvent flagValueChangeEvent)
    {
        // One changed flag flushes the whole variant cache.
        OnFlagsChanged();
    }

    private void OnFlagsChanged()
    {
        logger.Debug("Firing OnFlagsChanged!");
        FlushVariantCache();
    }
    
    private void FlushVariantCache()
    {
        // Global entries are always evicted. Project-scoped entries survive while a project scope
        // is active and are evicted once it has ended.
        var evictProjectScoped = !projectScopeCoordinator.IsInProjectScope;
        logger.Debug("Clearing variant flag cache with project-scoped eviction {EvictProjectScoped}", evictProjectScoped);
        cacheLock.EnterWriteLock();
        try
        {
            // Removing entries while enumerating a ConcurrentDictionary is permitted and does not
            // throw.
            foreach (var kvp in variantFlagCache)
            {
                if (kvp.Value.SnapshotScope == SnapshotScope.Global ||
                    (kvp.Value.SnapshotScope == SnapshotScope.Project && evictProjectScoped))
                    variantFlagCache.TryRemove(kvp.Key, out _);
            }
        }
        finally
        {
            cacheLock.ExitWriteLock();
        }

        // Raised after the write lock is released, because a handler calling GetVariantValue would
        // otherwise try to take the read lock while this thread still holds the write lock.
        FlagsChanged?.Invoke(this, EventArgs.Empty);
    }
}
