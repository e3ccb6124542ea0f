/*
 * Builds the product's Autofac container in stages: a root container of start-up components, then
 * lifetime scopes for feature flags, for settings and culture, and finally for the product's main
 * modules. Create runs these stages in a fixed order. It calls StartUpComponentsInitialized after
 * the settings scope is begun and before the main modules are added, then returns the root
 * container. Subclasses plug in through the virtual Register methods and
 * AlwaysPersistSettingsUpdates, and each registration's resolve pipeline gets the shared logging
 * middleware.
 */
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Ioc;
using Zaldaren.Model;
using Zaldaren.UserSettings;
using Zaldaren.UserSettings.Internal;
using Autofac;
using Autofac.Core;

namespace Zaldaren
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public abstract class ProductContainerFactory : ContainerFactoryBase
    {
        private readonly ILogsDirectory logsDirectory;
        private readonly Product product;
        private readonly string productEnumAsString;

        /// <summary>
        /// The only value this class passes to SettingsStartUpModule; it is false unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual bool AlwaysPersistSettingsUpdates => false;

        protected ProductContainerFactory(Product product, ILogsDirectory logsDirectory)
        {
            // The product is kept as text because ProductStartUpModule takes a string, while
            // Internal.StartUpModule takes the enum.
            productEnumAsString = product.ToString();
            this.product = product;
            this.logsDirectory = logsDirectory;
        }

        public override ILifetimeScope Create()
        {
            // This is set before the builder is created, so every component built below sees the
            // value.
            IDE.DesignMode = false;

            try
            {
                var containerBuilder = new ContainerBuilder();
                // The handler runs as each component is registered through this builder and hooks
                // that registration's pipeline build, so modules registered later still get the
                // middleware.
                containerBuilder.ComponentRegistryBuilder.Registered += (_, args) =>
                {
                    args.ComponentRegistration.PipelineBuilding += (_, pipeline) =>
                    {
                        // add the logger context middleware to every registration's resolve pipeline
                        pipeline.Use(LoggerContextMiddleware);
                    };
                };

                containerBuilder.RegisterModule(new InitializableRegistrationModule());

                RegisterStartUpComponents(containerBuilder);

                // Container holds the root. Each BeginLifetimeScope call below is made on it, with
                // the action adding that stage's registrations, and the returned scope is stored
                // in container, each assignment replacing the last.
                Container = containerBuilder.Build();
                container = Container.BeginLifetimeScope(RegisterFeatureFlagComponents);
                container = Container.BeginLifetimeScope(RegisterIntermediateComponents);

                // This runs with the root container after the feature-flag and intermediate scopes
                // are begun but before RegisterComponents runs, so an override can resolve
                // start-up components ahead of the main modules.
                StartUpComponentsInitialized(Container);

                container = Container.BeginLifetimeScope(RegisterComponents);

                NotifyContainerBuilt(Container);

                // Callers get the root container, not the last child scope.
                return Container;
            }
            catch (DependencyResolutionException)
            {
                throw;
            }
        }

        protected virtual void StartUpComponentsInitialized(ILifetimeScope container)
        {
        }

        protected virtual void RegisterStartUpComponents(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterModule(new StartUpModule());

            // PreserveExistingDefaults keeps this null accessor from displacing one registered
            // earlier by StartUpModule, so it only acts as a fallback.
            containerBuilder.RegisterType<NullWorkspaceSettingsAccessor>()
                .As<IWorkspaceSettingsAccessor>()
                .SingleInstance()
                .PreserveExistingDefaults();

            // These modules come after the null accessor, so an IWorkspaceSettingsAccessor
            // registered here becomes the default in its place.
            containerBuilder.RegisterModule(new ProductStartUpModule(productEnumAsString));
            containerBuilder.RegisterModule(new Internal.StartUpModule(product, logsDirectory));
        }

        protected virtual void RegisterIntermediateComponents(ContainerBuilder containerBuilder)
        {
            var module = new SettingsStartUpModule(AlwaysPersistSettingsUpdates);
            // The settings types must be in the module's TypeRegistry before the module is handed
            // to the builder; override RegisterSettingsTypes to change the set.
            RegisterSettingsTypes(module.TypeRegistry);
            containerBuilder.RegisterModule(module);

            containerBuilder.RegisterModule(new CultureStartUpModule());
        }

        protected virtual void RegisterSettingsTypes(ISettingsTypeRegistry typeRegistry)
        {
            // Each settings type is registered under the given string name, and an override that
            // skips base drops all six.
            typeRegistry.RegisterSettingsType<AdvancedSettings>("Advanced");
            typeRegistry.RegisterSettingsType<AiSettings>("Ai");
            typeRegistry.RegisterSettingsType<AuthoringSettings>("Authoring");
            typeRegistry.RegisterSettingsType<GeneralSettings>("General");
            typeRegistry.RegisterSettingsType<PrivacySettings>("Privacy");
            typeRegistry.RegisterSettingsType<UpdatesSettings>("Updates");
        }

        protected virtual void RegisterComponents(ContainerBuilder containerBuilder)
        {
            containerBuilder.RegisterModule(new Zaldaren.Configuration.Module());
            containerBuilder.RegisterModule(new Internal.Module());
            // The flag-following services take the network environment and the privacy setting,
            // which this scope's modules register.
            containerBuilder.RegisterModule(new Internal.FeatureFlagServiceModule());
        }

        private void RegisterFeatureFlagComponents(ContainerBuilder containerBuilder)
        {
            // This is private, so subclasses cannot change this stage. It is distinct from
            // Internal.FeatureFlagServiceModule, which RegisterComponents adds.
            containerBuilder.RegisterModule(new FeatureFlagServiceModule());
        }

        /// <summary>
        /// One static instance is shared by every factory and inserted into every pipeline.
        /// </summary>
        private static readonly SerilogMiddleware LoggerContextMiddleware = new();
    }
}
