/*
 * Insert button for stock media that stays enabled only while the selection is non-empty. It
 * listens to the selection's Updated event, recomputes Enabled each time and then raises its own
 * update. It never shows a padlock.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class StockMediaAcceptButton : AcceptButton
    {
        private readonly ISelection<IStockMedia> selection;

        public override bool IsPadlockVisible => false;

        public StockMediaAcceptButton(IExecuter executor, ISelection<IStockMedia> selection, IMetroColorTable metroColorTable)
            : base(executor, metroColorTable)
        {
            this.selection = selection;
            DisplayText = Resources.Properties.Resources.Insert;
            RegisterForEvents();
            // Sets the initial enabled state, since no selection event may arrive before the
            // button is first shown.
            Update();
        }

        /// <summary>
        /// Only detaches from the selection; the base Dispose is not called.
        /// </summary>
        public override void Dispose()
        {
            UnregisterFromEvents();
        }

        private void RegisterForEvents()
        {
            selection.Updated += SelectionUpdated;
        }

        private void UnregisterFromEvents()
        {
            selection.Updated -= SelectionUpdated;
        }

        private void SelectionUpdated(object sender, System.EventArgs args)
        {
            Update();
        }

        private void Update()
        {
            Enabled = !selection.IsEmpty;
            NotifyUpdated();
        }
    }
}
