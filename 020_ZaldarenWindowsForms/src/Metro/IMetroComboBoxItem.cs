/*
 * Describes one combo box entry: its value, texts, image and image alignment, height, and flags
 * for header, enabled and selectable. A second interface, internal by default, reports whether
 * image space is reserved.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    public interface IMetroComboBoxItem
    {
        object? Value { get; }
        string? Description { get; }
        string? Warning { get; }
        bool CanSelect { get; }
        bool IsHeader { get; }
        bool IsEnabled { get; }

        Image? Image { get; }
        ContentAlignment ImageAlignment { get; }

        int ItemHeight { get; }
    }

    interface IMetroComboBoxItemImageLayout
    {
        bool ReservesImageSpace { get; }
    }
}
