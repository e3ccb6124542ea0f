using System.Linq;
using Autofac;
using System.Windows.Forms;
using Xunit;
using Zaldaren.Configuration;
using Zaldaren.Design.UI.Options;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class OptionsDialogTests
    {
        private readonly ProductContainerFixture fixture;

        public OptionsDialogTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // The Options dialog over the main window: a setting changed on its General tab is saved by
        // OK and left as it was by Cancel.
        [Fact]
        public void OkSavesTheAutoRecoverSettingAndCancelLeavesIt()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var settings = Zaldaren.Windows.Forms.Instances.EnvironmentSettings;
                var saved = settings.AutoRecover;
                var savedLicensor = Zaldaren.Licensing.Instances.Licensor;
                var savedAnalytics = Zaldaren.Instances.Analytics;
                // As the program's start sets them: the licensing module's licensor (the dialog asks
                // it whether updates are checked) and the analytics that the tabs report changes to.
                Zaldaren.Licensing.Instances.Licensor = new Zaldaren.Licensing.Internal.Subscription.Licensor(null);
                Zaldaren.Instances.Analytics = ContainerFactoryBase.Container.Resolve<Zaldaren.Model.ILegacyAnalytics>();
                try
                {
                    Assert.True(ChangeAutoRecover(DialogResult.OK));
                    Assert.Equal(!saved, settings.AutoRecover);

                    Assert.False(ChangeAutoRecover(DialogResult.Cancel));
                    Assert.Equal(!saved, settings.AutoRecover);
                }
                finally
                {
                    Zaldaren.Licensing.Instances.Licensor = savedLicensor;
                    Zaldaren.Instances.Analytics = savedAnalytics;
                    settings.AutoRecover = saved;
                }
            });
        }

        private static bool ChangeAutoRecover(DialogResult result)
        {
            WindowsFormsThread.DialogFailure = null;
            WindowsFormsThread.WhenOpen<Zaldaren.Windows.Forms.TabDialog>(dialog =>
            {
                var box = (CheckBox)dialog.Controls.Find("checkBoxAutoRecover", true).Single();
                box.Checked = !box.Checked;
                dialog.DialogResult = result;
            });
            var saved = AppOptions.Show();
            Assert.Null(WindowsFormsThread.DialogFailure);
            return saved;
        }
    }
}
