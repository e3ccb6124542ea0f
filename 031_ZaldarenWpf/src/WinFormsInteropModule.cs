/*
 * Autofac module that registers WaitCursorWrapper under every interface it implements.
 */
using Autofac;
using Zaldaren.Wpf.View.Internal;

namespace Zaldaren.Wpf;

public sealed class WinFormsInteropModule : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);
        builder.RegisterType<WaitCursorWrapper>().AsImplementedInterfaces();
    }
}
