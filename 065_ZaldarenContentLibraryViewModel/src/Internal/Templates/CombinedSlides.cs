/*
 * Joins the content library slides and the built-in slides into one list, content library slides
 * first. The list is built on first enumeration, and the items in it are disposed with this
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class CombinedSlides : IEnumerable<IItem>, IDisposable
    {
        private readonly Lazy<IEnumerable<IItem>> items;

        public CombinedSlides(IEnumerable<IItem> contentLibrarySlides, IEnumerable<IItem> builtInSlides)
        {
            this.items = new Lazy<IEnumerable<IItem>>(() => contentLibrarySlides.Concat(builtInSlides).ToList());
        }

        public void Dispose()
        {
            // When nothing has enumerated this object, no list exists, so Dispose returns instead
            // of building the list just to dispose it.
            if (!this.items.IsValueCreated)
            {
                return;
            }
            // Disposes items from both sources, so no caller may use any of them after Dispose.
            foreach (IItem item in this.items.Value)
            {
                item.Dispose();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        public IEnumerator<IItem> GetEnumerator() => this.items.Value.GetEnumerator();
    }
}
