/*
 * Autofac module that registers the editor's core services: the launcher, two caption formats, two
 * caption file creators, application execution info and environment settings. It then pulls in the
 * views module and the ThreeSixty facade module. Every registration here is a single instance.
 * Formats and creators are keyed by ClosedCaptionsLanguageSupport, and consumers choose one by
 * resolving with that key. The WebVtt pair serves NoLanguageSupport and the MultiLanguage pair
 * serves LanguageSupport.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptions.Formats;
using Zaldaren.ClosedCaptionsEditor;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Facade;
using Zaldaren.Wpf;
using Autofac;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Zaldaren.ClosedCaptionsEditor;

/// <summary>
/// Core module - can be used by other projects.
/// </summary>
public sealed class Module : Autofac.Module
{
    /// <inheritdoc />
    protected override void Load([NotNull] ContainerBuilder? builder)
    {
        base.Load(builder);

        builder
            .RegisterType<ClosedCaptionsEditorLauncher>()
            .AsImplementedInterfaces()
            .SingleInstance();

        builder.Register(_ => ClosedCaptionsFormats.WebVtt)
            .Keyed<IClosedCaptionsFormat>(ClosedCaptionsLanguageSupport.NoLanguageSupport)
            .SingleInstance();

        builder.Register(_ => ClosedCaptionsFormats.MultiLanguage)
            .Keyed<IClosedCaptionsFormat>(ClosedCaptionsLanguageSupport.LanguageSupport)
            .SingleInstance();

        // Each creator resolves the format registered under its own key, so a creator and its
        // format must share the same key. Each creator also gets its own StreamWriterFactory.
        builder.Register(c =>
            new CaptionFileCreator(
                c.ResolveKeyed<IClosedCaptionsFormat>(ClosedCaptionsLanguageSupport.NoLanguageSupport),
                new StreamWriterFactory(),
                c.Resolve<Zaldaren.Model.IProductInformation>(),
                c.Resolve<Zaldaren.Model.ILegacyAnalytics>()))
            .Keyed<ICaptionFileCreator>(ClosedCaptionsLanguageSupport.NoLanguageSupport)
            .SingleInstance();

        builder.Register(c =>
                new CaptionFileCreator(
                    c.ResolveKeyed<IClosedCaptionsFormat>(ClosedCaptionsLanguageSupport.LanguageSupport),
                    new StreamWriterFactory(),
                    c.Resolve<Zaldaren.Model.IProductInformation>(),
                    c.Resolve<Zaldaren.Model.ILegacyAnalytics>()))
            .Keyed<ICaptionFileCreator>(ClosedCaptionsLanguageSupport.LanguageSupport)
            .SingleInstance();

        // The string constructor parameter receives the entry assembly's directory. OnActivated
        // copies the instance into Instances.ApplicationExecutionInfo, and AutoActivate builds it
        // when the container is built, so that static is set without anyone having to resolve the
        // type first.
        builder
            .RegisterType<ApplicationExecutionInfo>()
            .AsImplementedInterfaces()
            .WithParameter(new TypedParameter(typeof(string), Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation())))
            .OnActivated(x => Instances.ApplicationExecutionInfo = x.Instance)
            .SingleInstance()
            .AutoActivate();

        // AutoActivate makes the settings object get created along with the container rather than
        // on first request.
        builder
            .RegisterType<EnvironmentSettings>()
            .AsImplementedInterfaces()
            .SingleInstance()
            .AutoActivate();


        builder.RegisterModule<ViewsModule>();
        builder.RegisterModule<Zaldaren.ThreeSixty.Facade.Module>();
    }
}
