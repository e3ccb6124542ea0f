/*
 * Registers the culture services in the Autofac container and, once the container is built,
 * applies the resolved culture setting to the current thread and as the default for new threads,
 * also storing it in the static Instances holder.
 */
using System.Globalization;
using System.Threading;
using Zaldaren.Configuration;
using Autofac;

namespace Zaldaren.UserSettings;

internal sealed class CultureStartUpModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<SupportedCultures>()
                                         .AsImplementedInterfaces()
                                         .SingleInstance();

        // AutoActivate makes the container build this singleton at container build time, so the
        // OnActivated handler runs once at startup rather than on first resolution.
        builder.RegisterType<Internal.CultureSetting>()
                                  .AsImplementedInterfaces()
                                  .SingleInstance()
                                  // auto-activate
                                  .AutoActivate()
                                  .OnActivated(activatedEventArgs =>
                                  {
                                      var instance = activatedEventArgs.Instance;

                                      //configuration 'culture' interface to the instance
                                      Instances.CultureSetting = instance;

                                      // The building thread is set directly because the defaults
                                      // below are aimed at threads started afterwards.
                                      Thread.CurrentThread.CurrentCulture = instance.Culture;
                                      Thread.CurrentThread.CurrentUICulture = instance.Culture;

                                      // Also set the defaults for new threads
                                      CultureInfo.DefaultThreadCurrentCulture = instance.Culture;
                                      CultureInfo.DefaultThreadCurrentUICulture = instance.Culture;
                                  });
    }
}
