/*
 * Shows the compression dialog on a copy of the current settings string and returns the edited
 * copy only if the user confirms with OK; otherwise returns the original unchanged.
 */
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;

namespace ElbeLia.Publish;

internal sealed class PublishCompressionSettingsProvider : IPublishCompressionSettingsProvider {
    public string GetPublishCompressionSettings(string currentSettings) {
        string settings = currentSettings;
        if (EnhancedPublishCompressionControl.ShowPublishCompression(ref settings) == DialogResult.OK) {
            return settings;
        }

        return currentSettings;
    }
}
