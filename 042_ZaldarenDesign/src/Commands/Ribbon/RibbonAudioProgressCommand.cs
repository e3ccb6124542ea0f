/*
 * Ribbon command that hosts an audio progress bar as its ribbon widget. It has empty text and
 * tooltip, and both execute and update do nothing. The bar is created on first request and
 * disposed with the command.
 */
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Ribbon.Items;
using Zaldaren.Resources.Properties;


namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAudioProgressCommand : BaseCommand, IRibbonWidgetCommand
    {
        /// <summary>
        /// Created lazily by ProgressBar and released in Dispose.
        /// </summary>
        private AudioProgressBar progressbar;

        internal RibbonAudioProgressCommand()
        {
        }

        public override string Text
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return string.Empty;
            }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
        }

        public AudioProgressBar ProgressBar
        {
            get
            {
                // The first access creates the bar, and later accesses return the same instance.
                return progressbar ?? (progressbar = new AudioProgressBar());
            }
        }

        public WidgetBase Widget
        {
            get
            {
                // The ribbon receives the same bar instance as ProgressBar, so both refer to one
                // control.
                return this.ProgressBar;
            }
        }

        /// <summary>
        /// The bar is disposed only if it was ever created, then cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (progressbar != null)
                {
                    progressbar.Dispose();
                    progressbar = null;
                }
            }
        }
    }
}
