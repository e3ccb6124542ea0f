using System;
using Zaldaren.Analytics;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.MemoryManagement.Platform;
using Zaldaren.Model;

namespace Zaldaren
{
    /// <summary>
    /// Global accessors for code that cannot take the services through its constructor; each is
    /// set when the container activates the service and stays null until then.
    /// </summary>
    public static class Instances
    {
        public static IErrorReporter ErrorReporter { get; set; }

        public static IMemoryManager MemoryManager { get; set; }

        public static ILegacyAnalytics Analytics { get; set; }

        public static IAnalyticsSession AnalyticsSession { get; set; }

        public static IProductInformation ProductInformation { get; set; }

        public static IInProductContent InProductContent { get; set; }

        /// <summary>Opens web addresses; the system's browser unless the program sets another.</summary>
        public static IUrlHandler UrlHandler { get; set; } = new UrlHandler();

        /// <summary>The ambient streaming context of a load in progress; null when none is open.</summary>
        public static Runtime.Serialization.IXContext XContext { get; set; }

        private static readonly Lazy<Diagnostics.Instrumentation.IEventSources> eventSources =
            new(() => new Diagnostics.Instrumentation.EventSources());

        private static readonly Lazy<IActivityTracker> activityTracker =
            new(() => new ActivityTracker(new Diagnostics.EventSources()));

        /// <summary>The instrumentation event sources, created on first use.</summary>
        public static Diagnostics.Instrumentation.IEventSources EventSources => eventSources.Value;

        /// <summary>The activity helpers over the older event sources, created on first use.</summary>
        public static IActivityTracker ActivityTracker => activityTracker.Value;

        /// <summary>The culture setting the configuration holds (Configuration.Instances).</summary>
        public static ICultureSetting CultureSetting
        {
            get => Configuration.Instances.CultureSetting;
            set => Configuration.Instances.CultureSetting = value;
        }

        /// <summary>The feature service the configuration holds (Configuration.Instances).</summary>
        public static IFeatureService FeatureService => Configuration.Instances.FeatureService;
    }
}
