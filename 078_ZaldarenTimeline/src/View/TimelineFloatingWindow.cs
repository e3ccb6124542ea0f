/*
 * Creates a floating window with one added custom caption button and forwards that button's action
 * to the command passed to the factory. Instances come only from CreateTimelineFloatingWindow,
 * which sets the owner, caption text, an empty unset size and equal header heights.
 */
using Zaldaren.Timeline.Properties;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Timeline.View
{
    internal sealed class TimelineFloatingWindow : FloatingWindow
    {
        private readonly ICommand command;
        /// <summary>
        /// Private, so every instance is built and configured through CreateTimelineFloatingWindow.
        /// </summary>
        private TimelineFloatingWindow(ICommand command)
        {
            this.command = command;
            AddCustomCaptionButton(new MetroOnlyShowObjectsAtPlayheadButton(this, command, MetroCaptionButtonStyle.Bullhorn));
        }

        protected override int CustomButtonAutoPopDelay { get => 10000; }

        protected override void HandleCustomButton()
        {
            // A null command makes the custom button do nothing.
            command?.Execute();
        }

        public static TimelineFloatingWindow CreateTimelineFloatingWindow(Form owner, string windowText, ICommand command)
        {
            TimelineFloatingWindow win = new TimelineFloatingWindow(command);
            win.Owner = owner;
            win.Text = windowText;
            // Starts from an empty size with IsSizeSet false.
            win.Size = Size.Empty;
            win.IsSizeSet = false;
            // Title and total header heights are both 42.
            win.HeaderTitleHeight = 42;
            win.HeaderTotalHeight = 42;

            return win;
        }

        protected override bool ShowBorderEffects => false;
    }
}
