/*
 * View-model tile for one library character meta. Its download state comes from an IMetaItemState
 * that it subscribes to on construction and disposes along with itself. A state change re-runs
 * selection for a selected tile, then raises StateChanged and the base update notification;
 * download progress raises only the update. The context menu, the indicator click and Select all
 * branch on the same State, and the item enumerates the meta's filter values so collections can
 * filter on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    internal sealed class CharacterMetaItem : CachedItem, IMetaItem<ICharacterMeta>
    {
        public event EventHandler StateChanged;

        private bool disposed;
        private readonly ICharacterLibrary characterLibrary;
        private readonly ISelection selection;
        private readonly ILocalizer localizer;
        private readonly IMetaItemState metaItemState;
        private readonly IUrlHandler urlHandler;
        public ICharacterMeta Meta { get; }

        public State State => metaItemState.State;
        public int ProgressPercent => metaItemState.ProgressPercent;

        /// <summary>
        /// Only Unavailable and Error let the indicator act, which are the two states in which the
        /// executer starts a download.
        /// </summary>
        public bool CanExecuteOnIndicatorClick => State == State.Unavailable || State == State.Error;

        /// <summary>
        /// Built anew on every read. Each key is a localized label, and each value pairs an enabled
        /// flag with its action. Each goto case Locked jumps to the empty break, so a state gets
        /// only its own entry: Downloading yields just Cancel, and Locked yields an empty menu.
        /// </summary>
        public Dictionary<string, Tuple<bool, Action>> ContextMenu
        {
            get
            {
                var contextMenu = new Dictionary<string, Tuple<bool, Action>>();

                switch (this.State)
                {
                    case State.Available:
                        // Remove stays listed even when the library refuses removal, but it is
                        // then disabled and its action does nothing.
                        contextMenu.Add(
                            localizer.GetLocalization(nameof(Resources.ResourceKeys.RemoveFromLibrary)),
                            Tuple.Create(characterLibrary.CanRemove(Meta.Id), characterLibrary.CanRemove(Meta.Id) ? (Action)(() =>
                            {
                                characterLibrary.Remove(Meta.Id);
                            }) : () =>
                            {
                            }));
                        goto case State.Locked;
                    case State.Unavailable:
                        contextMenu.Add(localizer.GetLocalization(nameof(Resources.ResourceKeys.Download)), Tuple.Create<bool, Action>(true, StartDownload));
                        goto case State.Locked;
                    case State.Downloading:
                        contextMenu.Add(localizer.GetLocalization(nameof(Resources.ResourceKeys.Cancel)), Tuple.Create<bool, Action>(true, CancelDownload));
                        goto case State.Locked;
                    case State.Error:
                        contextMenu.Add(localizer.GetLocalization(nameof(Resources.ResourceKeys.Retry)), Tuple.Create<bool, Action>(true, StartDownload));
                        goto case State.Locked;
                    case State.Locked:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return contextMenu;
            }
        }

        public override bool DrawBorder => false;
        /// <summary>
        /// A null current selection counts as not selected.
        /// </summary>
        public override bool Selected => selection.Current?.Equals(Meta) ?? false;

        public CharacterMetaItem(IExecuter executer, IBitmapPrimitiveProvider bitmapPrimitiveProvider,
            ICharacterLibrary characterLibrary, ISelection selection, ICharacterMeta characterMeta, ILocalizer localizer,
            IMetaItemState metaItemState, IUrlHandler urlHandler)
            : base(executer, bitmapPrimitiveProvider)
        {
            this.characterLibrary = characterLibrary;
            this.selection = selection;
            Meta = characterMeta;
            this.localizer = localizer;
            this.metaItemState = metaItemState;
            this.urlHandler = urlHandler;

            RegisterForEvents();
        }

        /// <summary>
        /// base.Dispose runs on every call, while the flag limits the unsubscription and the state
        /// disposal to the first call.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (disposed)
            {
                return;
            }

            UnregisterForEvents();
            metaItemState.Dispose();
            disposed = true;
        }

        protected override string GetDisplayText()
        {
            // Meta.Name is passed as a localization key, not shown as it is.
            return localizer.GetLocalization(Meta.Name);
        }

        /// <summary>
        /// A downloaded character becomes the current character by id; any other character is added
        /// to the selection as a meta.
        /// </summary>
        public override void Select()
        {
            if (this.State == State.Available)
            {
                selection.SetCharacter(Meta.Id);
            }
            else
            {
                selection.Add(Meta);
            }
        }

        private void StartDownload()
        {
            characterLibrary.CreateDownload(Meta.Id);
        }

        private void CancelDownload()
        {
            characterLibrary.CancelDownload(Meta.Id);
        }

        private void RegisterForEvents()
        {
            metaItemState.StateChanged += MetaItemStateOnStateChanged;
            metaItemState.DownloadProgressed += MetaItemStateOnDownloadProgressed;
        }

        private void UnregisterForEvents()
        {
            metaItemState.StateChanged -= MetaItemStateOnStateChanged;
            metaItemState.DownloadProgressed -= MetaItemStateOnDownloadProgressed;
        }

        private void MetaItemStateOnStateChanged(object sender, EventArgs eventArgs)
        {
            // Select branches on State, so running it again after a change moves a selected tile
            // from selection.Add to SetCharacter once its download becomes Available. The
            // IsInitialized check skips this before the selection is set up.
            if (selection.IsInitialized && Selected)
            {
                Select();
            }

            NotifyStateChanged();
            NotifyUpdated();
        }

        private void MetaItemStateOnDownloadProgressed(object sender, EventArgs eventArgs)
        {
            NotifyUpdated();
        }

        private void NotifyStateChanged()
        {
            OnStateChanged(EventArgs.Empty);
        }

        private void OnStateChanged(EventArgs args)
        {
            StateChanged?.Invoke(this, args);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// These are the values that Characters hands out through its filter-value enumerator.
        /// </summary>
        public IEnumerator<IFilterValueReference> GetEnumerator()
        {
            return Meta.FilterValues.GetEnumerator();
        }
    }
}
