/*
 * Shows a block. Its text, back color and border color are copied at construction, while Color is
 * worked out on each read from the current IsDragging state.
 */
using System.Drawing;
using Zaldaren.Drawing;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal class VisibleBlockViewModel : BlockViewModel
{
    private bool isDragging;
    private readonly IBlock block;

    public string DisplayText { get; }

    /// <summary>
    /// While dragging, the block's ColorSelected with alpha 150 of 255 is blended with white
    /// through DrawingHelper.AlphaBlend; otherwise the block's Color is used.
    /// </summary>
    public new Color Color => isDragging ? DrawingHelper.AlphaBlend(Color.FromArgb(150, block.ColorSelected), Color.White): block.Color;

    public new Color BackColor { get; }

    public new Color BorderColor { get; }

    public bool IsDragging
    {
        get => isDragging;
        set 
        {
            isDragging = value;
            NotifyPropertyChanged();
            // Color depends on isDragging, so its change is announced as well.
            OnPropertyChanged(nameof(Color));
        }
    }

    public VisibleBlockViewModel(IBlock block)
    {
        this.block = block;
        DisplayText = block.DisplayText;
        BackColor = block.BackColor;
        BorderColor = block.BorderColor;
    }
    public delegate VisibleBlockViewModel Factory(IBlock block);
}
