using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;

namespace Zaldaren.ACP.Installer.UI
{
    /// <summary>
    /// The installer's container: the Windows Forms toolkit's message box service, through which
    /// MessageBoxEx shows its boxes.
    /// </summary>
    internal sealed class ContainerFactory : ContainerFactoryBase
    {
        public override ILifetimeScope Create()
        {
            var builder = new ContainerBuilder();
            // The toolkit's module also starts WPF's dispatcher services, which do not run here: only
            // its (internal) interactive message box service is registered.
            builder.RegisterType(typeof(IMessageBoxExService).Assembly.GetType("Zaldaren.Windows.Forms.MessageBoxExService", true))
                .As<IMessageBoxExService>()
                .SingleInstance();
            Container = builder.Build();
            return Container;
        }
    }
}
