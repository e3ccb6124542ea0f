// Stand-in for Segment's analytics library for .NET (namespace Segment), which no registry here
// serves. Only the members the program calls. Nothing is sent: tracked events are kept in memory
// in the order they were tracked.
using System;
using System.Collections.Generic;
using System.Net;
using Segment.Model;

namespace Segment
{
    /// <summary>Client settings: asynchronous sending, the host and the proxy to send through.</summary>
    public sealed class Config
    {
        public bool Async { get; private set; }

        public string Host { get; private set; }

        public IWebProxy WebProxy { get; private set; }

        public Config SetAsync(bool async)
        {
            Async = async;
            return this;
        }

        public Config SetHost(string host)
        {
            Host = host;
            return this;
        }

        public Config SetWebProxy(IWebProxy proxy)
        {
            WebProxy = proxy;
            return this;
        }
    }

    /// <summary>The process-wide client that Initialize creates.</summary>
    public static class Analytics
    {
        public static Client Client { get; private set; }

        public static void Initialize(string writeKey, Config config)
        {
            Client = new Client(writeKey, config);
        }

        public static void Dispose()
        {
            Client = null;
        }
    }

    public sealed class Client
    {
        private readonly List<TrackedEvent> trackedEvents = new List<TrackedEvent>();

        internal Client(string writeKey, Config config)
        {
            WriteKey = writeKey;
            Config = config;
        }

        public string WriteKey { get; }

        public Config Config { get; }

        /// <summary>The events tracked so far (nothing is sent).</summary>
        public IReadOnlyList<TrackedEvent> TrackedEvents => trackedEvents;

        public void Track(string userId, string eventName, Properties properties, Options options)
        {
            lock (trackedEvents)
            {
                trackedEvents.Add(new TrackedEvent(userId, eventName, properties, options));
            }
        }

        /// <summary>Sending is a no-op, so there is nothing left to flush.</summary>
        public void Flush()
        {
        }
    }

    public sealed class TrackedEvent
    {
        internal TrackedEvent(string userId, string eventName, Properties properties, Options options)
        {
            UserId = userId;
            EventName = eventName;
            Properties = properties;
            Options = options;
        }

        public string UserId { get; }

        public string EventName { get; }

        public Properties Properties { get; }

        public Options Options { get; }
    }
}

namespace Segment.Model
{
    /// <summary>An event's properties.</summary>
    public sealed class Properties : Dictionary<string, object>
    {
    }

    /// <summary>An event's context values.</summary>
    public sealed class Context : Dictionary<string, object>
    {
        public Context SetItem(string key, object value)
        {
            this[key] = value;
            return this;
        }
    }

    /// <summary>Per-event options: the anonymous id, the time and the context.</summary>
    public sealed class Options
    {
        public string AnonymousId { get; private set; }

        public DateTime? Timestamp { get; private set; }

        public Context Context { get; } = new Context();

        public Options SetAnonymousId(string anonymousId)
        {
            AnonymousId = anonymousId;
            return this;
        }

        public Options SetTimestamp(DateTime timestamp)
        {
            Timestamp = timestamp;
            return this;
        }
    }
}
