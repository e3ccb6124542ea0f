/*
 * Ribbon command that opens a third-party notice HTML page kept in a Licenses folder beside the
 * executing assembly. Its caption and tooltip come from localized resources, and its image is the
 * shared help icon.
 */
using System.IO;
using System.Reflection;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Shortcut = System.Windows.Forms.Shortcut;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonThirdPartyNoticeCommand : BaseCommand
    {
        public override string Text => Properties.Resources.ThirdPartyNoticeCommandText;

        public override string ToolTipTitle => Properties.Resources.ThirdPartyNoticeCommandToolTipText;

        private const string ThirdPartyLicensesFolder = "Licenses";
        private const string ThirdPartyNoticeFile = "ThirdPartyNoticeStoryline.html";

        internal RibbonThirdPartyNoticeCommand()
        {
            this.QuickAccessKey = "TP";
            this.Shortcut = Shortcut.None;
            this.Image = StockResources.GetSharedImage(StockImages.Help);
        }

        protected override void OnExecute(params object[] values)
        {
            // The path is built from the folder of the executing assembly, so the Licenses folder
            // must be deployed next to that assembly. An assembly loaded from folder X resolves to
            // X\Licenses\ThirdPartyNoticeStoryline.html.
            string licensesFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ThirdPartyLicensesFolder, ThirdPartyNoticeFile);

            CommonUtils.OpenLink(licensesFilePath);
        }

        /// <summary>
        /// Left empty, so Enabled and Visible keep whatever values they already hold.
        /// </summary>
        protected override void OnUpdate()
        {
            
        }
    }
}
