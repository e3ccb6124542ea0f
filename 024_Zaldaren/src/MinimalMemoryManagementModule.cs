using Zaldaren.Ioc;
using Zaldaren.MemoryManagement.Platform;
using Autofac;
using Microsoft.Extensions.Logging.Abstractions;

namespace Zaldaren
{
    /// <summary>
    /// Auto-activation creates the MemoryManager as soon as the container is built, and NullLogger
    /// fills its ILogger parameter, so it logs nothing.
    /// </summary>
    public sealed class MinimalMemoryManagementModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Register the MemoryManager as a singleton and set it as a property of the Instances class
            builder.RegisterAutoActivatingSingleton<MemoryManager>(args =>
                {
                    // Set the static property when the instance is activated.
                    Instances.MemoryManager = args.Instance;
                })
                .WithParameter(new TypedParameter(typeof(Microsoft.Extensions.Logging.ILogger), NullLogger.Instance));
        }
    }
}
