// Stand-in for the LaunchDarkly client SDK (LaunchDarkly.ClientSdk, LaunchDarkly.Logging), which no
// registry here serves. Only the members the program calls. The client never connects: it stays
// uninitialized, every variation answers the caller's default (marked as a default), identify keeps
// the context it is given, and tracked events are kept in memory. Feature flags therefore come from
// the program's local flag store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace LaunchDarkly.Logging
{
    /// <summary>Where the SDK would write its own log lines.</summary>
    public interface ILogAdapter
    {
    }

    /// <summary>Adapts a Microsoft.Extensions.Logging logger factory for the SDK.</summary>
    public static class LdMicrosoftLogging
    {
        public static ILogAdapter Adapter(object loggerFactory) => new MicrosoftLogAdapter(loggerFactory);

        private sealed class MicrosoftLogAdapter : ILogAdapter
        {
            public MicrosoftLogAdapter(object loggerFactory)
            {
                LoggerFactory = loggerFactory;
            }

            public object LoggerFactory { get; }
        }
    }
}

namespace LaunchDarkly.Sdk.Json
{
    /// <summary>Marks the SDK types that have a JSON form.</summary>
    public interface IJsonSerializable
    {
    }
}

namespace LaunchDarkly.Sdk
{
    /// <summary>A JSON value: null, a string or an array of values.</summary>
    public readonly struct LdValue : IEquatable<LdValue>, Json.IJsonSerializable
    {
        private readonly string text;
        private readonly LdValue[] items;

        private LdValue(string text, LdValue[] items)
        {
            this.text = text;
            this.items = items;
        }

        public static LdValue Null => default;

        public bool IsNull => text == null && items == null;

        /// <summary>The string, or null when the value is not a string.</summary>
        public string AsString => text;

        public static LdValue Of(string value) => value == null ? Null : new LdValue(value, null);

        public static LdValue ArrayFrom(IEnumerable<LdValue> values) => new LdValue(null, values.ToArray());

        public bool Equals(LdValue other) =>
            text == other.text &&
            (items == other.items || (items != null && other.items != null && items.SequenceEqual(other.items)));

        public override bool Equals(object obj) => obj is LdValue other && Equals(other);

        public override int GetHashCode() => text?.GetHashCode() ?? items?.Length ?? 0;

        public override string ToString() => items != null ? "[" + string.Join(",", items) + "]" : text == null ? "null" : "\"" + text + "\"";
    }

    /// <summary>The kind of a context, such as "user".</summary>
    public readonly struct ContextKind : IEquatable<ContextKind>
    {
        private readonly string value;

        private ContextKind(string value)
        {
            this.value = value;
        }

        public static ContextKind Default => new ContextKind("user");

        public static ContextKind Of(string value) => new ContextKind(value);

        public bool Equals(ContextKind other) => (value ?? "user") == (other.value ?? "user");

        public override bool Equals(object obj) => obj is ContextKind other && Equals(other);

        public override int GetHashCode() => (value ?? "user").GetHashCode();

        public override string ToString() => value ?? "user";
    }

    /// <summary>Who flags are evaluated for: a kind, a key, an anonymous flag and attributes.</summary>
    public readonly struct Context : IEquatable<Context>, Json.IJsonSerializable
    {
        private readonly IReadOnlyDictionary<string, LdValue> attributes;

        private Context(ContextKind kind, string key, bool anonymous, IReadOnlyDictionary<string, LdValue> attributes)
        {
            Kind = kind;
            Key = key;
            Anonymous = anonymous;
            this.attributes = attributes;
        }

        public ContextKind Kind { get; }

        public string Key { get; }

        public bool Anonymous { get; }

        /// <summary>The key, prefixed with the kind unless the kind is "user".</summary>
        public string FullyQualifiedKey => Kind.Equals(ContextKind.Default) ? Key : Kind + ":" + Key;

        public static ContextBuilder Builder(string key) => new ContextBuilder(ContextKind.Default, key);

        public static ContextBuilder Builder(ContextKind kind, string key) => new ContextBuilder(kind, key);

        public bool Equals(Context other)
        {
            var mine = attributes ?? new Dictionary<string, LdValue>();
            var theirs = other.attributes ?? new Dictionary<string, LdValue>();
            return Kind.Equals(other.Kind) && Key == other.Key && Anonymous == other.Anonymous &&
                mine.Count == theirs.Count &&
                mine.All(pair => theirs.TryGetValue(pair.Key, out var value) && value.Equals(pair.Value));
        }

        public override bool Equals(object obj) => obj is Context other && Equals(other);

        public override int GetHashCode() => FullyQualifiedKey?.GetHashCode() ?? 0;

        public override string ToString() =>
            $"{{kind={Kind}, key={Key}, anonymous={Anonymous}" +
            string.Concat((attributes ?? new Dictionary<string, LdValue>()).Select(pair => $", {pair.Key}={pair.Value}")) + "}";

        internal static Context Create(ContextKind kind, string key, bool anonymous, IReadOnlyDictionary<string, LdValue> attributes) =>
            new Context(kind, key, anonymous, attributes);
    }

    public sealed class ContextBuilder
    {
        private readonly ContextKind kind;
        private readonly string key;
        private readonly Dictionary<string, LdValue> attributes = new Dictionary<string, LdValue>();
        private bool anonymous;

        internal ContextBuilder(ContextKind kind, string key)
        {
            this.kind = kind;
            this.key = key;
        }

        public ContextBuilder Anonymous(bool value)
        {
            anonymous = value;
            return this;
        }

        public ContextBuilder Set(string attributeName, string value) => Set(attributeName, LdValue.Of(value));

        public ContextBuilder Set(string attributeName, LdValue value)
        {
            attributes[attributeName] = value;
            return this;
        }

        public Context Build() => Context.Create(kind, key, anonymous, new Dictionary<string, LdValue>(attributes));
    }

    /// <summary>A flag's value and whether it is the caller's default.</summary>
    public readonly struct EvaluationDetail<T>
    {
        public EvaluationDetail(T value, bool isDefaultValue)
        {
            Value = value;
            IsDefaultValue = isDefaultValue;
        }

        public T Value { get; }

        public bool IsDefaultValue { get; }
    }
}

namespace LaunchDarkly.Sdk.Client.Interfaces
{
    public sealed class FlagValueChangeEvent : EventArgs
    {
        public FlagValueChangeEvent(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    public sealed class DataSourceStatus : EventArgs
    {
    }

    public interface IFlagTracker
    {
        event EventHandler<FlagValueChangeEvent> FlagValueChanged;
    }

    public interface IDataSourceStatusProvider
    {
        event EventHandler<DataSourceStatus> StatusChanged;
    }
}

namespace LaunchDarkly.Sdk.Client.Integrations
{
    public sealed class ApplicationInfoBuilder
    {
        internal string Name { get; private set; }

        internal string Id { get; private set; }

        internal string Version { get; private set; }

        public ApplicationInfoBuilder ApplicationName(string name)
        {
            Name = name;
            return this;
        }

        public ApplicationInfoBuilder ApplicationId(string id)
        {
            Id = id;
            return this;
        }

        public ApplicationInfoBuilder ApplicationVersion(string version)
        {
            Version = version;
            return this;
        }
    }

    public sealed class HttpConfigurationBuilder
    {
        internal IWebProxy WebProxy { get; private set; }

        public HttpConfigurationBuilder Proxy(IWebProxy proxy)
        {
            WebProxy = proxy;
            return this;
        }
    }
}

namespace LaunchDarkly.Sdk.Client
{
    using LaunchDarkly.Logging;
    using LaunchDarkly.Sdk.Client.Integrations;
    using LaunchDarkly.Sdk.Client.Interfaces;

    /// <summary>The client settings: the mobile key and the builders the program sets.</summary>
    public sealed class Configuration
    {
        internal Configuration(string mobileKey, ApplicationInfoBuilder applicationInfo, ILogAdapter logAdapter, HttpConfigurationBuilder http)
        {
            MobileKey = mobileKey;
            ApplicationInfo = applicationInfo;
            LogAdapter = logAdapter;
            Http = http;
        }

        public string MobileKey { get; }

        internal ApplicationInfoBuilder ApplicationInfo { get; }

        internal ILogAdapter LogAdapter { get; }

        internal HttpConfigurationBuilder Http { get; }

        public static ConfigurationBuilder Builder(string mobileKey, ConfigurationBuilder.AutoEnvAttributes autoEnvAttributes) =>
            new ConfigurationBuilder(mobileKey);
    }

    public sealed class ConfigurationBuilder
    {
        private readonly string mobileKey;
        private ApplicationInfoBuilder applicationInfo;
        private ILogAdapter logAdapter;
        private HttpConfigurationBuilder http;

        public enum AutoEnvAttributes
        {
            Enabled,
            Disabled,
        }

        internal ConfigurationBuilder(string mobileKey)
        {
            this.mobileKey = mobileKey;
        }

        public ConfigurationBuilder ApplicationInfo(ApplicationInfoBuilder builder)
        {
            applicationInfo = builder;
            return this;
        }

        public ConfigurationBuilder Logging(ILogAdapter adapter)
        {
            logAdapter = adapter;
            return this;
        }

        public ConfigurationBuilder Http(HttpConfigurationBuilder builder)
        {
            http = builder;
            return this;
        }

        public Configuration Build() => new Configuration(mobileKey, applicationInfo, logAdapter, http);
    }

    /// <summary>
    /// The client. This stand-in never reaches the flag service: it is never initialized, so every
    /// variation returns the default it is given.
    /// </summary>
    public sealed class LdClient : IDisposable, IFlagTracker, IDataSourceStatusProvider
    {
        private readonly List<(string EventName, LdValue Data, double? MetricValue)> trackedEvents = new List<(string, LdValue, double?)>();

        private LdClient(Configuration configuration, Context context)
        {
            Configuration = configuration;
            Context = context;
        }

        public static LdClient Instance { get; private set; }

        public Configuration Configuration { get; }

        public Context Context { get; private set; }

        public bool Initialized => false;

        public IFlagTracker FlagTracker => this;

        public IDataSourceStatusProvider DataSourceStatusProvider => this;

        /// <summary>The events tracked so far (nothing is sent).</summary>
        public IReadOnlyList<(string EventName, LdValue Data, double? MetricValue)> TrackedEvents => trackedEvents;

        public event EventHandler<FlagValueChangeEvent> FlagValueChanged;

        public event EventHandler<DataSourceStatus> StatusChanged;

        public static Task<LdClient> InitAsync(Configuration configuration, Context context, TimeSpan maxWaitTime)
        {
            Instance = new LdClient(configuration, context);
            return Task.FromResult(Instance);
        }

        public EvaluationDetail<bool> BoolVariationDetail(string key, bool defaultValue) => new EvaluationDetail<bool>(defaultValue, true);

        public string StringVariation(string key, string defaultValue) => defaultValue;

        public int IntVariation(string key, int defaultValue) => defaultValue;

        public float FloatVariation(string key, float defaultValue) => defaultValue;

        public double DoubleVariation(string key, double defaultValue) => defaultValue;

        public LdValue JsonVariation(string key, LdValue defaultValue) => defaultValue;

        public void Track(string eventName) => trackedEvents.Add((eventName, LdValue.Null, null));

        public void Track(string eventName, LdValue data) => trackedEvents.Add((eventName, data, null));

        public void Track(string eventName, LdValue data, double metricValue) => trackedEvents.Add((eventName, data, metricValue));

        /// <summary>Switches to the context; false, since no flags can be fetched for it.</summary>
        public Task<bool> IdentifyAsync(Context context)
        {
            Context = context;
            return Task.FromResult(Initialized);
        }

        public void Dispose()
        {
            if (Instance == this)
            {
                Instance = null;
            }

            FlagValueChanged = null;
            StatusChanged = null;
        }
    }
}
