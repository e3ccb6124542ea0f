/*
 * A templates zoom level whose Enabled follows the supplied enableable. It re-raises that object's
 * EnabledChanged and passes its settings to the base class.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    sealed class ZoomLevel : Internal.ZoomLevel
    {
        readonly IEnableable enableable;

        public override bool Enabled { get { return enableable.Enabled; } }

        public ZoomLevel(ISettings settings, IEnableable enableable) : base(settings)
        {
            this.enableable = enableable;

            enableable.EnabledChanged += (sender, args) => { NotifyEnabledChanged(); };
        }
    }
}
