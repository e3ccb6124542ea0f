/*
 * Holds the selected slide and raises SelectionChanged only when a different instance is selected;
 * comparison is by reference, so reselecting the same object, or null again, raises nothing.
 */
using System;

namespace Zaldaren.Design.UI.SlideLayers;

public sealed class SlideSelectionService : ISlideSelectionService, ISelection<ISlide>
{
    public event EventHandler? SelectionChanged;
    public ISlide? Selected { get; private set; }

    public void Select(ISlide? selected)
    {
        if (ReferenceEquals(selected, Selected))
        {
            return;
        }

        Selected = selected;

        OnSelectionChanged();
    }

    private void OnSelectionChanged()
    {
        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
}
