using System;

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
}
