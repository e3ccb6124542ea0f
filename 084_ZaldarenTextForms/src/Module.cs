/*
 * Registers EditableTextRenderingEngine as an auto-activating singleton and copies the activated
 * instance into Instances.TextRenderingEngine for code without container access.
 */
using Autofac;
using Zaldaren.Ioc;

namespace Zaldaren.Text.Forms
{
    public sealed class Module : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterAutoActivatingSingleton<EditableTextRenderingEngine>(
                x => Instances.TextRenderingEngine = x.Instance
            );
        }
    }
}
