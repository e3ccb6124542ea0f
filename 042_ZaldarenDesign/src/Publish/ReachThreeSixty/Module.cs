/*
 * Registers MessageBoxWrapper and Zaldaren.Doubles.IO.ZipFileWrapper with Autofac, each as one
 * shared instance resolved through the interfaces it implements.
 */
using Zaldaren.IO;
using Zaldaren.Windows.Forms;
using Autofac;

namespace Zaldaren.Design.Publish.ReachThreeSixty;

internal sealed class Module : Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        builder.RegisterType<MessageBoxWrapper>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.RegisterType<Zaldaren.Doubles.IO.ZipFileWrapper>()
            .AsImplementedInterfaces()
            .SingleInstance();
    }
}
