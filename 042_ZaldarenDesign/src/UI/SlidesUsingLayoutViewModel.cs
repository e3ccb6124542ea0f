/*
 * Holds the dialog's title, header and slide list as read-only properties set once by the
 * constructor. The list is kept by reference, not copied.
 */
#pragma warning disable SA1200 // Using directives should be placed correctly
using System.Collections.Generic;
#pragma warning restore SA1200 // Using directives should be placed correctly

namespace Zaldaren.Design.UI;

internal class SlidesUsingLayoutViewModel : NotifyPropertyChangedSource
{
    public string Title { get; }

    public string Header { get; }

    public List<ISlide> Slides { get; }

    public SlidesUsingLayoutViewModel(string title, string header, List<ISlide> slides)
    {
        Title = title;
        Header = header;
        Slides = slides;
    }
}
