using Zaldaren.Configuration;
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
