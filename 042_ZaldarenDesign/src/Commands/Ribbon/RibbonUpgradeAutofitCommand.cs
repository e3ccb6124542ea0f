/*
 * Feature-gated command that upgrades the current project to the new autofit behaviour after the
 * user confirms a dialog. It sets the upgraded flag and saves a backup. If the backup succeeds, it
 * switches rendering to Dynamic, runs UpgradeAutofit and invalidates the stage; if the backup
 * fails, the flag is set back to false. OnUpdate hides the command once the project uses the new
 * autofit defaults.
 */
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonUpgradeAutofitCommand : FeatureCommand
    {
        public override string Text => Properties.Resources.UpgradeAutofit;
        public override string ToolTipTitle => Properties.Resources.UpgradeAutofitTooltip;

        public override IFeature Feature => Features.AutofitImprovements;

        private RibbonUpgradeAutofitCommand()
        {
            this.Events = ProjectEvent.CurrentProjectChanged;
        }


        protected override IDictionary<string, object> CreateEndAnalyticsProperties()
        {
            var analyticsProperties = base.CreateEndAnalyticsProperties();
            // Records whether the project now uses the new autofit defaults; this reads Project
            // without a null check.
            analyticsProperties.Add("autofit-upgrade-completed", Project.UseNewAutofitDefaults);
            return analyticsProperties;
        }
        

        protected override void OnExecute(params object[] values)
        {
            using(var dialog = new ConfirmAutofitUpgradeDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Changes made inside this block are not recorded as undo steps.
                    using (CommandBase.UndoManager.DisableUndoRegistration())
                    {
                        using (new WaitCursor())
                        {
                            // Set before the backup and cleared in the else branch, so a failed
                            // backup leaves the flag false and the project unconverted.
                            Project.AutofitSettingsUpgraded = true;
                            if (ProjectFile.SaveBackup(Zaldaren.Resources.Properties.Resources.LocalizedBackupAppendage))
                            {
                                Project.RenderingEngineType = RenderingEngineType.Dynamic;
                                Project.UpgradeAutofit();
                                // The stage is invalidated only when one exists.
                                Stage?.Invalidate();
                            }
                            else
                            {
                                Project.AutofitSettingsUpgraded = false;
                            }
                        }                        
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            this.Visible = this.Enabled = this.Feature.IsAvailable() && Project != null && !Project.UseNewAutofitDefaults;
        }
    }
}
