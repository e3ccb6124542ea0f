/*
 * Autofac module registering the dialog factory and window as single instances, and error dialogs
 * anew per resolution.
 */
using Zaldaren.ThreeSixty.App.View.Internal;
using Zaldaren.ThreeSixty.App.ViewModel;
using Autofac;

namespace Zaldaren.ThreeSixty.App.View;

public sealed class Module : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        builder.RegisterType<DialogFactory>().As<IDialogFactory>().SingleInstance();
        builder.RegisterType<ProductItemErrorDialog>().AsImplementedInterfaces();

        builder.RegisterType<Window>().AsImplementedInterfaces().SingleInstance().OnActivated(args =>
        {
            // Runs once per container, since the window is single, setting its `DataContext` to
            // the resolved `IFactory`.
            args.Instance.DataContext = args.Context.Resolve<IFactory>();
        });
    }
}
