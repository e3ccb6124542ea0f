using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using Xunit;
using Zaldaren.Model;
using Zaldaren.Tests.Foundation;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Tests.WindowsForms
{
    /// <summary>
    /// The splash as the toolkit's module registers it for a program that names its main form and
    /// splash background; the product information comes from the product container.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public class SplashTests
    {
        private readonly ProductContainerFixture fixture;

        public SplashTests(ProductContainerFixture fixture) => this.fixture = fixture;

        private static Stream Background()
        {
            var stream = new MemoryStream();
            using (var bitmap = new Bitmap(650, 400))
                bitmap.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return stream;
        }

        private static Form OpenSplash() =>
            Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Name == "SplashForm");

        private static string ReadStatus(Form splash) =>
            (string)splash.Invoke(new Func<string>(() => splash.Controls["metroLabelStatus"].Text));

        [Fact]
        public void SplashShowsUpdatesItsStatusAndHides()
        {
            fixture.Container.Resolve<IProductInformation>();
            // Splash.Show waits until the splash is activated; under Xvfb only this activates it.
            using var windowManager = new WindowManager();
            // The settings the module's EnvironmentSettings reads (nothing in the toolkit registers them yet).
            using (var scope = fixture.Container.BeginLifetimeScope(builder =>
            {
                builder.RegisterType<Zaldaren.Windows.Forms.Configuration.FileEnvironmentSettings>().AsImplementedInterfaces().SingleInstance();
                builder.RegisterType<WorkspaceStoreFactory>().AsImplementedInterfaces().SingleInstance();
                builder.RegisterModule(new IntermediateModule(typeof(Form), Background));
            }))
            {
                var splash = scope.Resolve<ISplash>();
                var closed = new System.Threading.ManualResetEventSlim();
                Splash.Closed += closed.Set;

                Assert.True(System.Threading.Tasks.Task.Run(() => splash.Show("Loading the project")).Wait(TimeSpan.FromSeconds(20)));
                Form form = OpenSplash();
                Assert.NotNull(form);
                Assert.True((bool)form.Invoke(new Func<bool>(() => form.Visible)));
                Assert.Equal("Loading the project", ReadStatus(form));

                splash.UpdateStatus("Opening the slides");
                Assert.Equal("Opening the slides", ReadStatus(form));

                splash.Hide();
                Assert.True(closed.Wait(TimeSpan.FromSeconds(10)));
                Assert.Null(OpenSplash());
                Splash.Closed -= closed.Set;
            }
        }

        [Fact]
        public void SplashShownAgainHidesAgain()
        {
            SplashShowsUpdatesItsStatusAndHides();
            SplashShowsUpdatesItsStatusAndHides();
        }
    }
}
