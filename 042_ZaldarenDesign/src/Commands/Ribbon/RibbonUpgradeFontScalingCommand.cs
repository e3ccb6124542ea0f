/*
 * Debug-build command that calls UpgradeFontScaling on the current project. It stays visible and
 * enabled only in debug builds while that project does not yet use the new font scaling.
 */
using Zaldaren.Configuration;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonUpgradeFontScalingCommand : BaseCommand
    {
        public override string Text =>  "Upgrade Font Scaling (Debug)";

        public override string ToolTipTitle { get; }

        protected override void OnExecute(params object[] values)
        {
            ProjectProvider.Current.UpgradeFontScaling();
        }

        protected override void OnUpdate()
        {
            this.Visible = this.Enabled = BuildConfiguration.IsDebug && !ProjectProvider.Current.UseNewFontScaling;
        }
    }
}
