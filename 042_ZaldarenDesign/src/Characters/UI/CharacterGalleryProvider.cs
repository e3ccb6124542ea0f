/*
 * Fills a ribbon popup gallery with the buttons for one character configuration and relays button
 * clicks as a typed Selected event. Each PopulateGallery call decides whether the current items
 * are stale, then snapshots the configuration and its download state. It refills the gallery if
 * empty, sizes the viewport and selects the button matching the live configuration. Buttons are
 * built once per fill and kept until Clear. A character that is not downloaded gets a single
 * unavailable button instead of the subclass's buttons.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Zaldaren.Design.Characters.UI
{
    internal abstract class CharacterGalleryProvider<T> : DisposableBase, ICharacterGalleryProvider<T>, ICharacterSelectionNotifier
        where T : ICharacterConfiguration
    {
        #region Constants

        /// <summary>
        /// Viewport used while the gallery shows only the unavailable button.
        /// </summary>
        private static readonly Size InvalidViewportSize = new Size(220, 110);

        #endregion

        #region Fields

        /// <summary>
        /// Lazily built list; null means the next Buttons read rebuilds it.
        /// </summary>
        private IEnumerable<ICharacterGalleryButton> buttons;
        
        protected T characterConfiguration;
        /// <summary>
        /// Download state at the last StoreState, compared with the live state to notice a download
        /// that finished or disappeared between popups.
        /// </summary>
        private bool wasInvalid;

        protected readonly Func<T> getCurrentConfigurationFunc;
        private readonly Func<IImageContainer> unavailableImageFunc;
        protected readonly ICharacterFactory characterFactory;
        protected readonly ICharacterGalleryButtonFactory buttonFactory;
        protected readonly ICharacterConfigurationFactory configurationFactory;
        private readonly IRibbonPopupGalleryWrapper galleryWrapper;
        private readonly Size galleryViewportSize;
        private readonly int buttonContentSize;

        #endregion

        #region Events

        public event EventHandler<EventArgs<T>> Selected;

        #endregion

        #region Properties

        public RibbonPopupGallery Gallery
        {
            get { return this.galleryWrapper.Gallery; }
        }

        protected int ButtonContentSize
        {
            get { return this.buttonContentSize; }
        }

        protected virtual bool IsObsolete
        {
            get { return this.wasInvalid != this.IsInvalid; }
        }

        private bool IsInvalid
        {
            // Uses the configuration snapshot, not the live one, so it only has meaning after
            // StoreState has run once.
            get { return !this.characterFactory.Library.IsDownloaded(this.characterConfiguration.CharacterId); }
        }

        private bool IsEmpty
        {
            get { return this.galleryWrapper.ItemCount == 0; }
        }

        private bool NeedToClear
        {
            // !IsEmpty is tested first: on the first popup the gallery is empty and no snapshot
            // exists, so IsObsolete and IsInvalid are not evaluated. A filled unavailable gallery
            // is always cleared, so its message is rebuilt at each popup. Example: the last popup
            // had the character not downloaded (wasInvalid true). Once it is downloaded, IsInvalid
            // is false and IsObsolete is true, so the gallery is refilled with real buttons.
            get { return !this.IsEmpty && (this.IsObsolete || this.IsInvalid); }
        }

        private IEnumerable<ICharacterGalleryButton> Buttons
        {
            get
            {
                // ToList fixes the sequence so the fill and SelectButton see the same button
                // instances.
                return buttons ?? (buttons = this.IsInvalid
                    ? new List<ICharacterGalleryButton> { this.buttonFactory.CreateCharacterUnavailableButton(this.characterConfiguration, this.unavailableImageFunc()) }
                    : this.CreateButtons().ToList());
            }
        }

        #endregion

        #region Initialization

        protected CharacterGalleryProvider(
            Func<T> getCurrentConfigurationFunc,
            Func<IImageContainer> unavailableImageFunc,
            ICharacterFactory characterFactory,
            ICharacterGalleryButtonFactory buttonFactory,
            ICharacterConfigurationFactory configurationFactory,
            IRibbonPopupGalleryWrapper galleryWrapper,
            Size galleryViewportSize,
            int buttonContentSize)
        {
            this.getCurrentConfigurationFunc = getCurrentConfigurationFunc;
            this.unavailableImageFunc = unavailableImageFunc;
            this.characterFactory = characterFactory;
            this.buttonFactory = buttonFactory;
            this.configurationFactory = configurationFactory;
            this.galleryWrapper = galleryWrapper;
            this.galleryViewportSize = galleryViewportSize;
            this.buttonContentSize = buttonContentSize;
        }

        #endregion

        #region Methods

        protected override void DisposeManagedResources()
        {
            this.galleryWrapper.Dispose();
        }

        protected override void DisposeUnmanagedResources()
        {
        }
 
        public void PopulateGallery()
        {
            if (this.NeedToClear)
                this.Clear();

            // Must come before the fill, since Buttons and IsInvalid read the snapshot stored
            // here.
            this.StoreState();

            if (this.IsEmpty)
            {
                using (new WaitCursor())
                {
                    foreach (ICharacterGalleryButton button in Buttons)
                    {
                        this.galleryWrapper.AddItem(button);
                    }
                }

                this.galleryWrapper.Visible = !this.IsEmpty;
            }

            this.galleryWrapper.SetViewportSize(this.IsInvalid ? InvalidViewportSize : this.galleryViewportSize);

            SelectButton();
        }

        private void StoreState()
        {
            this.characterConfiguration = this.getCurrentConfigurationFunc();
            this.wasInvalid = this.IsInvalid;
        }

        private void Clear()
        {
            this.galleryWrapper.ClearItems();
            buttons = null;
        }

        private void SelectButton()
        {
            bool selected = false;
            // Reads the configuration afresh rather than using the snapshot. Only the first
            // matching button is selected; every other button, including later matches, is
            // deselected.
            T configuration = this.getCurrentConfigurationFunc();

            foreach (ICharacterGalleryButton button in Buttons)
            {
                if (!selected && button.Matches(configuration))
                {
                    button.Select();
                    selected = true;
                }
                else
                {
                    button.Deselect();
                }
            }
        }

        protected abstract IEnumerable<ICharacterGalleryButton> CreateButtons();

        #endregion

        public void NotifySelected(ICharacterConfiguration selectedCharacterConfiguration)
        {
            // The cast throws InvalidCastException if a button reports a configuration that is not
            // a T.
            OnSelected(new EventArgs<T>((T)selectedCharacterConfiguration));
        }

        private void OnSelected(EventArgs<T> eventArgs)
        {
            // Copying the handler first avoids a race with an unsubscribe between the null check
            // and the call.
            EventHandler<EventArgs<T>> handler = this.Selected;
            if (handler != null)
                handler(this, eventArgs);
        }
    }
}
