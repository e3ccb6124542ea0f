using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Model.Text;

/// <summary>
/// A run of linked text in a text document.
/// </summary>
public interface IHyperlink
{
    Guid Id { get; }

    int Start { get; }

    int Length { get; }

    string Text { get; set; }

    /// <summary>
    /// The rectangles the linked text covers in the laid-out document.
    /// </summary>
    IEnumerable<Rectangle> Bounds { get; }
}
