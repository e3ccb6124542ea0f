/*
 * A sorting selection that is always visible and whose Enabled follows the given enableable; each
 * time that enableable changes, it raises the base change notification.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class EnableableSortingSelection : SortingSelection
    {
        private readonly IEnableable enableable;

        public override bool Enabled => this.enableable.Enabled;

        public override bool Visible => true;
        public EnableableSortingSelection(IWindowState windowState, ISortingViewOptions viewOptions, IEnableable enableable) : base(windowState, viewOptions)
        {
            this.enableable = enableable;
            this.enableable.EnabledChanged += (sender, args) => this.NotifyEnabledChanged();
        }
    }
}
