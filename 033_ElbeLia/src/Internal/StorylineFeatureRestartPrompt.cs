/*
 * Shows an information box with OK/Cancel results and the captions "Restart now" and "Later", then
 * reports whether the user chose to restart.
 */
namespace ElbeLia.Internal
{
    using Zaldaren.Design;
    using ElbeLia.Properties;
    using Resources = ElbeLia.Properties.Resources;
    using Zaldaren.Windows.Forms;

    internal sealed class StorylineFeatureRestartPrompt : IFeatureRestartPrompt
    {
        public bool PromptForRestart(
            System.Windows.Forms.IWin32Window owner = null)
        {

            // With no owner passed, the shared MessageBoxEx.Owner is used instead. The size
            // argument fixes the width at 700 and passes int.MaxValue as the height.
            var result = Zaldaren.Windows.Forms.MessageBoxEx.Show(
                        owner ?? MessageBoxEx.Owner,
                        Resources.StorylineNeedsToRestart,
                        Resources.RestartStoryline,
                        System.Windows.Forms.MessageBoxButtons.OKCancel,
                        System.Windows.Forms.MessageBoxIcon.Information,
                        new[] { Resources.RestartNow, Resources.Later },
                        false,
                        null,
                        new System.Drawing.Size(700, int.MaxValue));

            // Any result other than OK returns false.
            return result == System.Windows.Forms.DialogResult.OK;
        }
    }
}
