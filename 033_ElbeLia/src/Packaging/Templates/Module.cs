/*
 * Wires the template packaging feature into Autofac. It first loads the base packaging module so
 * that the dialog service, file system and progress observer factory are available. The dialog
 * window is registered by its concrete type. The view model, packager and palette generator are
 * resolvable only through their interfaces, and each resolve gets a new instance. The project
 * factory, process factory, slide validator and zip container factory are each kept as one shared
 * instance.
 */
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.IO;
using ElbeLia.Packaging.Templates.Model;
using ElbeLia.Packaging.Templates.ViewModel;
using Autofac;

namespace ElbeLia.Packaging.Templates
{
    using ElbeLia.Packaging.Templates.View;
    using global::Autofac.Builder;
    using TemplatePackagingDialog = ElbeLia.Packaging.Templates.View.TemplatePackagingDialog;

    internal sealed class Module : global::Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterModule<Packaging.Module>();

            builder.RegisterType<TemplatePackagingDialog>();

            builder.RegisterType<TemplatePackagingDialogViewModel>()
                .AsImplementedInterfaces();

            builder.RegisterType<TemplatePackager>()
                .AsImplementedInterfaces();

            builder.RegisterType<ThumbnailPaletteGenerator>()
                .AsImplementedInterfaces();

            builder.RegisterType<MultipleAspectRatioTemplateProjectFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ProcessFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<SlideValidator>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterType<ZipStreamContainerFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();
        }
    }
}
