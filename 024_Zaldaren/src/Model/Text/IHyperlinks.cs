using System;
using System.Collections.Generic;

namespace Zaldaren.Model.Text;

public interface IHyperlinks
{
    IEnumerable<IHyperlink> Hyperlinks { get; }

    /// <summary>
    /// Replaces the text from start for length with text and links it under id.
    /// </summary>
    IHyperlink Add(Guid id, string text, int start, int length);

    void Remove(Guid id);
}
