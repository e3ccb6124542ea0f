/*
 * Registers the three renderers with Autofac as single instances under every interface they
 * implement. The container therefore gives IllustratedCharacterRenderer its shared
 * ISvgCharacterRenderer.
 */
using Zaldaren.Characters.Rendering.Internal;
using Zaldaren.ThreeSixty.Model;
using Autofac;

namespace Zaldaren.Characters.Rendering
{
    public class Module : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            // Characters
            builder.RegisterType<SvgCharacterRenderer>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<IllustratedCharacterRenderer>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<PhotographicCharacterRenderer>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
