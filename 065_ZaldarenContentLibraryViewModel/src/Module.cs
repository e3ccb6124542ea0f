/*
 * Registers the content library's services with Autofac. The checksum validator and the usage
 * trackers are singletons that publish themselves into the static Instances holder. The persistent
 * and in-memory caches are single shared objects. For characters, slides, templates and team
 * slides, a usage-persistence singleton is registered along with an XML serializer wrapper for its
 * stored list. Two helpers hold the per-kind wiring, so each kind differs only in its type
 * arguments and three delegates.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.Internal;
using Zaldaren.ContentLibrary.ViewModel.Internal.Characters;
using Zaldaren.ContentLibrary.ViewModel.Internal.Templates;
using Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Doubles.Xml.Serialization;
using Zaldaren.Ioc;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using System.Reflection;
using System.Xml.Serialization;
using Autofac;
using Autofac.Core;

namespace Zaldaren.ContentLibrary.ViewModel
{
    public sealed class Module : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // The callback stores the activated singleton in Instances, which is how code outside
            // the container reaches it; the property stays null until activation.
            builder.RegisterAutoActivatingSingleton<CachedBitmapPrimitiveChecksumValidator>(args =>
            {
                Instances.CachedBitmapPrimitiveChecksumValidator = args.Instance;
            });

            builder.RegisterAutoActivatingSingleton<CharacterUsages>(args =>
            {
                Instances.CharacterUsages = args.Instance;
            });

            // Registered per dependency, so the delegate factory that
            // Factory.CreateMetaItemStateFactory resolves yields a new state factory on every
            // call.
            builder
                .RegisterType<MetaItemStateFactory>()
                .AsImplementedInterfaces();

            builder
                .RegisterType<PersistentImageCacheFactory>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // The persistent cache is whatever the singleton factory's CreateCache returns, built
            // once. Factory's lazy lookup and every other consumer receive that same object.
            builder
                .Register(context => context.Resolve<IPersistentImageCacheFactory>().CreateCache())
                .As<IPersistentImageCache>()
                .SingleInstance();
            // And the one in-memory cache over it (the views' static factory reads both).
            builder
                .RegisterType<Zaldaren.Caching.InMemoryCache>()
                .As<Zaldaren.Caching.IInMemoryCache>()
                .SingleInstance();

            RegisterUsagePersistence<ICharacterConfiguration, CharacterConfigurationUsage,
                ICharacterConfigurationUsage, CharacterConfigurationUsages>(
                builder,
                _ => new CharacterUsageStreamFactory(_.Resolve<IWorkspace>()),
                configuration => new CharacterConfigurationUsage(configuration),
                (configuration, usage) => usage.Update(configuration));

            RegisterXmlSerializerWrapper<CharacterConfigurationUsage, CharacterConfigurationUsages>(builder);

            // Slides and templates both use ITemplateUsage records, but their services differ by
            // item type. This tracker needs IUsagePersistence<ISlideMeta, ITemplateUsage>, built
            // from SlideMetaUsage below; the next needs the ITemplateMeta variant.
            builder.RegisterAutoActivatingSingleton<Usages<ISlideMeta, ITemplateUsage>>(args =>
            {
                Instances.SlideUsages = args.Instance;
            });
            builder.RegisterAutoActivatingSingleton<Usages<ITemplateMeta, ITemplateUsage>>(args =>
            {
                Instances.TemplateUsages = args.Instance;
            });
            // Unlike the two trackers above, the team-slide tracker is not published to Instances;
            // it is reached only through its interfaces.
            builder
                .RegisterType<Usages<ITeamSlide, ITeamSlideUsage>>()
                .AsImplementedInterfaces()
                .SingleInstance();

            RegisterUsagePersistence<ISlideMeta, SlideMetaUsage, ITemplateUsage, SlideMetaUsages>(
                builder,
                _ => new SlideUsageStreamFactory(_.Resolve<IWorkspace>()),
                slideMeta => new SlideMetaUsage(slideMeta),
                (slideMeta, usage) => usage.Update(slideMeta));

            RegisterUsagePersistence<ITemplateMeta, TemplateMetaUsage, ITemplateUsage, TemplateMetaUsages>(
                builder,
                _ => new TemplateUsageStreamFactory(_.Resolve<IWorkspace>()),
                templateMeta => new TemplateMetaUsage(templateMeta),
                (templateMeta, usage) => usage.Update(templateMeta));

            RegisterUsagePersistence<ITeamSlide, TeamSlideUsage, ITeamSlideUsage, TeamSlideUsages>(
                builder,
                _ => new TeamSlidesUsageStreamFactory(_.Resolve<IWorkspace>()),
                teamSlide => new TeamSlideUsage(teamSlide),
                (teamSlide, usage) => usage.Update(teamSlide));

            RegisterXmlSerializerWrapper<SlideMetaUsage, SlideMetaUsages>(builder);
            RegisterXmlSerializerWrapper<TemplateMetaUsage, TemplateMetaUsages>(builder);
            RegisterXmlSerializerWrapper<TeamSlideUsage, TeamSlideUsages>(builder);
        }

        /// <summary>
        /// Registers one singleton UsagePersistence per item kind, exposed under the interface
        /// usage type rather than the concrete one, which is the shape Usages&lt;TItem, TUsage&gt;
        /// asks for. Its IUsageStreamFactory parameter is produced by the supplied function from
        /// the resolving context. The create and update delegates are matched by type.
        /// </summary>
        private static void RegisterUsagePersistence<TItem, TUsage, TUsageInterface, TUsages>(
            ContainerBuilder builder, 
            Func<IComponentContext, IUsageStreamFactory> usageStreamFactoryFunc,
            Func<TItem, TUsage> usageCreationFunc, 
            Action<TItem, TUsage> usageUpdateAction)
            where TUsage : IUsage, IEquatable<TItem>
            where TUsageInterface : IUsage, IEquatable<TItem>
            where TUsages : List<TUsage>, new()
        {
            builder.RegisterType<UsagePersistence<TItem, TUsage, TUsages>>()
                .WithParameter(new ResolvedParameter((info, context) => info.ParameterType == typeof(IUsageStreamFactory),
                    (info, context) =>
                    {
                        return usageStreamFactoryFunc(context);
                    }))
                .WithParameter(new TypedParameter(typeof(Func<TItem, TUsage>), usageCreationFunc))
                .WithParameter(new TypedParameter(typeof(Action<TItem, TUsage>), usageUpdateAction))
                .As<IUsagePersistence<TItem, TUsageInterface>>()
                .SingleInstance();
        }

        /// <summary>
        /// The serializer is built for TUsages, the named list subclass, while the wrapper is keyed
        /// by List&lt;TUsage&gt;. It is constructed once while the module loads, not on each
        /// resolve.
        /// </summary>
        private static void RegisterXmlSerializerWrapper<TUsage, TUsages>(ContainerBuilder builder)
        {
            builder.RegisterType<XmlSerializerWrapper<List<TUsage>>>()
                .WithParameter(new TypedParameter(typeof(XmlSerializer), new XmlSerializerFactory().CreateSerializer(typeof(TUsages)) ??
                    new XmlSerializer(typeof(TUsages))))
                .AsImplementedInterfaces()
                .SingleInstance();
        }
    }
}
