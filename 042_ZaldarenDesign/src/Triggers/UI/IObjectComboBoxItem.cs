using System;
using System.Drawing;
namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// An item in the object combo box: the wrapped object, its thumbnail and its display text.
/// </summary>
public interface IObjectComboBoxItem
{
    /// <summary>
    /// Gets the unique id of the combo item
    /// </summary>
    Guid Guid { get; }
    object Object { get; }
    Image Image { get; set; }
    Guid ThumbnailId { get; set; }
    /// <summary>
    /// Items with CanSelect false are listed but cannot be chosen.
    /// </summary>
    bool CanSelect { get; }
    /// <summary>
    /// Gets the display name of the <see cref="Object"/>.
    /// </summary>
    string DisplayName { get; }
    string TypeName { get;  }
    string Name { get;  }
}
