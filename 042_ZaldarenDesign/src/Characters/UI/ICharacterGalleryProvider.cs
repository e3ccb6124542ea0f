/*
 * Declares a disposable provider of a ribbon popup gallery, typed by configuration kind, that
 * populates the gallery and raises Selected carrying a configuration.
 */
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Ribbon;
using System;

namespace Zaldaren.Design.Characters.UI
{
    public interface ICharacterGalleryProvider<T> : ICharacterSelectionNotifier, IDisposable
        where T : ICharacterConfiguration
    {
        event EventHandler<EventArgs<T>> Selected;

        RibbonPopupGallery Gallery { get; }

        void PopulateGallery();
    }
}
