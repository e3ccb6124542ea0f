/*
 * Registers UI-side services with an Autofac container: one shared workspace store factory, the
 * two environment settings singletons and the splash screen components. The settings types are
 * created as soon as the container is built. Their activation callbacks publish each instance
 * through the static Instances class, so UI code can reach them without the container. Which
 * splash components are registered depends on the arguments passed to the module's constructor.
 */
using System;
using System.IO;
using Zaldaren.Ioc;
using Zaldaren.Windows.Forms.Internal;
using Autofac;

namespace Zaldaren.Windows.Forms
{
    public class IntermediateModule : Autofac.Module
    {
        private readonly Type mainFormType;
        private readonly Func<Stream> splashBackgroundImageStream;

        public IntermediateModule(Type mainFormType, Func<Stream> splashBackgroundImageStream)
        {
            this.mainFormType = mainFormType;
            this.splashBackgroundImageStream = splashBackgroundImageStream;
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<WorkspaceStoreFactory>().As<IWorkspaceStoreFactory>().SingleInstance();

            // give UI access to EnvironmentSettings
            builder.RegisterAutoActivatingSingleton<EnvironmentSettings>(e => Instances.EnvironmentSettings = e.Instance);
            builder.RegisterAutoActivatingSingleton<Zaldaren.Windows.Forms.Configuration.FileEnvironmentSettings>(e => Instances.FileEnvironmentSettings = e.Instance);

            RegisterSplashScreenComponents(builder);
        }

        private void RegisterSplashScreenComponents(ContainerBuilder builder)
        {
            // Without both a main form type and a background image source, a placeholder splash is
            // registered. Otherwise the configuration receives both values as typed constructor
            // parameters, and the wrapper is registered against every interface it implements.
            if (mainFormType == null || splashBackgroundImageStream == null)
            {
                builder.RegisterType<DummySplash>()
                    .AsImplementedInterfaces()
                    .SingleInstance();
            }
            else
            {
                builder.RegisterType<SplashConfiguration>()
                    .WithParameter(new TypedParameter(typeof(Type), mainFormType))
                    .WithParameter(new TypedParameter(typeof(Func<Stream>), splashBackgroundImageStream))
                    .AsImplementedInterfaces()
                    .SingleInstance();

                builder.RegisterType<SplashWrapper>()
                    .AsImplementedInterfaces()
                    .SingleInstance();
            }
        }
    }
}
