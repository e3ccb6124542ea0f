/*
 * Builds and shows the application options dialog with a general tab and a features tab, each
 * wrapping its own option control. The private constructor adds both tabs and then fills them from
 * Workspace.AppOptions. SaveState gathers every tab's XML into one document and writes it back to
 * Workspace.AppOptions. The static Show creates a throwaway instance, picks the starting tab and
 * opens the dialog. If the dialog returns true and a tab needs a restart, it asks the user and
 * restarts on a yes; the instance is disposed on return.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Autofac;

namespace Zaldaren.Design.UI.Options
{
    public sealed class AppOptions : DisposableBase, ITabs
    {
        private readonly OptionTab generalOptionTab;
        private readonly OptionTab featureOptionsTab;

        public bool CanClose => true;

        public int ActiveTabIndex { get; set; }

        public TabCollection Tabs { get; private set; } = new TabCollection();

        /// <summary>
        /// Private so instances come only from the static Show. The order tabs are added here is
        /// the order SaveTabsState writes them, and the first tab sets the dialog size in Show.
        /// </summary>
        private AppOptions()
        {
            // Setup the general options tab
            this.generalOptionTab = new OptionTab(Resources.Properties.Resources.General, Zaldaren.Design.Properties.Resources.GeneralAppOptions, Resources.Properties.Resources.General, StockResources.GetImage(StockImages.SoftwareUpdate), new GeneralOptions());
            this.Tabs.Add(this.generalOptionTab);

            this.featureOptionsTab = new OptionTab(Zaldaren.Design.Properties.Resources.FeaturesTabName, Zaldaren.Design.Properties.Resources.FeaturesTabDescription, Zaldaren.Design.Properties.Resources.FeaturesTabName, StockResources.GetImage(StockImages.ClassPlay), new FeatureOptions());
            this.Tabs.Add(this.featureOptionsTab);
            

            // Load this app options tabs last so the workspace variables are set
            this.LoadTabsState(Workspace.AppOptions);
        }

        /// <summary>
        /// Tabs is nulled after disposal, and the null-conditional calls let a repeated call pass
        /// without touching it again.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            this.Tabs?.Dispose();
            this.Tabs = null;
            this.generalOptionTab?.Dispose();
            this.featureOptionsTab?.Dispose();
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        /// <summary>
        /// Writes an indented document whose root "state" element declares the "p" prefix for
        /// urn:proj, and each tab appends its own content in Tabs order. The writer is flushed and
        /// closed before the StringWriter is read, so all output is in the returned string.
        /// </summary>
        public string SaveTabsState()
        {
            using var stringWriter = new StringWriter();
            var writer = new XmlTextWriter(stringWriter) { Indentation = 1, IndentChar = '\t', Formatting = Formatting.Indented };
            writer.WriteStartDocument();
            writer.WriteStartElement("state");
            writer.WriteAttributeString("xmlns", "p", null, "urn:proj");
            foreach (OptionTab tab in this.Tabs)
            {
                tab.SaveState(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();

            return stringWriter.ToString();
        }

        /// <summary>
        /// Each tab gets the same whole string; FeatureOptions.LoadState ignores it and reads its
        /// settings directly.
        /// </summary>
        public void LoadTabsState(string state)
        {
            foreach (OptionTab tab in this.Tabs)
            {
                tab.LoadState(state);
            }
        }

        /// <summary>
        /// Parses the tab XML into an XmlDocument so it can be rewritten through
        /// XmlWorkspaceWriter; LoadXml throws if the tabs produced malformed XML. The result
        /// replaces Workspace.AppOptions.
        /// </summary>
        public void SaveState()
        {
            var state = this.SaveTabsState();
            var doc = new XmlDocument();
            doc.LoadXml(state);

            using var stringWriter = new StringWriter();
            var writer = new XmlWorkspaceWriter(stringWriter);
            doc.WriteContentTo(writer);
            writer.Flush();
            writer.Close();
            Workspace.AppOptions = stringWriter.ToString();
        }

        /// <summary>
        /// A missing tab or control counts as false. FeatureOptions.IsRestartRequired always
        /// returns false, so only the general tab can make this true.
        /// </summary>
        private bool IsRestartRequired()
        {
            var restartRequired = ((GeneralOptions)generalOptionTab?.UserControl)?.IsRestartRequired() ?? false;
            restartRequired = restartRequired || (((FeatureOptions)featureOptionsTab?.UserControl)?.IsRestartRequired() ?? false);
            return restartRequired;
        }

        /// <summary>
        /// Uses the widest tab caption, measured with its icon on the main form's graphics, as the
        /// tab width to keep. The constructor always adds two tabs, so Max has items to work on.
        /// The dialog size comes from the first tab's client area: for 400 by 300 it is 420 plus
        /// TabsWidth wide and 369 high.
        /// </summary>
        private static bool Show(ITabs tabs, ITab defaultTab)
        {
            int preserveTabWidth = 0;
            using (var g = Graphics.FromHwnd(MainFormBase.Current.Handle))
                preserveTabWidth = tabs.Tabs.OfType<ITab>().Max(tab => TabDialog.MeasureTabWidth(tab.Name, g, tab.Icon));

            return TabDialog.ShowDialog(tabs,
                ZaldarenApplication.Icon,
                StockResources.GetString("AppOptions"),
                string.Format(Resources.Properties.Resources.AppOptionsHelpLink, Windows.Forms.Instances.EnvironmentSettings.ApplicationTitle),
                StockResources.GetString("AppOptions"),
                Resources.Properties.Resources.AppOptionsDescription,
                ref defaultTab,
                false,
                new Size(tabs.Tabs[0].UI.ClientSize.Width + TabDialog.TabsWidth + 20, tabs.Tabs[0].UI.ClientSize.Height + 69),
                false,
                false,
                null,
                true,
                preserveTabWidth);
        }

        public static bool Show(TabNames tabName)
        {
            using var appOptions = new AppOptions();
            // Any value other than Features opens the General tab.
            ITab defaultTab = tabName == TabNames.Features ? appOptions.featureOptionsTab : appOptions.generalOptionTab;
            var saved = Show(appOptions, defaultTab);
            // Short-circuit order means the restart prompt appears only after a true dialog result
            // and a required restart. The restart runs only if the prompt returns true.
            if (saved && appOptions.IsRestartRequired() && ContainerFactoryBase.Container.Resolve<IFeatureRestartPrompt>().PromptForRestart(null))
                ContainerFactoryBase.Container.Resolve<IApplicationRestarter>().SaveAndRestart(false);

            return saved;
        }

        public static bool Show() => Show(TabNames.General);

        public enum TabNames
        {
            General,
            Features
        }
    }
}
