using System.Drawing;
using Zaldaren.Design.Commands;
using ElbeLia.Controls;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;

namespace ElbeLia.Commands
{
    /// <summary>
    /// Lets the user drag a region of the screen and hands the clipped image to the screenshot popup.
    /// </summary>
    public sealed class ScreenClippingCommand : BaseCommand
    {
        private ScreenClippingCommand()
        {
            Image = SR.GetSharedImage(SharedImages.ScreenClipping);
        }

        /// <summary>
        /// Raised with a copy of the clipped region when the user finished a clipping.
        /// </summary>
        public event ScreenshotSelectedEventHandler ScreenshotSelected;

        public override string Text => Properties.Resources.ScreenAndClipping;

        public override string ToolTipTitle => Properties.Resources.ScreenClippingToolTip;

        protected override void OnExecute(params object[] values)
        {
            Image screenshot = null;
            using (var form = new ScreenshotClippingForm())
            {
                form.Stop += (_, _) => form.Close();
                form.ShowDialog(MainForm);
                if (form.Screenshot != null)
                {
                    // The form disposes its image with itself.
                    screenshot = new Bitmap(form.Screenshot);
                }
            }

            if (screenshot != null)
            {
                ScreenshotSelected?.Invoke(this, new ScreenshotSelectedEventArgs(screenshot));
            }
        }
    }
}
