/*
 * Registers the packaging services with Autofac: the WPF module, a progress observer factory bound
 * to Observer.Create, the shared file system, and DispatchedDialog as one shared instance.
 */
using System.Reactive;
using Zaldaren.Configuration;
using Autofac;
using Zaldaren.Doubles.IO;
using ElbeLia.Packaging.Templates;
using Zaldaren.Wpf;

namespace ElbeLia.Packaging
{
    public class Module : global::Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterModule(new global::Zaldaren.Wpf.Module());

            builder.Register<DelegateFactories.ProgressObserver>(_ => Observer.Create<int>);

            builder.Register(_ => Instances.FileSystem).As<IFileSystem>();
            builder.RegisterType<DispatchedDialog>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
