using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// A run of linked text in a text document.
/// </summary>
public interface IHyperlink
{
    /// <summary>
    /// Setting the id links the run to another hyperlink entry.
    /// </summary>
    Guid Id { get; set; }

    int Start { get; }

    int Length { get; }

    string Text { get; set; }

    /// <summary>
    /// The rectangles the linked text covers in the laid-out document.
    /// </summary>
    IEnumerable<Rectangle> Bounds { get; }
}
