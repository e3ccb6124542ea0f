/*
 * Base for accept buttons that act on a multi-item selection. It subscribes to the selection's
 * Updated event and calls the subclass's Update on each one, and it shows the padlock whenever the
 * selection reports itself locked.
 */
using System;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal abstract class MultiSelectAcceptButton<T> : AcceptButton
    {
        protected readonly ISelection<T> selection;

        public override bool IsPadlockVisible => selection.IsLocked;

        protected MultiSelectAcceptButton(IExecuter executer, IMetroColorTable colorTable, ISelection<T> selection) : base(executer, colorTable)
        {
            this.selection = selection;

            RegisterForEvents();
        }

        /// <summary>
        /// Detaches the selection handler, so later selection updates no longer reach Update.
        /// </summary>
        public override void Dispose()
        {
            UnregisterForEvents();
        }

        void RegisterForEvents()
        {
            selection.Updated += SelectionOnUpdated;
        }

        void UnregisterForEvents()
        {
            selection.Updated -= SelectionOnUpdated;
        }

        void SelectionOnUpdated(object sender, EventArgs eventArgs)
        {
            Update();
        }

        /// <summary>
        /// Runs on each selection Updated event. The constructor does not call it.
        /// </summary>
        protected abstract void Update();
    }
}
