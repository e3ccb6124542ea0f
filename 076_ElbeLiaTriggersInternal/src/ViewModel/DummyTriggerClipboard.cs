/*
 * Implements the trigger clipboard, paste and copy interfaces as a no-op: capability checks and
 * pastes return false, and commands do nothing.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class DummyTriggerClipboard : ITriggerClipboard, IPasteHandler, ICopyHandler
    {
        /// <summary>
        /// Getter-only with no initializer, so these three flags stay false for the object's
        /// lifetime.
        /// </summary>
        public bool CanCopy { get; }

        public bool CanCut { get; }

        public bool CanDuplicate { get; }

        public bool CanPaste(IDataObject dataObject, ISlideBase destinationSlide)
        {
            return false;
        }

        public bool Paste(IDataObject dataObject, ISlideBase destinationSlide, bool pasteInPlace)
        {
            return false;
        }

        public bool CanPasteConditions()
        {
            return false;
        }

        public void Paste()
        {
        }

        public void PasteConditions()
        {
        }

        public void CopySelected()
        {
        }

        /// <summary>
        /// Explicit implementation, reachable only through an ICopyHandler reference.
        /// </summary>
        void ICopyHandler.Copy()
        {
        }

        public (bool Paste, bool PasteConditions) IsPasteButtonEnabled { get; } = (false, false);
        /// <summary>
        /// Each instance gets its own subject, and this class never publishes to it, so subscribers
        /// receive nothing.
        /// </summary>
        public IObservable<System.Reactive.Unit>  WhenClipboardUpdated { get; } =
            new System.Reactive.Subjects.Subject<System.Reactive.Unit>();
    }
}
