/*
 * Registers each assembly's copy-constructor registration helper as an auto-activated single
 * instance. Autofac therefore constructs every helper once, when the container is built, even
 * though nothing resolves them.
 */
using Autofac;

namespace ElbeLia;

internal sealed class CopyConstructorRegistrationModule:Autofac.Module
{
    protected override void Load(ContainerBuilder builder)
    {
        base.Load(builder);

        // Force-load and auto-activate each referenced assembly's copy-constructor registration helper.
        builder.RegisterType<Zaldaren.Audio.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();

        builder.RegisterType<Zaldaren.Capture.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();

        builder.RegisterType<Zaldaren.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();

        builder.RegisterType<Zaldaren.Design.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();

        builder.RegisterType<Zaldaren.Drawing.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();

        // A helper for another assembly needs one more registration in this same form. Without
        // AutoActivate, a helper would be built only when something resolves it.
        builder.RegisterType<ElbeLia.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();
        
        builder.RegisterType<Zaldaren.Text.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();

        builder.RegisterType<Zaldaren.Timeline.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();

        builder.RegisterType<Zaldaren.Video.CopyConstructorRegistrationHelper>()
            .AutoActivate()
            .SingleInstance();
    }
}
