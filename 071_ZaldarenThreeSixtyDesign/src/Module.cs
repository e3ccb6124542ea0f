/*
 * Configures the Autofac container for the design layer. It pulls in a base module, then registers
 * concrete types against their interfaces. Most are single instances shared for the container's
 * lifetime, while a few, such as the API diagnostics and product progress bars, are created anew
 * on each resolve. Two registrations build their objects by hand: the tray icon, sized from system
 * metrics, and an HTTP client with fixed limits for route discovery. The products registration
 * also hooks activation so that dependents are wired up before the products object initializes
 * itself.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment.Internal;
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.ThreeSixty.Design.Logging.ViewModel;
using Zaldaren.ThreeSixty.Design.Properties;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.Wpf;
using Autofac;

namespace Zaldaren.ThreeSixty.Design
{
    using Resources = global::Zaldaren.ThreeSixty.Design.Properties.Resources;
    public sealed class Module : global::Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterModule(new MinimalModule());

            builder.RegisterType<ManualResetEventWrapper>().As<IManualResetEvent>();

            builder.Register(_ =>
            {
                // Small-icon width and height can differ, so taking the larger gives a square
                // size; for example, 16 and 20 yield a 20 by 20 icon.
                int iconSize = Math.Max(user32.GetSystemMetrics(SystemMetric.SM_CXSMICON), user32.GetSystemMetrics(SystemMetric.SM_CYSMICON));

                var icon = new global::System.Drawing.Icon(Resources.NotificationIcon, iconSize, iconSize);

                return new NotifyIconWrapper(global::Zaldaren.Wpf.Properties.Resources.Landara, icon);
            }
            ).As<INotifyIcon>().SingleInstance();

            builder.RegisterType<ExportLogsDialog>().As<IExportLogsDialog>().SingleInstance();
            builder.RegisterType<TaskFactoryWrapper>().As<ITaskFactory>().SingleInstance();
            builder.RegisterType<ApiGroupDefinitionProvider>().As<IApiGroupDefinitionProvider>().SingleInstance();
            builder.RegisterType<ApiDiagnostic>().As<IApiDiagnostic>();
            builder.RegisterType<ApiDiagnosticGroup>().As<IApiDiagnosticGroup>();
            builder.RegisterType<Zaldaren.ThreeSixty.App.ViewModel.Internal.ApiDiagnosticProvider>().As<IApiDiagnosticProvider>().SingleInstance();
            builder.Register(_ =>
            {
                // Redirects are not followed and cookies are not stored, so each response is
                // handled exactly as the server sent it.
                var httpClient = new global::System.Net.Http.HttpClient(new global::System.Net.Http.HttpClientHandler()
                {
                    AllowAutoRedirect = false,
                    UseCookies = false
                });

                httpClient.Timeout = TimeSpan.FromSeconds(5);
                // Buffered responses are capped at 1,048,576 bytes; HttpClient fails a read that
                // exceeds this, just as it fails one that runs past the five-second timeout.
                httpClient.MaxResponseContentBufferSize = 1 * 1024 * 1024; // 1 MB

                return new WharfRouteDiscovery(httpClient);
            }).As<IWharfRouteDiscovery>().SingleInstance();
            builder.RegisterType<ToastNotifier>().As<ITrayNotifier>().SingleInstance();
            builder.RegisterType<NotificationSetting>().As<INotificationSetting>().SingleInstance();
            builder.RegisterType<DiagnosticsDialogViewModel>().As<IDiagnosticsDialogViewModel>().SingleInstance();

            builder.RegisterType<LegacyFeedbackViewModel>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<NotifiableProductFactory>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<SelfUpdatingProductInstaller>().As<ISelfUpdatingProductInstaller>().SingleInstance();
            builder.RegisterType<ProductInstaller>().As<IProductInstaller>().SingleInstance();
            builder.RegisterType<ProductProgressBar>().AsImplementedInterfaces();
            builder.RegisterType<ProductUninstallNotifier>().AsImplementedInterfaces().SingleInstance();
            builder.RegisterType<Products>().AsImplementedInterfaces().SingleInstance().OnActivated(args =>
            {
                // When in-app updates are off, neither the dependents nor the products object are
                // initialized, but the instance is still returned to whoever resolved it.
                if (!args.Context.Resolve<IThreeSixtyDeploymentSettings>().AreInAppUpdatesEnabled)
                {
                    return;
                }

                // Every registered dependent is handed the instance first, and only then is the
                // instance's own Initialize called; as a single instance, this activation runs
                // once.
                foreach (IProductsDependent productsDependent in args.Context.Resolve<IEnumerable<IProductsDependent>>())
                {
                    productsDependent.Initialize(args.Instance);
                }

                args.Instance.Initialize();
            });
        }
    }
}
