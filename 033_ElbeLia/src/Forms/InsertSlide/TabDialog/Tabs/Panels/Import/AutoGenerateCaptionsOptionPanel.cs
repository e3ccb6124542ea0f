/*
 * Shows a single captions checkbox for import and reports its state through
 * ShouldAutoGenerateCaptions. The box starts unchecked. A caller later runs SetInitialCheckedState
 * to apply the saved workspace choice, and the static IsAvailable tells whether the option applies
 * to an import file type.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using ElbeLia.Engagement;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import
{
    public partial class AutoGenerateCaptionsOptionPanel : UserControl
    {
        private static readonly List<ImportFileType> SupportedImportFileTypes = new List<ImportFileType>
        {
            ImportFileType.Storyline,
        };

        private static bool IsAiAssistantAvailable =>
            Features.AiAssistantSubscription.IsAvailable() && !EngagementWindow.StatusTriggersEngagement(Zaldaren.Configuration.Subscriptions.SubscriptionFeatures.AiAssistant.Status);

        public bool ShouldAutoGenerateCaptions => generateClosedCaptionsCheckBox.Checked;

        public AutoGenerateCaptionsOptionPanel()
        {
            InitializeComponent();
            generateClosedCaptionsCheckBox.Checked = false;
        }

        public void SetInitialCheckedState()
        {
            // Checked only when three things hold: the AI assistant is usable, the workspace asks
            // for captions on import, and the settings-dialog flag is off. If any one fails, the
            // box stays unchecked.
            generateClosedCaptionsCheckBox.Checked = IsAiAssistantAvailable && Workspace.GenerateAiCaptionsOnImport && !Workspace.ShowAiAutoGenSettingsDialog;
        }


        public static bool IsAvailable(ImportFileType type)
        {
           return IsAiAssistantAvailable && SupportedImportFileTypes.Contains(type);
        }
    }
}
