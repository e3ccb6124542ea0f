/*
 * Cancelable event arguments for checking an edited label; Label can be changed, and Cancel starts
 * out false.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public sealed class ValidateLabelEditEventArgs : CancelEventArgs
    {
        public string Label { get; set; }

        public ValidateLabelEditEventArgs(string label)
        {
            Label = label;
            Cancel = false;
        }
    }
}
